/*
 * Pools five instances each of six effect prefabs loaded from Resources. Each Play method moves
 * the next instance in its pool to the given position and restarts all its particle systems. It
 * then advances a round-robin index that wraps at 5, so a sixth rapid call reuses the first
 * instance. A separate dictionary plays particle groups already in the scene, by object name.
 * Ghost hits are rate-limited through a timer that Update advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {
	private static ParticleManager m_Instance = null;
	public static ParticleManager Instance 
	{ 
		get  
		{ 
			if( m_Instance == null )
				{
				m_Instance = FindObjectOfType( typeof(ParticleManager) ) as ParticleManager;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("ParticleManager").AddComponent( typeof(ParticleManager) ) as ParticleManager;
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

	/// <summary>
	/// Maps a scene object name to every ParticleSystem under it, filled by AddParticle and read by
	/// PlayParticle.
	/// </summary>
	private Dictionary<string,ParticleSystem[]> particleDic;
	
	private List<EffSet> hitExpList;
	private int hitExpIdx;
	public float hitExpDelay;
	private List<EffSet> hitSmallExpList;
	private int hitSmallExpIdx;
	public float hitSmallDelay;
	private List<EffSet> hitCorpseList;
	private int corpseIdx;
	public float hitCorpseDelay;
	private List<EffSet> ghostHitList;
	private int ghostHitIdx;
	/// <summary>
	/// Only this timer is advanced by Update, and only PlayGhostHit reads it.
	/// </summary>
	public float ghostHitDelay;
	private List<EffSet> mechHitList;
	private int mechHitIdx;
	public float mechHitDelay;
	private List<EffSet> expParticleList;
	private int expParticleIdx;
	public float expParticleDelay;
	
	/// <summary>
	/// The minimum gap in seconds between two ghost-hit effects.
	/// </summary>
	public float effDelay = 0.5f;
	
	public void Init()
	{
		particleDic = new Dictionary<string, ParticleSystem[]>();
		
		// 爆発エフェクト
		hitExpList = new List<EffSet>();
		hitExpDelay = 0.0f;
		
		// 小さいの
		hitSmallExpList = new List<EffSet>();
		hitSmallDelay = 0.0f;
		
		// 生き物の死体
		hitCorpseList = new List<EffSet>();
		hitCorpseDelay = 0.0f;		
		
		// Each call resets its pool index to 0 and appends five instances, all spawned at the
		// origin.
		AddParticleToList("hit_explosion_001",5,ref hitExpIdx,ref hitExpList);
		AddParticleToList("hit_explosion_s_001",5,ref hitSmallExpIdx,ref hitSmallExpList);
		AddParticleToList("ghost_corpse_ex_001",5,ref corpseIdx,ref hitCorpseList);
		
		// ゴースト攻撃ヒット
		ghostHitList = new List<EffSet>();
		ghostHitDelay = 0.0f;
		
		// ロボット攻撃ヒット
		mechHitList = new List<EffSet>();
		mechHitDelay = 0.0f;
		
		// 爆発エフェクト+破片
		expParticleList = new List<EffSet>();
		expParticleDelay = 0.0f;
		
		AddParticleToList("hit_effect_001",5,ref ghostHitIdx,ref ghostHitList);
		AddParticleToList("hit_mech_001",5,ref mechHitIdx,ref mechHitList);
		AddParticleToList("hit_collision_001",5,ref expParticleIdx,ref expParticleList);
	}

	public void AddParticle(string _name)
	{
		//パーティクルのデータをGameObjectで指定して取得
		if(!particleDic.ContainsKey(_name))
		{
			// Throws if no active object has this name. A name already present keeps its original
			// array.
			particleDic.Add(_name, GameObject.Find(_name).GetComponentsInChildren<ParticleSystem>());
		}
	}

	public void PlayParticle(string _name)
	{
		//再生
		
		if(particleDic.ContainsKey(_name))
		{
			foreach(ParticleSystem ps in particleDic[_name])
			{
				ps.Play();
			}
		}		
	}
	
	/// <summary>
	/// Resources.Load returns null for a missing prefab, and Instantiate then throws. _count has to
	/// stay at 5, because every Play method wraps its index at a hard-coded 5.
	/// </summary>
	private void AddParticleToList(string _resource, int _count, ref int _idx, ref List<EffSet> _list)
	{
		_idx = 0;
		// エフェクト追加 1k
		for(int i = 0; i < _count; i++)
		{
			// effect
			GameObject explosion = Instantiate(Resources.Load(_resource), Vector3.zero, Quaternion.identity) as GameObject;
			// particle group
			ParticleSystem [] ps = explosion.GetComponentsInChildren<ParticleSystem>();
			// list
			_list.Add(new EffSet(explosion, ps));
		}
	}

	public void CleanParticles()
	{
		// すべてのエフェクトを非アクティヴ
		DeactivateParticleList(ref hitExpList);
		DeactivateParticleList(ref hitSmallExpList);
		DeactivateParticleList(ref ghostHitList);
		DeactivateParticleList(ref mechHitList);
		DeactivateParticleList(ref expParticleList);
	}

	private void DeactivateParticleList(ref List<EffSet> _list)
	{
		for(int i = 0; i < _list.Count; i++)
		{
			// Only objects that are active are switched off, so repeated calls have no further
			// effect.
			if(_list[i].obj.activeInHierarchy) _list[i].obj.SetActive(false);
		}
	}
	
	public void StartParticles()
	{
		// すべてのエフェクトをアクティヴ
		ActivateParticleList(ref hitExpList);
		ActivateParticleList(ref hitSmallExpList);
		ActivateParticleList(ref ghostHitList);
		ActivateParticleList(ref mechHitList);
		ActivateParticleList(ref expParticleList);
		
	}

	private void ActivateParticleList(ref List<EffSet> _list)
	{
		for(int i = 0; i < _list.Count; i++)
		{
			if(!_list[i].obj.activeInHierarchy) _list[i].obj.SetActive(true);
		}
	}
	
	public void PlayHitExp(Vector3 _pos)
	{
		// ヒット時の爆発エフェクト
		// 座標
		hitExpList[hitExpIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in hitExpList[hitExpIdx].ps) ps.Play();
		
		hitExpIdx++;
		// The index runs 0, 1, 2, 3, 4 and then goes from 5 back to 0. The sixth call replays the
		// first instance, cutting off any of its particles still running.
		if(hitExpIdx >= 5) hitExpIdx = 0;
	}
	
	public void PlayHitExp_s(Vector3 _pos)
	{
		// 小さいほうのヒット時の爆発エフェクト
		hitSmallExpList[hitSmallExpIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in hitSmallExpList[hitSmallExpIdx].ps) ps.Play();
		
		hitSmallExpIdx++;
		if(hitSmallExpIdx >= 5) hitSmallExpIdx = 0;
	}

	public void PlayCorpse(Vector3 _pos)
	{
		// 生まれた場所から死体がバラ撒かれる
		hitCorpseList[corpseIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in hitCorpseList[corpseIdx].ps) ps.Play();
		
		corpseIdx++;
		if(corpseIdx >= 5) corpseIdx = 0;
	}
	
	public void PlayGhostHit(Vector3 _pos)
	{
		// With effDelay 0.5 at 60 frames per second, Update adds about 0.0167 per frame. The timer
		// needs roughly 31 frames to pass 0.5, and calls inside that window are dropped, not
		// queued.
		if(ghostHitDelay > effDelay)
		{
		// ゴーストが攻撃を受けた時動く
		ghostHitDelay = 0.0f;
		// 座標
		ghostHitList[ghostHitIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in ghostHitList[ghostHitIdx].ps) ps.Play();
		
		ghostHitIdx++;
		if(ghostHitIdx >= 5) ghostHitIdx = 0;
		}
	}
	
	void Update()
	{
		ghostHitDelay += Time.deltaTime;
	}
	
	public void PlayMechHit(Vector3 _pos)
	{
		// This reset is not used to gate anything, so mech hits play on every call.
		mechHitDelay = 0.0f;
		// 座標
		mechHitList[mechHitIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in mechHitList[mechHitIdx].ps) ps.Play();
		
		mechHitIdx++;
		if(mechHitIdx >= 5) mechHitIdx = 0;
	}
	
	public void PlayHitCol(Vector3 _pos)
	{
		// 座標
		expParticleList[expParticleIdx].obj.transform.position = _pos;
		foreach(ParticleSystem ps in expParticleList[expParticleIdx].ps) ps.Play();
		
		expParticleIdx++;
		if(expParticleIdx >= 5) expParticleIdx = 0;
	}
	
	class EffSet
	{
		public GameObject obj;
		public ParticleSystem [] ps;

		public EffSet(GameObject _obj, ParticleSystem [] _ps)
		{
			obj = _obj;
			ps = _ps;
		}
	}
}
