/*
 * Forwards player actions to the components that Global.Init cached. It toggles shooting and
 * crossfades the player model's animation, adding a gun sound for the raise and lower clips.
 * Global.Init must run first, or these calls hit null references.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
	private static PlayerManager m_Instance = null;
	public static PlayerManager Instance 
	{ 
		get  
		{ 
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType( typeof(PlayerManager) ) as PlayerManager;
				if( m_Instance == null )
				{
					m_Instance = new GameObject("PlayerManager").AddComponent( typeof(PlayerManager) ) as PlayerManager;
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
	
	// プレイヤー 射撃操作のオン・オフ
	public void SetShootable(bool _shoot)
	{
		Global.Instance.compPlayer.IsShootable = _shoot;
	}
	
	public void PlayYuheiAnimation(string _name)
	{
		// 銃上げ／下げだけはSEを-モデル再生タイミングと合わせて付ける
		if(_name == "gun_up" || _name == "walk_gun_up")
				SoundBank.Instance.PlaySoundOneShot("140916","player_gun_up");
		// Only these exact names trigger the sound, and it plays before the crossfade starts,
		// whether or not the clip exists.
		if(_name == "gun_dwn" || _name == "walk_gun_dwn")
				SoundBank.Instance.PlaySoundOneShot("140916","player_gun_down");
			
	
		// CrossFade uses its default fade length and blends from whatever clip is currently
		// playing.
		Global.Instance.compPlayerModelController.animation.CrossFade(_name);
	}
}
