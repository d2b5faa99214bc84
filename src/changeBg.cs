/*
 * Switches the scene between six looks. On first use, setBg finds its scene objects by tag and
 * caches them, hiding the foreground and stopping rain during that lookup. For bgType 0 to 5 it
 * then sets the background texture, the ground's shadow colour, the global shader int
 * _BlackOrWhite, the main light and the rain emission. getBg recovers the index from the current
 * background's texture name, so setBg must have run first.
 */
using UnityEngine;

[System.Serializable]
public class changeBg : MonoBehaviour {
	
	/// <summary>
	/// texture1 to texture6 are the backgrounds for bgType 0 to 5 in setBg and getBg.
	/// </summary>
	public Texture texture1;
	public Texture texture2;
	public Texture texture3;
	public Texture texture4;
	public Texture texture5;
	public Texture texture6;
	
	GameObject fg;
	GUITexture bg;
	GameObject mainLight;
	public bool isBlack;
	GameObject ground;
	GameObject rain;
	
	public virtual void Awake(){
	}
	// Use this for initialization
	public virtual void Start () {
	}
	
	public virtual void setBg(int bgType){
		
		// Each lookup runs only while its field is null, so later calls reuse the cached objects
		// instead of searching again.
		if(ground == null)
			ground = GameObject.FindGameObjectWithTag("ground");
		
		if(fg == null){
			fg =  GameObject.FindGameObjectWithTag("foreImage");
			fg.SetActive(false);
		}
		
		if(bg == null)
			bg = (GUITexture) GameObject.FindGameObjectWithTag("BackgroundImage").GetComponent(typeof(GUITexture));
		
		if(mainLight == null)
			mainLight = GameObject.FindGameObjectWithTag("Light");
		
		if(rain == null){
			rain = GameObject.FindGameObjectWithTag("rain");
			((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
		}
		
		// Values outside 0 to 5 match no case and change nothing beyond the first-call lookups.
		switch(bgType){
			
			// Cases 0 to 4 turn rain off and Clear the emitted particles, so particles left over
			// from case 5 are removed immediately.
			case 0:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,0.65f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",0);
				bg.texture = texture1;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(0.61f, 1f, 0.71f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 1.2f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 1f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.None;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).Clear();
				break;
		
			// Case 1 is the only preset with hard shadows; the others turn shadows off.
			case 1:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,0.65f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",0);
				bg.texture = texture2;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(1f, 0.51f, 0.92f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 1.2f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 1f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.Hard;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).Clear();
				break;
			
			case 2:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,0.65f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",0);
				bg.texture = texture3;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(0.21f, 0.4f, 1f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 1.2f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 1f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.None;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).Clear();
				break;
		
			// Case 3 sets _BlackOrWhite to 1, an opaque black ground shadow colour and a light
			// shadow strength of 0.23.
			case 3:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,1f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",1);
				bg.texture = texture4;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(0.61f, 1f, 0.71f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 1.2f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 0.23f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.None;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).Clear();
				break;
			
			// Case 4 sets _BlackOrWhite to 2, a faint shadow alpha of 0.08 and a dim grey light at
			// intensity 3.
			case 4:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,0.08f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",2);
				bg.texture = texture5;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(0.192f, 0.192f, 0.192f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 3f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 1f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.None;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).Clear();
				break;
			
			// Case 5 is the only preset that turns rain emission on, with a dark light at
			// intensity 0.3; it does not Clear the particles.
			case 5:
				ground.GetComponent<Renderer>().material.SetColor("_ShadowColor", new 
				Color(0f,0f,0f,0.65f));
				fg.SetActive(false);
				Shader.SetGlobalInt("_BlackOrWhite",0);
				bg.texture = texture6;
				((Light) mainLight.GetComponent(typeof(Light))).color = new Color(0.1686f, 0.3098f, 0.2039f);
				((Light) mainLight.GetComponent(typeof(Light))).intensity = 0.3f;
				((Light) mainLight.GetComponent(typeof(Light))).shadowStrength = 1f;
				((Light) mainLight.GetComponent(typeof(Light))).shadows = LightShadows.None;
				((ParticleSystem) rain.GetComponent(typeof(ParticleSystem))).enableEmission = true;
				break;
			
		}
	}
	
	/// <summary>
	/// Names are compared rather than texture references, so if two presets' textures share a name,
	/// the lower index wins; any name not matching textures 1 to 5 yields 5. bg is assigned only in
	/// setBg, so calling this first hits a null reference.
	/// </summary>
	public virtual int getBg(){
		
		if(bg.texture.name == texture1.name)
			return 0;
		
		if(bg.texture.name == texture2.name)
			return 1;
		
		if(bg.texture.name == texture3.name)
			return 2;
		
		if(bg.texture.name == texture4.name)
			return 3;
		
		if(bg.texture.name == texture5.name)
			return 4;
		
		return 5;
	}
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void Main (){}
}
