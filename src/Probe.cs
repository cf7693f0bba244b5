/*
 * Base behaviour for an interactive probe, either an object or a move target. Start builds the
 * floating marker, an off-screen direction indicator and, for Move probes, a disabled box
 * collider. SetActive hands control to the subclass coroutine, which calls StartProcess to show
 * the marker and enable the collider. While active and processing, Update turns the outline or
 * path arrows on and off as the hover flag changes. LateUpdate keeps the indicator placed, and
 * OnRayProbeHit sets the hover flag or handles a click.
 */
using UnityEngine;
using System.Collections.Generic;

abstract public class Probe : MonoBehaviour 
{
	public enum ProbeType
	{
		Object,
		Move,
	};

	public enum ColliderSize
	{
		Normal,
		Medium,
		Big,
	};

	protected	Sequence				sequence1;
	protected	Sequence				sequence2;

	protected	List<Renderer>			renderers;

	protected	BoxCollider				boxCollider;

	protected   GameObject				objProbeMarker;
	private     GameObject				objProbeMark;
	
	private		Animator				animatorProbeMark;

	private     Renderer[]				renderersProbeMark;

	protected	Vector3					probeMarkVec;

	protected	bool					isActive;
	protected	bool					isProcess;
	private		bool					isOutlined;
	protected	bool					isNoMarker;

	/// <summary>
	/// These two flags clear each other, so renderers are toggled only when the indicator switches
	/// between shown and hidden, not every frame.
	/// </summary>
	private		bool					onceShowProbeMark;
	private		bool					onceHideProbeMark;
	private		bool					onceActiveProbeMark;
	
	/// <summary>
	/// Edge flags for hover: the first records that hover-on work ran, the second that hover-off
	/// work ran, and each clears the other so every transition fires once.
	/// </summary>
	private		bool					onceChangeColor1;
	private		bool					onceChangeColor2;

	float							timer;
	/// <summary>
	/// Clamp in the indicator's parent-local units, used both for the side x position and the
	/// vertical y range.
	/// </summary>
	float							detectorLimit	=	0.7f;

	public ProbeType				probeType;
	public ColliderSize				colSize;

	#region method

	public void SetActive()
	{
		isActive = true;

		ExecuteCoroutine();
	}

	public void StartProcess()
	{
		isProcess = true;
		
		if (!isNoMarker)
		{
			objProbeMarker.SetActive(true);
		}

		SoundBank.Instance.PlaySoundOneShot("140916", "probe_movemark_appear");
		
		if (boxCollider != null)
		{
			boxCollider.enabled = true;
		}
	}


	#endregion method

	private void Awake()
	{
		// Created in Awake so it exists before Start; Start outlines only the renderers present by
		// then.
		renderers = new List<Renderer>();
	}

	protected virtual void Start ()
	{
		sequence1		=	Global.Instance.objPlayerRoot.GetComponent<Sequence1>();
		sequence2		=	Global.Instance.objPlayerRoot.GetComponent<Sequence2>();

		objProbeMark = Instantiate(Resources.Load("UI/Prefab/UI_probe_detector"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		GameObject enemyMark = GameObject.Find("EnemyMark");
		objProbeMark.transform.parent = enemyMark.transform;

		animatorProbeMark		=	objProbeMark.GetComponent<Animator>();
		renderersProbeMark		=	objProbeMark.GetComponentsInChildren<Renderer>();

		objProbeMark.SetActive (false);
		
		// The probe's position is captured once here, so the indicator keeps pointing at where the
		// probe stood at Start.
		probeMarkVec = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		
		onceActiveProbeMark						=	false;
		onceShowProbeMark						=	false;
		onceHideProbeMark						=	false;

		tag = "Probe";
		
		switch (probeType)
		{
		case ProbeType.Object:
			if (renderers.Count > 0)
			{
				foreach (Renderer rd in renderers)
				{
					rd.material.shader = Global.Instance.OutlinedDiffuse;
					// The outline color starts with alpha 0, so it stays invisible until OutlineOn
					// raises alpha to 1.
					rd.material.SetColor("_OutlineColor", new Color(0, 154.0f / 255.0f, 230.0f / 255.0f, 0));
				}
			}
			
			objProbeMarker = Instantiate(Resources.Load("Probe/probe_marker_obj"), Vector3.zero, Quaternion.identity) as GameObject;
			objProbeMarker.transform.parent = transform;
			objProbeMarker.transform.localPosition = new Vector3(0, 0, 0);
			objProbeMarker.transform.localEulerAngles = new Vector3(0, 0, 0);
			objProbeMarker.transform.eulerAngles = new Vector3(0, 0, 0);
			objProbeMarker.SetActive(false);
			break;
			
		case ProbeType.Move:
			objProbeMarker = Instantiate(Resources.Load("Probe/probe_marker_move"), Vector3.zero, Quaternion.identity) as GameObject;
			objProbeMarker.transform.parent = transform;
			objProbeMarker.transform.localPosition = new Vector3(0, 0, 0);
			objProbeMarker.transform.localEulerAngles = new Vector3(0, 0, 0);
			objProbeMarker.transform.eulerAngles = new Vector3(0, 0, 0);
			objProbeMarker.SetActive(false);

			Vector3 pCenter			=	Vector3.zero;
			Vector3 pSize			=	Vector3.zero;

			// Footprints are 7, 14 or 21 units square, all 20 tall and centered 8 up; the collider
			// stays disabled until StartProcess.
			switch (colSize)
			{
			case ColliderSize.Normal:
					pCenter = new Vector3(0, 8, 0);
					pSize = new Vector3(7, 20, 7);
				break;

			case ColliderSize.Medium:
				pCenter = new Vector3(0, 8, 0);
				pSize = new Vector3(14, 20, 14);
				break;

			case ColliderSize.Big:
				pCenter = new Vector3(0, 8, 0);
				pSize = new Vector3(21, 20, 21);
				break;
			}

			boxCollider = gameObject.AddComponent<BoxCollider> ();

			boxCollider.center	=	pCenter;
			boxCollider.size	=	pSize;

			boxCollider.enabled = false;
			break;
		}
		
		isActive = false;
		isProcess = false;
		isOutlined = false;
		
		timer = 0;
		onceChangeColor1 = false;
		onceChangeColor2 = false;
	}


	protected virtual void Update ()
	{
		if (isActive)
		{
			timer += Time.deltaTime;

			if (isProcess)
			{
				// OnRayProbeHit(false) sets isOutlined, and the end of this block clears it. So
				// hover effects stay on only while a hit arrives between one Update and the next.
				// One frame without a hit runs the hover-off branch.
				if (isOutlined)
				{
					onceChangeColor2 = false;

					if (!onceChangeColor1)
					{
						onceChangeColor1 = true;

						SoundBank.Instance.PlaySoundOneShot("140916", "probe_aimed");

						if (probeType == ProbeType.Object)
						{
							OutlineOn();
						}
						else if (probeType == ProbeType.Move)
						{
							// Expects a child named after this object plus _path that carries a
							// PathView.
							Transform pathCacher						= transform.FindChild(gameObject.name + "_path");
							PathView  pathRenderer						= pathCacher.GetComponent<PathView>();
							pathRenderer.ShowPathView();
						}
					}
				}
				else
				{
					onceChangeColor1 = false;

					if (!onceChangeColor2)
					{
						onceChangeColor2 = true;

						if (probeType == ProbeType.Object)
						{
							OutlineOff();
						}
						else if (probeType == ProbeType.Move)
						{
							Transform pathCacher						= transform.FindChild(gameObject.name + "_path");
							PathView  pathRenderer						= pathCacher.GetComponent<PathView>();
							pathRenderer.HidePathView();
						}

						// The cursor UI is reset only on the hover-off transition, not every
						// frame.
						UIManager.Instance.ChangeProbeUINormal();
					}
				}
				
				isOutlined = false;
			}
		}
	}
	
	private void LateUpdate()
	{
		if (isActive && isProcess)
		{
			UpdateProbeDetector();
		}
	}

	void ShowProbeMark()
	{
		onceHideProbeMark = false;

		if (!onceShowProbeMark)
		{
			onceShowProbeMark = true;

			foreach(Renderer rd in renderersProbeMark)
			{
				rd.enabled = true;
			}

			// Replays the indicator animation from normalized time 0 each time it reappears.
			animatorProbeMark.Play (0, -1, 0);
		}
	}

	void HideProbeMark()
	{
		onceShowProbeMark = false;

		if (!onceHideProbeMark)
		{
			onceHideProbeMark = true;

			foreach(Renderer rd in renderersProbeMark)
			{ 
				rd.enabled = false;
			}
		}
	}

	void ActiveProbeMark ()
	{
		if (!onceActiveProbeMark)
		{
			onceActiveProbeMark = true;
			// Start left the indicator inactive; it is switched on in the first processing frame.
			objProbeMark.SetActive (true);
		}
	}

	void UpdateProbeDetector ()
	{
		ActiveProbeMark ();

		// Places the indicator 3 units from the right camera toward the probe, then turns it to
		// face that camera.
		Vector3 probePos = probeMarkVec;
        Vector3 dir = probePos - Global.Instance.objCameraRight.transform.position;

		
		dir = dir.normalized;
		
        Vector3 detectorPos = Global.Instance.objCameraRight.transform.position + dir * 3.0f;
		
		objProbeMark.transform.position = detectorPos;
        objProbeMark.transform.LookAt(Global.Instance.objCameraRight.transform);
		
		// Tests use the local position under EnemyMark. Beyond ±1.5 in x, the indicator is pinned
		// to that side at x = ±0.7 and z = 2, with y clamped to ±0.7. For example, local (2.0,
		// 1.2, z) becomes (0.7, 0.7, 2). The right side adds a 180° turn about y.
		if (objProbeMark.transform.localPosition.x > 1.5f)
		{
			ShowProbeMark();
			objProbeMark.transform.localEulerAngles = new Vector3(0, 0, 0);
			objProbeMark.transform.Rotate(0, 180, 0);

			float y = objProbeMark.transform.localPosition.y;

			if (y > detectorLimit)
			{
				y = detectorLimit;
			}
			else if (y < -detectorLimit)
			{
				y = -detectorLimit;
			}

			objProbeMark.transform.localPosition = new Vector3(detectorLimit, y, 2);
		}
		else if (objProbeMark.transform.localPosition.x < -1.5f)
		{
			ShowProbeMark();
			objProbeMark.transform.localEulerAngles = new Vector3(0, 0, 0);
			objProbeMark.transform.Rotate(0, 0, 0);

			float y = objProbeMark.transform.localPosition.y;
			
			if (y > detectorLimit)
			{
				y = detectorLimit;
			}
			else if (y < -detectorLimit)
			{
				y = -detectorLimit;
			}

			objProbeMark.transform.localPosition = new Vector3(-detectorLimit, y, 2);
		}
		else if (objProbeMark.transform.localPosition.z > 0.0f)
		{
			HideProbeMark();
		}
		

		// The side branches above leave z at 2, so this acts only when x was within ±1.5. A probe
		// behind is pinned left for x ≤ 0 and right otherwise.
		if (objProbeMark.transform.localPosition.z < 0.0f)
		{
			if (objProbeMark.transform.localPosition.x >= -1.5f && objProbeMark.transform.localPosition.x <= 0.0f)
			{
				ShowProbeMark();
				objProbeMark.transform.localEulerAngles = new Vector3(0, 0, 0);
				objProbeMark.transform.Rotate(0, 0, 0);
				
				float y = objProbeMark.transform.localPosition.y;
				
				if (y > detectorLimit)
				{
					y = detectorLimit;
				}
				else if (y < -detectorLimit)
				{
					y = -detectorLimit;
				}
				
				objProbeMark.transform.localPosition = new Vector3(-detectorLimit, y, 2);
			}
			else if (objProbeMark.transform.localPosition.x > 0.0f && objProbeMark.transform.localPosition.x <= 1.5f)
			{
				ShowProbeMark();
				objProbeMark.transform.localEulerAngles = new Vector3(0, 0, 0);
				objProbeMark.transform.Rotate(0, 180, 0);
				
				float y = objProbeMark.transform.localPosition.y;
				
				if (y > detectorLimit)
				{
					y = detectorLimit;
				}
				else if (y < -detectorLimit)
				{
					y = -detectorLimit;
				}
				
				objProbeMark.transform.localPosition = new Vector3(detectorLimit, y, 2);
			}
		}

	}

	/// <summary>
	/// Only the outline alpha changes; the color set in Start is kept.
	/// </summary>
	protected void OutlineOff()
	{
		foreach(Renderer rd in renderers)
		{
			Color _color = rd.material.GetColor("_OutlineColor");
			_color.a = 0.0f;
			rd.material.SetColor("_OutlineColor", _color);
		}
	}
	
	protected void OutlineOn()
	{
		foreach(Renderer rd in renderers)
		{
			Color _color = rd.material.GetColor("_OutlineColor");
			_color.a = 1.0f;
			rd.material.SetColor("_OutlineColor", _color);
		}
	}

	protected void DestroyProbe(float _time)
	{

		// The collider is shrunk to zero rather than removed. The path arrows go after _time
		// seconds, while the marker is hidden and the indicator destroyed at once.
		GetComponent<BoxCollider>().size  = new Vector3(0, 0, 0);
		GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
		Transform pathCacher												= transform.FindChild(gameObject.name + "_path");
		PathView pathRenderer												= pathCacher.GetComponent<PathView>();
		pathRenderer.DestroyPathView(_time);
		
		objProbeMarker.SetActive(false);

		Destroy(objProbeMark);
	}


	public abstract void ExecuteCoroutine();


	/// <summary>
	/// Ignored until active and processing. A click clears hover and resets the cursor: Object
	/// probes clear the current probe name, and Move probes open the move UI. A hit without a click
	/// only sets the hover flag and the cursor for the probe type.
	/// </summary>
	protected virtual void OnRayProbeHit(bool isClicked)
	{
		if (isActive && isProcess)
		{
			if (isClicked)
			{
				isOutlined						= false;
				
				UIManager.Instance.ChangeProbeUINormal();



				if (probeType == ProbeType.Object)
				{
					ProbeManager.Instance.SetCurrentProbeName("");
				}
				else if (probeType == ProbeType.Move)
				{
					UIManager.Instance.OpenProbeMove();
					
					SoundBank.Instance.PlaySoundOneShot("140916", "probe_move_click");
				}
			}
			else
			{
				isOutlined						= true;
								
				switch (probeType)
				{
				case ProbeType.Object:
					UIManager.Instance.ChangeProbeUIHand();
					break;
				    
				case ProbeType.Move:
					UIManager.Instance.ChangeProbeUIMove();
					break;
				}
			}
		}
	}

}
