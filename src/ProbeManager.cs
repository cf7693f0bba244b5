/*
 * Starts a Probe component on a named scene object and records which one as "name/index". It can
 * also disable a named object's collider. Both methods look objects up with GameObject.Find, so
 * the target must be active.
 */
using UnityEngine;

public class ProbeManager : MonoBehaviour {
	private static ProbeManager m_Instance = null;
	public static ProbeManager Instance 
	{ 
		get  
		{ 
			if( m_Instance == null )
				{
				m_Instance = FindObjectOfType( typeof(ProbeManager) ) as ProbeManager;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("ProbeManager").AddComponent( typeof(ProbeManager) ) as ProbeManager;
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
	
	// 現在再生中のプローブ名
	private string currentProbeName;
	
	/// <summary>
	/// This setter and SetCurrentProbeName do the same thing.
	/// </summary>
	public string CurrentProbeName
	{
		set{ currentProbeName = value; }
		get{ return currentProbeName; }
	}
	
	public void SetCurrentProbeName(string _name)
	{
		currentProbeName = _name;
	}	
	
	public void StartProbe(string _name, int _index = 0)
	{
		// _index picks among several Probe components on the same object. An index beyond their
		// count throws, as does a name with no active object.
		Probe probe = GameObject.Find(_name).GetComponents<Probe>()[_index];
		
		if(!probe)
		{
			Debug.Log("ProbeManager StartProbe Failed : " + _name);
		}
		
		probe.SetActive();
		// The stored name joins the object name and index. For example, "ProbeA" with index 2
		// becomes "ProbeA/2".
		SetCurrentProbeName(_name+"/"+_index);
	}
	
	public void RemoveCollision(string _name)
	{
		// Only the collider on the named object itself is disabled; colliders on its children stay
		// enabled.
		GameObject.Find(_name).collider.enabled = false;
	}
}
