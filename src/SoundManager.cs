/*
 * Keeps six object sounds in step with six public counters. Other components raise a counter when
 * an object of that kind appears, as SpawnAnimObj does with birdNo. Update polls all six each
 * frame, starting the matching AudioSource while its count is above zero and stopping it at zero.
 * Awake zeroes every counter before any increments arrive.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// These six fields are not assigned in this class, so each must be set from outside and must
    /// carry an AudioSource, or the calls from Update throw.
    /// </summary>
    public GameObject gear;
    public GameObject windmill;
    public GameObject propeller;
    public GameObject water;
    public GameObject seagull;
    public GameObject tiger;
    private GameObject build;
    private bool isObjExist;
    public int gearNo;
    public int waterNo;
    public int tigerNo;
    public int propNo;
    public int windmillNo;
    public int birdNo;

    public virtual void Awake()
    {
        // Zeroing in Awake rather than Start keeps increments made in other components' Start, or
        // later, from being wiped out.
        gearNo = 0;
        waterNo = 0;
        tigerNo = 0;
        propNo = 0;
        windmillNo = 0;
        birdNo = 0;
        build = GameObject.FindGameObjectWithTag("Build");
    }

    /// <summary>
    /// Each object sound plays while such objects exist and stops when the last one is gone.
    /// </summary>
    public virtual void Update()
    {
        // Because the counters are polled, a change is heard from the next Update. For example,
        // birdNo going from 0 to 1 starts the seagull source, and going back to 0 stops it.
        if (waterNo > 0) playWater(); else stopWater();
        if (gearNo > 0) playGear(); else stopGear();
        if (propNo > 0) playProp(); else stopProp();
        if (windmillNo > 0) playWindMill(); else stopWindMill();
        if (birdNo > 0) playBird(); else stopBird();
        if (tigerNo > 0) playTiger(); else stopTiger();
    }

    public virtual void playWater()
    {
        // Without the isPlaying check, Play would restart the clip from its beginning on every
        // frame the count stays above zero.
        if (!(((AudioSource)(water.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(water.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopWater()
    {
        ((AudioSource)(water.GetComponent(typeof(AudioSource)))).Stop();
    }

    public virtual void playGear()
    {
        if (!(((AudioSource)(gear.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(gear.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopGear()
    {
        ((AudioSource)(gear.GetComponent(typeof(AudioSource)))).Stop();
    }

    public virtual void playProp()
    {
        if (!(((AudioSource)(propeller.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(propeller.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopProp()
    {
        ((AudioSource)(propeller.GetComponent(typeof(AudioSource)))).Stop();
    }

    public virtual void playWindMill()
    {
        if (!(((AudioSource)(windmill.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(windmill.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopWindMill()
    {
        ((AudioSource)(windmill.GetComponent(typeof(AudioSource)))).Stop();
    }

    public virtual void playBird()
    {
        if (!(((AudioSource)(seagull.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(seagull.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopBird()
    {
        ((AudioSource)(seagull.GetComponent(typeof(AudioSource)))).Stop();
    }

    public virtual void playTiger()
    {
        if (!(((AudioSource)(tiger.GetComponent(typeof(AudioSource)))).isPlaying))
        {
            ((AudioSource)(tiger.GetComponent(typeof(AudioSource)))).Play();
        }
    }

    public virtual void stopTiger()
    {
        ((AudioSource)(tiger.GetComponent(typeof(AudioSource)))).Stop();
    }
}
