/*
 * Holds references to the player, the camera rig, the HUD, their components and three shaders.
 * They are gathered once, by name and tag, in Init. Other managers read these fields through
 * Global.Instance; PlayerManager, for example, uses compPlayer and compPlayerModelController. Init
 * must therefore run before those calls, or they meet null fields.
 */
using UnityEngine;

public class Global  : MonoBehaviour {
	
	private static Global m_Instance = null;

	public GameObject objPlayerRoot;
	public GameObject objPlayer;
	public GameObject objOVRCamera;
	public GameObject objCameraRight;
	public GameObject objHUD;
	
	public Player compPlayer;
	public OVRCameraController compOVRCameraController;
	public PlayerModelController compPlayerModelController;
	public Camera compCameraRight;
	
	public Shader TransparentBumpedDiffuse;
	public Shader OutlinedBumpedDiffuse;
	public Shader OutlinedDiffuse;
	
	public Sequence compSequence;
	
	public static Global Instance 
	{ 
		get  
		{ 
			if( m_Instance == null )
				{
				m_Instance = FindObjectOfType( typeof(Global) ) as Global;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("Global").AddComponent( typeof(Global) ) as Global;
				}
			}
				return m_Instance; 
			}
	}
	
	void  Awake ()
	{
		
		DontDestroyOnLoad( this );
	}
	void  OnApplicationQuit (){
		m_Instance = null;
	}
	
	public void Init(){
		// objPlayerRoot is found by the name "Player" and objPlayer by the tag "Player", so they
		// can be different objects. Sequence is read from the root, while Player comes from the
		// tagged object.
		objPlayerRoot = GameObject.Find("Player");
		objPlayer = GameObject.FindWithTag("Player");
		objOVRCamera = GameObject.FindGameObjectWithTag("OVRCamera");
		objCameraRight = GameObject.Find("CameraRight");
		objHUD = GameObject.FindGameObjectWithTag("HUD");
		
		compPlayer = objPlayer.GetComponent<Player>();
		compOVRCameraController = objOVRCamera.GetComponent<OVRCameraController>();
		// The model controller comes from an object looked up by the literal name "yuhei", not
		// from any field above.
		compPlayerModelController = GameObject.Find("yuhei").GetComponent<PlayerModelController>();
		compCameraRight = objCameraRight.GetComponent<Camera>();
		
		compSequence = objPlayerRoot.GetComponent<Sequence>();
		
		// Shader.Find returns null for a shader not included in the build. Such a field stays null
		// without any error here.
		TransparentBumpedDiffuse = Shader.Find ("Transparent/Bumped Diffuse");
		OutlinedBumpedDiffuse = Shader.Find ("Outlined/Silhouetted Bumped Diffuse");
		OutlinedDiffuse = Shader.Find ("Outlined/OutLined Diffuse");
	}
}
