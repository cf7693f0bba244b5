/*
 * Probe that shows mission 6 for 2 seconds before becoming selectable. It only switches the player
 * to the idle probe animation, with no UI or music change. A click plays the second sequence's
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class probe_bt3_10 : Probe
{
	private bool Once_Probe;
	void Start ()
	{
		base.Start ();
	}

	public override void ExecuteCoroutine ()
	{
		StartCoroutine ("CoRoutine_probe_bt3_10");
	}

	IEnumerator CoRoutine_probe_bt3_10 ()
	{
		
		yield return new WaitForSeconds (1.0f);
		UIManager.Instance.OpenMission (6);
		yield return new WaitForSeconds (2.0f);
		StartProcess ();
		
		yield return null;
	}

	void Update ()
	{
		base.Update ();
		
		// Once_Probe keeps this to the first processing frame.
		if (isProcess && !Once_Probe)
		{
			Once_Probe = true;
			
			PlayerManager.Instance.PlayYuheiAnimation ("idle_probe");
		}
	}

	void OnRayProbeHit(bool isClicked)
	{
		base.OnRayProbeHit(isClicked);

		if (isProcess && isClicked)
		{
			// Cleared after the base call has handled the click; the path arrows go after 6.5
			// seconds.
			isProcess = false;

			sequence2.PlayCamera();
			
			PlayerManager.Instance.PlayYuheiAnimation ("walk_probe");

			DestroyProbe (6.5f);
		}
	}
}
