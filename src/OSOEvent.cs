/*
 * Plays a one-shot destruction effect for a named scene object. The constructor finds that object
 * and builds the effect's resource path. Play spawns the effect prefab and removes or hides the
 * original according to the break type. Update, called by the owner each frame, then runs the
 * timed fade for Break or the sinking for Morph. Update does nothing until Play has set isPlaying.
 */
using UnityEngine;

enum BreakType_OSO
{
	Break,
	Dissolve,
	Morph,
	Other,
};

class OSOEvent
{
	/// <summary>
	/// Compared with the BreakType_OSO values cast to int; any other value makes Play only activate
	/// the prefab and play its sound.
	/// </summary>
	int breakType;
	
	GameObject objMap;
	GameObject objPrefab;
	GameObject objAnim;
	GameObject objEffect;
	GameObject objSound;

	bool isPlaying			=	false;
	bool onceChangeShader	=	false;
	
	Renderer[] animRenderers;

	float originalAlpha		=	1.0f;
	/// <summary>
	/// Countdown in seconds shared by Break and Morph: it drops by frame time from 15, so either
	/// effect runs about 15 seconds before isPlaying clears.
	/// </summary>
	float alpha				=	15.0f;

	string prefabName;

	public OSOEvent (string _name, int _type)
	{
		breakType	=	_type;
		prefabName = "OSO/" + _name + "_Eff";
		objMap = GameObject.Find (_name);
	}

	public void Play ()
	{
		Object prefab = Resources.Load (prefabName);
		GameObject g = prefab as GameObject;

		objPrefab = Object.Instantiate (prefab, g.transform.position, g.transform.rotation) as GameObject;
		isPlaying = true;

		objEffect = objPrefab.transform.FindChild ("Effect").gameObject;
		objSound = objPrefab.transform.FindChild ("Sound").gameObject;

		switch (breakType)
		{
		case (int)BreakType_OSO.Break:
			objAnim = objPrefab.transform.FindChild ("Anim").gameObject;
			animRenderers = objAnim.GetComponentsInChildren<Renderer> ();
			// Only the first renderer's alpha is read; Update starts fading once the countdown
			// reaches it, so an opaque 1.0 fades over the last second.
			originalAlpha = animRenderers [0].material.color.a;
			
			Object.Destroy (objMap);
			// The prefab is removed at 16 seconds, about a second after the 15-second fade ends.
			Object.Destroy (objPrefab, 16);
			break;
			
		case (int)BreakType_OSO.Dissolve:
			objAnim = objPrefab.transform.FindChild ("Anim").gameObject;
			
			Object.Destroy (objMap);
			Object.Destroy (objEffect, 10);
			break;
			
		case (int)BreakType_OSO.Morph:
			objAnim = objPrefab.transform.FindChild ("Anim").gameObject;

			objMap.SetActive (false);
			
			Object.Destroy (objEffect, 10);
			break;

		case (int)BreakType_OSO.Other:
			Object.Destroy (objEffect, 10);
			break;
		}

		objPrefab.SetActive (true);

		if (objSound != null && objSound.audio != null)
		{
			objSound.audio.Play ();		
		}
	}

	public void Update ()
	{
		if (isPlaying)
		{
			switch (breakType)
			{
				case (int)BreakType_OSO.Break:
					alpha -= Time.deltaTime;
	
					if (alpha <= originalAlpha)
					{
						if (!onceChangeShader)
						{
							onceChangeShader = true;
							// The transparent shader is set once, and only on the first renderer;
							// the alpha loop below runs every frame for all of them.
							animRenderers [0].material.shader = Global.Instance.TransparentBumpedDiffuse;
						}
						
						foreach (Renderer rd in animRenderers)
						{
							Color _color = rd.material.color;
							_color.a = alpha;
							rd.material.color = _color;
						}
					}

					if (alpha <= 0.01f)
					{
						isPlaying = false;
					}
					break; 

				case (int)BreakType_OSO.Dissolve:
					break;

				case (int)BreakType_OSO.Morph:
					// Nothing moves for the first 3 seconds (15 down to 12). Then the Anim child
					// sinks 0.02 units each frame until the countdown ends and it is hidden.
					alpha -= Time.deltaTime;

					if (alpha <= 0.01f)
					{
						isPlaying = false;
						if (objAnim != null) objAnim.SetActive (false);
					}
					else if (alpha <= 12.0f)
					{
						if (objAnim != null)
						{
							objAnim.transform.Translate (0, -0.02f, 0);
						}
					}
					break;
			}


		}
	}
}
