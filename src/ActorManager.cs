/*
 * Keeps one persistent component that owns the action table and a list of scene objects whose
 * Actor components it drives. On Awake the table is filled from an XML resource, one row per
 * element. Callers then register objects with AddObject and address them by GameObject name
 * through SetAction, SetActionLoop and Play. Each of these looks the object up in the list, takes
 * the name's prefix before the first underscore as the mesh key, and gives the Actor that key
 * together with the shared table. Ghost and Hellhound take themselves out of the list with
 * RemoveObject before they are destroyed or hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

public class ActorManager : MonoBehaviour
{
	/// <summary>
	/// The single table handed to every Actor this manager configures; SetAction passes this same
	/// instance, not a copy.
	/// </summary>
	ActionTableManager mATM;

	/// <summary>
	/// Registered scene objects, searched by name in order, so the first name match wins. Entries
	/// that Unity has destroyed compare equal to null and are skipped by SearchObject.
	/// </summary>
	List<GameObject> listObj;

	private static ActorManager m_Instance;

	/// <summary>
	/// The table is loaded in Awake, as Unity allows no resource loading in a component
	/// constructor; AddComponent in Instance runs Awake at once.
	/// </summary>
	public ActorManager()
	{
		mATM = new ActionTableManager();
		listObj = new List<GameObject>();
	}

    /// <summary>
    /// Returns the manager already in the scene, or creates one on a new GameObject named
    /// "ActorManager" when none exists. The result is cached in m_Instance, so the scene search
    /// runs only until an instance is found.
    /// </summary>
    public static ActorManager Instance
    {
        get
        {
            if(m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(ActorManager)) as ActorManager;
				if(m_Instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = "ActorManager";
					obj.AddComponent(typeof(ActorManager));

					m_Instance = obj.GetComponent<ActorManager>();
				}
			}
            return m_Instance;
        }
    }


	void Awake()
	{
		// Keeps the manager's object, and with it the loaded table and the object list, alive
		// across scene loads.
		DontDestroyOnLoad(this);

		// 테이블 첫세팅
		ReadXML();
	}

	void OnApplicationQuit()
	{
		// Clearing the static reference means an Instance call after this point searches the scene
		// again instead of returning this component.
		m_Instance = null;
	}

	/// <summary>
	/// Parses the effect position from "x,y,z", as UIManager.StringToVector3 does.
	/// </summary>
	Vector3 StringToVector3(string Origin)
	{
		Vector3 vec3 = new Vector3(0.0f, 0.0f, 0.0f);

		// Only the first three comma-separated parts are read: "1.5,0,-2" gives (1.5, 0, -2),
		// extra parts are ignored, and fewer than three throw IndexOutOfRangeException. The
		// invariant culture makes the period the decimal separator whatever the device locale is.
		string[] strSplit = Origin.Split(',');
		vec3.x = float.Parse(strSplit[0], CultureInfo.InvariantCulture);
		vec3.y = float.Parse(strSplit[1], CultureInfo.InvariantCulture);
		vec3.z = float.Parse(strSplit[2], CultureInfo.InvariantCulture);
	
		return vec3;
	}


	/// <summary>
	/// Each row element's child nodes are read by position, not by element name, into a 13-slot
	/// buffer. The slot order matches the parameters of AddActionTable: mesh, action, attack style,
	/// clip, attack flag, attack frame, visual effect count, visual effect name, position, visual
	/// effect frame, sound effect count, sound effect name and sound effect frame.
	/// </summary>
	void ReadXML()
	{
		TextAsset xmlData = (TextAsset)Resources.Load("XML/ActionTable/ActionTable", typeof(TextAsset));
		
		if(xmlData == null)
		{
			Debug.Log("ActorManager::ReadXML()");
		}
		
		XmlDocument doc = new XmlDocument();
		// With no resolver, the parser fetches no external DTDs or entities that the document
		// names.
		doc.XmlResolver = null;
		doc.LoadXml( xmlData.text );

		if(doc != null)
		{
			string[] strBuffer = new string[13];
			XmlNode targetList = doc;
			foreach(XmlNode child_list in targetList.ChildNodes)
			{
				// Top-level nodes with no children, such as an XML declaration, are skipped, which
				// leaves the root element, whose children are the rows.
				if(child_list.ChildNodes.Count != 0)
				{
					foreach(XmlNode child in child_list)
					{
						// The slot index restarts at zero for every row, so a row with more than
						// 13 child nodes throws IndexOutOfRangeException.
						int i = 0;
						foreach(XmlNode curNode in child)
						{
							// An element with no content, or a first child with a null Value, becomes
							// an empty string.
							if(curNode.FirstChild == null || curNode.FirstChild.Value == null) strBuffer[i] = string.Empty;
							else
							{
								strBuffer[i] = curNode.FirstChild.Value;
							}
							
							i++;
						}


						Vector3 tmpVec3 = StringToVector3(strBuffer[8]);
						// Number and flag slots are parsed strictly, so an empty cell in one of
						// them throws FormatException, while empty text cells pass through as
						// empty strings. bool.Parse accepts "true" or "false" in any letter case,
						// and floats use the invariant culture.
						AddActionTable(strBuffer[0], strBuffer[1], int.Parse(strBuffer[2]), strBuffer[3], bool.Parse(strBuffer[4]), float.Parse(strBuffer[5], CultureInfo.InvariantCulture), int.Parse(strBuffer[6]),
						               strBuffer[7], tmpVec3, float.Parse(strBuffer[9], CultureInfo.InvariantCulture), int.Parse(strBuffer[10]), strBuffer[11], float.Parse(strBuffer[12], CultureInfo.InvariantCulture));
					}
				}
				
			}
			
		}
	}


    /// <summary>
    /// Registers 15 ghost rows in code, in the same argument order as the XML columns. Only
    /// AttackL, AttackR and AttackF are marked as attacks, and no row sets a visual or sound
    /// effect. Because AddActionTable throws on a repeated mesh and action pair, these rows cannot
    /// be added on top of XML rows with the same names.
    /// </summary>
    void SetGhostTable()
    {
        // attack
        AddActionTable("ghost", "AttackL",    1, "attack_beat_L_d",                true,  0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "AttackR",    1, "attack_beat_R_d",                true,  0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "AttackF",    0, "attack_fire_spit",              true,  0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "AttackFake", 0, "attack_fire_fake",              false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0, 0, string.Empty, 0.0f);

		// pose
        AddActionTable("ghost", "Normal",     0, "idle",                        false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Jump1",      0, "jump1",                       false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Jump2",      0, "jump2",                       false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Run",        0, "run",                         false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Walk",       0, "walk",                        false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Fall",       0, "fall",                        false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Standby1",   0, "standby1",                    false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Standby2",   0, "standby2",                    false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Swing",      0, "swing",                       false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("ghost", "Threat",     0, "threat",                      false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);

		AddActionTable("ghost", "AttackSR",   1, "swing_attack_R_d",              false, 0.0f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0, 0, string.Empty, 0.0f);
    }

    /// <summary>
    /// Registers 10 claw pose rows, none marked as an attack, though each carries an attack frame
    /// of 0.7.
    /// </summary>
    void SetClawTable()
    {
		// pose
		AddActionTable("claw", "Aapp",     0, "A_app_d",                    false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
		AddActionTable("claw", "Aidle",    0, "A_idle_d",                   false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Bapp",     0, "B_app_d",                    false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Bidle",    0, "B_idle_d",                   false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Capp",     0, "C_app_d",                    false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Cidle",    0, "C_idle_d",                   false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Emotion",  0, "E_motion_d",                 false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("claw", "Fmotion",  0, "F_motion_d",                 false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
		AddActionTable("claw", "Gmotion",  0, "G_motion_d",                 false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
		AddActionTable("claw", "Dmotion",  0, "D_motion_d",                 false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);



    }

    /// <summary>
    /// Registers the single cling idle row.
    /// </summary>
    void SetClingTable()
    {
        // action
        AddActionTable("cling", "idle",       0, "idle_d",                     false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
    }

    /// <summary>
    /// Registers 10 hellhound rows; only AttackL and AttackR are attacks, both with attack style 2.
    /// </summary>
    void SetHellHoundTable()
    {
        // pose
        AddActionTable("hellhound", "Idle",   0, "idle_d",                     false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "AttackL",2, "attack_l_d2",                 true,  0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "AttackR",2, "attack_r_d2",                 true,  0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App01",  0, "hellhound_corr_app_01",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App02",  0, "hellhound_corr_app_02",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App03",  0, "hellhound_corr_app_03",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App04",  0, "hellhound_corr_app_04",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App05",  0, "hellhound_corr_app_05",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App06",  0, "hellhound_corr_app_06",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);
        AddActionTable("hellhound", "App07",  0, "hellhound_corr_app_07",       false, 0.7f, 0,                             string.Empty,   new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 0, string.Empty, 0.0f);

    }

    public void Reset()
    {
        // Only unregisters objects; the action table stays loaded.
        listObj.Clear();
    }

	// MeshName을 이용하여 ATM에 액션을 추가한다.
	public void AddActionTable(string MeshName,string ActionName,int AttackStyle,string AnimationClip,bool bAttack,float AttackFrame,int maxVisualEffect,string VEffectName,Vector3 effectPosition,float VeffectFrame,int maxSoundEffect,
	                           string SEffectName, float SeffectFrame)
	{
		mATM.AddActionTable(MeshName, ActionName, AttackStyle, AnimationClip, bAttack, AttackFrame, maxVisualEffect, VEffectName, effectPosition, VeffectFrame, maxSoundEffect,SEffectName,SeffectFrame);
	}

	/// <summary>
	/// Linear search by GameObject name that returns the index of the first live match, or -1 when
	/// nothing matches, including when the list is empty.
	/// </summary>
	int SearchObject(string ActorName)
	{

		for(int i = 0; i < listObj.Count; i++)
		{
			if(listObj[i] != null)
			{
				if(listObj[i].name == ActorName)
				{
					return i;
				}	
			}
		}

		return -1;
	}

	public void AddObject(string ObjectName,float FadeLength=0.0f)
	{
		// GameObject.Find only returns active objects, so the object must be active and its name
		// must match exactly when it is registered. The Actor may sit on the found object or on
		// any of its children.
		GameObject tmpObj = GameObject.Find(ObjectName);
		if (!tmpObj)	Debug.Log("ActorManager AddObject Failed (Find): " + ObjectName);

		Actor tmpAct = tmpObj.GetComponentInChildren<Actor>();
		if (!tmpAct)	Debug.Log("ActorManager AddObject Failed (Actor): " + ObjectName);

		// The fade length reaches the Actor only here, at registration, and defaults to zero.
		tmpAct.SetFadeLength(FadeLength);
		// Registering the same object twice adds a second entry, and a single RemoveObject call
		// then takes out only one of them.
		listObj.Add(tmpObj);
	}
    public void RemoveObject(GameObject obj)
    {
        // Removes the first entry that is this exact object; a different object with the same name
        // stays in the list.
        listObj.Remove(obj);
    }

	public void SetAction(string ObjectName ,params string[] ActionList)
	{
		int TargetNum;

		// An unregistered name leaves TargetNum at -1, and the call then does nothing.
		TargetNum = SearchObject(ObjectName);
		string strMeshName = GetMeshName(ObjectName);

		if (TargetNum != -1)
		{
			Actor tmpAct = listObj[TargetNum].GetComponentInChildren<Actor>();
			if (tmpAct == null) Debug.Log("ActorManager SetAction Failed - " + ObjectName);

			// The Actor receives the mesh key and the shared table on every call, ahead of the
			// action list. The false first argument is the only difference from SetActionLoop,
			// which passes true.
			tmpAct.SetMeshName(strMeshName);
			tmpAct.SetATM(ref mATM);
			tmpAct.SetAction(false, ActionList);
		}
	}

	public void SetActionLoop(string ObjectName ,params string[] ActionList)
	{
		int TargetNum;

		TargetNum = SearchObject(ObjectName);
		string strMeshName = GetMeshName(ObjectName);

		if(TargetNum != -1)
		{
			listObj[TargetNum].GetComponentInChildren<Actor>().SetMeshName(strMeshName);
			listObj[TargetNum].GetComponentInChildren<Actor>().SetATM(ref mATM);
			listObj[TargetNum].GetComponentInChildren<Actor>().SetAction(true, ActionList);
		}
	}

	/// <summary>
	/// Returns the text before the first underscore, or the whole name when there is none. For
	/// example, "hellhound_02" gives "hellhound", "cling" stays "cling", and "_a" gives an empty
	/// string. The result must equal a mesh key used when the rows were added.
	/// </summary>
	string GetMeshName(string ObjectName)
	{
		int targetIndex = 0;
		string strBuffer = string.Empty;

		targetIndex = ObjectName.IndexOf('_');
		
		if(targetIndex == -1) { strBuffer = ObjectName;}
		else	strBuffer = ObjectName.Substring(0, targetIndex);

		return strBuffer;
	}

	public ActionTableManager GetATM()
	{
		// Returns the shared table itself, so rows added through it are seen by every Actor that
		// holds it.
		return mATM;
    }

	/// <summary>
	/// Like the other overloads, finds the Actor on the listed object or under it, as AddObject
	/// does.
	/// </summary>
	public void Play(string objectName)
	{
		// The object must be registered, because these overloads use the index from SearchObject
		// directly.
		int i = SearchObject ( objectName );
		listObj [i].GetComponentInChildren<Actor>().PlayUpdate();
	}
	public void Play(string objectName,string patternName)
	{
		int i = SearchObject ( objectName );
		// Only this overload activates the root of the object's hierarchy before playing, so a
		// pattern can start on an object whose hierarchy was deactivated.
		listObj [i].transform.root.gameObject.SetActive(true);
		listObj [i].GetComponentInChildren<Actor>().PlayUpdate( patternName );
	}
	public void Play(string objectName,string PatternName,string LoopPatternName)
	{
		int i = SearchObject ( objectName );
		listObj [i].GetComponentInChildren<Actor>().PlayUpdate( PatternName , LoopPatternName );
	}
}
