/*
 * Keeps a name-to-Animation table for scene objects and plays named clips on them. It adds a
 * one-shot door sound whenever a clip name contains "open" or "close". Init must create the table
 * before AddObject or PlayObjectAnimation are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour {
	private static ObjectManager m_Instance = null;
	public static ObjectManager Instance 
	{ 
		get  
		{ 
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType( typeof(ObjectManager) ) as ObjectManager;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("ObjectManager").AddComponent( typeof(ObjectManager) ) as ObjectManager;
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
	
	public class AnimObject
	{
		//オブジェクトとアニメーションをまとめて管理する子クラス
		
		GameObject obj;
		
		public Animation anim;
		
		public AnimObject(GameObject _obj)
		{
			obj = _obj;
			// Uses the legacy animation shortcut. If GameObject.Find found nothing, _obj is null
			// and this line throws.
			anim = _obj.animation;
		}
	}	
	
	private Dictionary<string,AnimObject> objectDic;
	
	public void Init()
	{
		objectDic = new Dictionary<string, AnimObject>();
	}
	
	public void AddObject(string _name)
	{
		// Repeated names are ignored, so the first registration for a name is kept.
		if(!objectDic.ContainsKey(_name)) objectDic.Add(_name, new AnimObject(GameObject.Find(_name)));
	}
	
	public void PlayObjectAnimation(string _name, string _anim)
	{
		// ここでオブジェクトのSE制御もやってしまいます。以下追加
		if(_anim.Contains("open"))
			SoundBank.Instance.PlaySoundOneShot("140916","object_door_open");
		else if(_anim.Contains("close"))
			SoundBank.Instance.PlaySoundOneShot("140916","object_door_close");
		
		if(objectDic.ContainsKey(_name)) objectDic[_name].anim.Play(_anim);
	}	
}
