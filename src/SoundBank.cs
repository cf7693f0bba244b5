/*
 * Loads sound effects and background music from XML resources and plays them. Instance finds or
 * creates a single persistent SoundBank. Init must run before any playback: it configures the
 * audio sources, fills channelDic with clips grouped by channel, and builds bgmDic, where each
 * BGMSet owns a looping AudioSource. Effects play as overlapping one-shots, while voices use one
 * dedicated source. BGM volume changes either through time-based coroutines or through flags
 * stepped each frame in Update, and both paths share a BGMSet's vol and dest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SoundBank : MonoBehaviour 
{
	private static SoundBank _instance;
	private Dictionary<string, SoundChannel> channelDic = new Dictionary<string, SoundChannel>();
	private AudioSource voiceAudioSource;
	
	public static SoundBank Instance 
	{
		get 
		{
			// A SoundBank found in the scene is reused as is; Init and PlaySoundOneShot use its
			// AudioSource through audio, so that object needs one.
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundBank)) as SoundBank;
				if(_instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = "SoundBank";
					_instance = obj.AddComponent(typeof(SoundBank)) as SoundBank;
					obj.AddComponent<AudioSource>();
				}
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void AddChannel(string _name)
	{
		// A duplicate channel name is ignored, which keeps any clips already added to it.
		if(channelDic.ContainsKey(_name) == false)
			channelDic.Add(_name, new SoundChannel());		
	}
	
	XmlDocument LoadXml(string xmlName)
	{
		TextAsset textAsset = (TextAsset) Resources.Load(xmlName, typeof(TextAsset));
		// A missing resource is logged and returns null; callers then skip loading.
		if(textAsset == null)
		{
			Debug.Log("SoundBank::LoadXml()");
			return null;
		}
		XmlDocument myData = new XmlDocument();
		myData.LoadXml(textAsset.text);
		
		return myData;
	}
	
	void LoadSoundDataFromXml(string xmlPath)
	{
		XmlDocument myData = LoadXml(xmlPath);
		if(myData != null)
		{
			// This walks the document's top-level nodes and handles only the element named
			// SoundBank.
			foreach(XmlNode rootNode in myData)
			{
				if(rootNode.LocalName.Equals("SoundBank"))
					LoadSoundEffect(rootNode);
			}		
		}				
	}
	
	void LoadSoundEffect(XmlNode root)
	{
		foreach(XmlNode node in root)
		{
			if(node.LocalName.Equals("Channel") == true)
			{
				// Each Channel element needs a name attribute, and each of its children needs a
				// name attribute and a text child holding the resource path.
				string channel = node.Attributes.GetNamedItem("name").Value;
				AddChannel(channel);
				foreach(XmlNode soundNode in node)
				{
					string name = soundNode.Attributes.GetNamedItem("name").Value;
					string path = soundNode.FirstChild.Value;
					AddSound(channel, name, path);
				}
			}			
		}
	}
	
	void LoadBGMDataFromXml(string xmlPath)
	{
		XmlDocument myData = LoadXml(xmlPath);
		if(myData != null)
		{
			foreach(XmlNode rootNode in myData)
			{
				if(rootNode.LocalName.Equals("SoundBank_BGM"))
					LoadBGM(rootNode);
			}		
		}			
	}
	
	void LoadBGM(XmlNode root)
	{
		foreach(XmlNode node in root)
		{
			if(node.LocalName.Equals("BGM") == true)
			{
				// A BGM element without name or Path children gets an empty-string key or path; a
				// repeated name makes Dictionary.Add throw.
				string _name = string.Empty;
				string _path = string.Empty;
				
				foreach(XmlNode field in node)
				{
					if(field.LocalName.Equals("name"))
					{
						_name = field.FirstChild.Value;
					}
					
					if(field.LocalName.Equals("Path"))
					{
						_path = field.FirstChild.Value;
					}
				}				
				// The BGMSet constructor adds an AudioSource to Global.Instance.objPlayerRoot, so
				// the player root must exist before Init.
				bgmDic.Add(_name, new BGMSet(_path));
			}			
		}
	}
			
	public void Init()
	{
		audio.playOnAwake = false;
		audio.panLevel = 0.0f;
		
		voiceAudioSource = gameObject.AddComponent<AudioSource>();
		voiceAudioSource.playOnAwake = false;
		voiceAudioSource.panLevel = 0.0f;
		
		LoadSoundDataFromXml("XML/SoundBank/SoundBank");
		
		// BGM
		bgmDic = new Dictionary<string, BGMSet>();
		LoadBGMDataFromXml("XML/SoundBank/SoundBank_BGM");
	}
	
	void AddSound(string _channel, string _name, string _path)
	{
		// Only an existing channel accepts sounds, and the first clip for a name wins; an
		// unresolved path stores a null clip.
		if(channelDic.ContainsKey(_channel) == true && channelDic[_channel].soundDic.ContainsKey(_name) == false)
		{
			AudioClip clip = (AudioClip) Resources.Load(_path, typeof(AudioClip));
			channelDic[_channel].soundDic.Add(_name, clip); 
		}
	}
	
	public void PlaySoundOneShot(string channel, string name)
	{
		// An unknown channel or name throws KeyNotFoundException.
		audio.PlayOneShot(channelDic[channel].soundDic[name]);
	}
	
	public void PlayVoice(string channel, string name)
	{
		// Setting clip and playing replaces any voice still playing, unlike one-shots, which
		// overlap.
		voiceAudioSource.clip = channelDic[channel].soundDic[name];
		voiceAudioSource.Play();
	}
	
	public void StopVoice()
	{
		voiceAudioSource.Stop();
	}
	
	public class SoundChannel
	{
		public Dictionary<string, AudioClip> soundDic; 
		
		public SoundChannel()
		{
			soundDic = new Dictionary<string, AudioClip>();
		}
	}
	
	void OnApplicationQuit()
	{
		_instance = null;
	}
	
		
	public class BGMSet
	{
		/// <summary>
		/// vol mirrors source.volume. The flags and speed drive Update, while dest is also read by
		/// the fade coroutines.
		/// </summary>
		public AudioSource source;
		AudioClip clip;
		public float vol;
		public bool fadeIn;
		public bool fadeOut;
		public float dest;
		public float speed;
		
		public BGMSet(string _path)
		{
			source = Global.Instance.objPlayerRoot.AddComponent<AudioSource>();
			
			source.playOnAwake = false;
			source.panLevel = 0.0f;
			source.loop = true;
			source.volume = 0.0f;
			
			clip = (AudioClip) Resources.Load(_path, typeof(AudioClip));
			source.clip = clip; 
			
			vol = 0.0f;
			fadeIn = false;
			fadeOut = false;
			dest = 0.0f;
			speed = 0.0f; 						
		}
	}
	
	Dictionary<string, BGMSet> bgmDic;
	
	IEnumerator coRoutineBGMFadeIn(BGMSet bgmset, float fTime)
	{
		float fSpeed = 1.0f;
		if(fTime != 0.0f)
		{
			// Speed is in volume units per second. For example, with vol 0, dest 0.8 and fTime 2,
			// the speed is 0.5, so the target is reached after 1.6 seconds. When fTime is 0, the
			// speed is 1.
			fSpeed = 1/fTime;
		}
		
		while(bgmset.vol < bgmset.dest)
		{
			bgmset.vol = Mathf.Min(bgmset.dest, bgmset.vol + Time.deltaTime * fSpeed);
			bgmset.source.volume = bgmset.vol;
			
			yield return null;
		}		
		bgmset.vol = bgmset.dest;
		bgmset.source.volume = bgmset.vol;
		
		yield return null;
	}
	
	public void BGMFadeInByTime(string strName, float fDestVol, float fTime, bool bRewind = true)
	{
		if(bRewind == true)
		{
			// Rewinding restarts the clip from its start; the fade still begins from the current
			// vol, which is not reset.
			bgmDic[strName].source.Stop();
			bgmDic[strName].source.Play();
		}
		bgmDic[strName].dest = fDestVol;
		
		StartCoroutine(coRoutineBGMFadeIn(bgmDic[strName], fTime));
	}
			
	/// <summary>
	/// Stores flags and speed for a per-frame fade; Update moves the volume toward dest by speed
	/// per second.
	/// </summary>
	public void BGMFadeIn(string _name, float _dest, float _speed, bool _rewind)
	{
		if(_rewind == true)
		{
			bgmDic[_name].source.Stop();
			bgmDic[_name].source.Play();
		}
		
		bgmDic[_name].fadeIn = true;
		bgmDic[_name].fadeOut = false;
		bgmDic[_name].dest = _dest;
		bgmDic[_name].speed = _speed;
	}
	
	IEnumerator coRoutineBGMFadeOut(BGMSet bgmset, float fTime)
	{
		float fSpeed = 1.0f;
		
		if(fTime != 0.0f)
		{
			// For example, with vol 0.8 and fTime 4, the speed is 0.25 per second, so the source
			// reaches 0 and stops after 3.2 seconds.
			fSpeed = 1/fTime;
		}
		
		while(bgmset.vol > bgmset.dest)
		{
			bgmset.vol = Mathf.Max(bgmset.dest, bgmset.vol - Time.deltaTime * fSpeed);
			bgmset.source.volume = bgmset.vol;
			
			yield return null;
		}
		
		// A fade-in that raised dest meanwhile takes the track over: it keeps playing.
		if(bgmset.dest != 0.0f) yield break;
		
		bgmset.vol = bgmset.dest;
		bgmset.source.volume = bgmset.vol;
		
		bgmset.source.Stop(); 
		
		yield return null;
	}
	
	public void BGMFadeOutByTime(string strName, float fTime)
	{
		// Setting dest to 0 also ends a running fade-in coroutine, because its vol is no longer
		// below dest.
		bgmDic[strName].dest = 0.0f;
	
		StartCoroutine(coRoutineBGMFadeOut(bgmDic[strName], fTime));		
	}
		
	public void BGMFadeOut(string _name, float _speed)
	{
		// Clearing fadeIn hands the track from a per-frame fade-in to this fade-out.
		bgmDic[_name].fadeIn = false;
		bgmDic[_name].fadeOut = true;
		bgmDic[_name].dest = 0.0f;
		bgmDic[_name].speed = _speed;
	}

	public void Update()
	{		
		foreach(BGMSet bgmset in bgmDic.Values)
		{
			// fadeIn is checked first. With speed 0.5 and a 0.02-second frame, vol rises 0.01 per
			// frame until it reaches dest.
			if(bgmset.fadeIn == true)
			{
				bgmset.vol = Mathf.Min(bgmset.dest, bgmset.vol + Time.deltaTime * bgmset.speed);
				bgmset.fadeIn = bgmset.vol < bgmset.dest;
			}
			else if(bgmset.fadeOut == true)
			{
				bgmset.vol = Mathf.Max(bgmset.dest, bgmset.vol - Time.deltaTime * bgmset.speed);
				bgmset.fadeOut = bgmset.vol > bgmset.dest;
				// As with the by-time fade, the source stops once the fade-out reaches dest.
				if(bgmset.fadeOut == false) bgmset.source.Stop();
			}
			else continue;
			// Sets whose flags are both false are skipped, leaving their volume to the coroutines.
			bgmset.source.volume = bgmset.vol;
		}
	}
}
