/*
 * Sets up six ghost enemies and then provides enemy lookups and a death counter. It is a
 * scene-persistent singleton. Init registers each ghost with ActorManager under its object name,
 * giving it an opening action list and a looping action list. It then caches each Ghost component,
 * flags it IsExtra and deactivates its GameObject. The lookup helpers and the counter are
 * independent of Init and can be called at any time.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
	public Ghost ghost_corr_combat3_5;
	public Ghost ghost_corr_combat3_6;
	public Ghost ghost_corr_combat3_7;
	public Ghost ghost_corr_combat3_8;	
	public Ghost ghost_corr_combat3_9;	
	public Ghost ghost_corr_combat3_10;
	private static EnemyManager m_Instance = null;
	/// <summary>
	/// Resolves lazily in three steps: the cached instance, then any EnemyManager already in the
	/// scene, and only if neither exists a fresh "EnemyManager" GameObject with the component
	/// added. Every caller therefore shares one instance.
	/// </summary>
	public static EnemyManager Instance 
	{ 
		get  
		{ 
			// Unity's overloaded null check treats a destroyed instance as null, so it is looked up
			// again or replaced by a new GameObject.
			if( m_Instance == null )
				{
				m_Instance = FindObjectOfType( typeof(EnemyManager) ) as EnemyManager;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("EnemyManager").AddComponent( typeof(EnemyManager) ) as EnemyManager;
				}
			}
			return m_Instance; 
		}
	}
	void  Awake ()
	{
		// Keeps this manager's GameObject alive across scene loads, so the death counter and
		// cached ghost references persist between scenes.
		DontDestroyOnLoad( this );
	}
	void  OnApplicationQuit (){
		// Drops the static reference at shutdown so the getter does not hand out the instance left
		// over from the session.
		m_Instance = null;
	}
	public void Init()
	{
		
		//重くてきたので動的に読み込む方向へ
		ActorManager.Instance.AddObject("ghost_corr_combat3_5",0.7f);
		// Each action array starts with "pattern01" followed by step names. The six ghosts differ
		// in how many "Run" steps come before their path step: from none for 3_6 up to four for
		// 3_10.
		ActorManager.Instance.SetAction("ghost_corr_combat3_5",new string[]{"pattern01","Run","Walk_corr_combat3_5_path1"}); 		//待機処理の追加
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_5",new string[]{"pattern01","Swing","Normal","Threat"});//繰り返し処理の追加
		
		ActorManager.Instance.AddObject("ghost_corr_combat3_6",0.7f);
		ActorManager.Instance.SetAction("ghost_corr_combat3_6",new string[]{"pattern01","Walk2_corr_combat3_6_path1"});
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_6",new string[]{"pattern01","Normal","Threat","Normal","Swing"});//繰り返し処理の追加
		
		ActorManager.Instance.AddObject("ghost_corr_combat3_7",0.7f);
		ActorManager.Instance.SetAction("ghost_corr_combat3_7",new string[]{"pattern01","Run","Run","Walk_corr_combat3_7_path1"});
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_7",new string[]{"pattern01","Threat","Swing","Normal"});//繰り返し処理の追加
		
		ActorManager.Instance.AddObject("ghost_corr_combat3_8",0.7f);
		ActorManager.Instance.SetAction("ghost_corr_combat3_8",new string[]{"pattern01","Run","Run","Run","Walk_corr_combat3_8_path1"});
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_8",new string[]{"pattern01","Normal","Swing","Normal","Threat"});//繰り返し処理の追加
		
		ActorManager.Instance.AddObject("ghost_corr_combat3_9",0.7f);
		ActorManager.Instance.SetAction("ghost_corr_combat3_9",new string[]{"pattern01","Run","Run","Walk_corr_combat3_9_path1"}); 		//待機処理の追加
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_9",new string[]{"pattern01","Swing","Threat","Normal","Swing"});//繰り返し処理の追加
		
		ActorManager.Instance.AddObject("ghost_corr_combat3_10",0.7f);
		ActorManager.Instance.SetAction("ghost_corr_combat3_10",new string[]{"pattern01","Run","Run","Run","Run","Walk2_corr_combat3_10_path1"}); 		//待機処理の追加
		ActorManager.Instance.SetActionLoop("ghost_corr_combat3_10",new string[]{"pattern01","Threat","Swing","Threat","Normal"});//繰り返し処理の追加

		// These lookups must come after registration and before the SetActive(false) calls below.
		// GameObject.Find only returns active objects, so a ghost that is missing or already
		// inactive makes GetGhost throw a NullReferenceException here.
		ghost_corr_combat3_5 = GetGhost("ghost_corr_combat3_5");
		ghost_corr_combat3_6 = GetGhost("ghost_corr_combat3_6");
		ghost_corr_combat3_7 = GetGhost("ghost_corr_combat3_7");	
		ghost_corr_combat3_8 = GetGhost("ghost_corr_combat3_8");	
		ghost_corr_combat3_9 = GetGhost("ghost_corr_combat3_9");
		ghost_corr_combat3_10 = GetGhost("ghost_corr_combat3_10");
		
		ghost_corr_combat3_5.IsExtra = true;
		ghost_corr_combat3_6.IsExtra = true;
		ghost_corr_combat3_7.IsExtra = true;
		ghost_corr_combat3_8.IsExtra = true;
		ghost_corr_combat3_9.IsExtra = true;
		ghost_corr_combat3_10.IsExtra = true;
		
		// Once these are inactive, calling GetGhost with the same names fails. Later code has to
		// use the cached fields instead.
		ghost_corr_combat3_5.gameObject.SetActive(false);
		ghost_corr_combat3_6.gameObject.SetActive(false);
		ghost_corr_combat3_7.gameObject.SetActive(false);		
		ghost_corr_combat3_8.gameObject.SetActive(false);	
		ghost_corr_combat3_9.gameObject.SetActive(false);		
		ghost_corr_combat3_10.gameObject.SetActive(false);
	}
	
	// 死亡数
	private int iDeadCount;
	
	/// <summary>
	/// The setter accepts any value, including negative ones, and nothing clamps it. ResetDeadCount
	/// is equivalent to assigning 0.
	/// </summary>
	public int DeadCount
	{
		set{ iDeadCount = value; }
		get{ return iDeadCount; }
	}
	public void AddDeadCount()
	{
		iDeadCount++;
	}
	public void ResetDeadCount()
	{
		iDeadCount = 0;
	}
	
	// エネミーGO取得
	public Enemy GetEnemy(string name)
	{
		// GameObject.Find returns null when no active object has that name, which makes this line
		// throw. An object that exists but has no Enemy on itself or its children yields null. The
		// same holds for the four helpers below.
		return GameObject.Find(name).GetComponentInChildren<Enemy>();		
	}
	
	// ゴーストGO取得
	public Ghost GetGhost(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Ghost>();		
	}
	
	// Clawゴースト取得
	public Claw GetClaw(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Claw>();		
	}
	// Clingゴースト取得
	public Cling GetCling(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Cling>();		
	}

	public Hellhound GetHellhound(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Hellhound>();								
	}	
	
}
