/*
 * Defines a component whose Start and Update methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CloudOrient : MonoBehaviour
{
	public void Start()
	{
	}

	public void Update()
	{
	}
}
