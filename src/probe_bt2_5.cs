/*
 * Probe that starts processing one second after activation. It opens the probe UI and swaps music
 * on its first processing frame. A click plays the first sequence's camera and tears the probe
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class probe_bt2_5 : Probe
{
	private bool Once_Probe;
	void Start ()
	{
		base.Start ();
	}

	public override void ExecuteCoroutine ()
	{
		StartCoroutine ("CoRoutine_probe_bt2_5");
	}
	
	IEnumerator CoRoutine_probe_bt2_5 ()
	{
		yield return new WaitForSeconds (1.0f);
		StartProcess ();
		
		yield return null;
	}

	void Update ()
	{
		base.Update ();

		// Once_Probe keeps this setup to the first processing frame.
		if (isProcess && !Once_Probe)
		{
			Once_Probe = true;
			
			UIManager.Instance.OpenProbeUI();
			
			PlayerManager.Instance.PlayYuheiAnimation ("idle_probe");
			SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1.0f, true);
			SoundBank.Instance.BGMFadeOutByTime("Battle2", 2.0f);
		}
	}

	void OnRayProbeHit(bool isClicked)
	{
		base.OnRayProbeHit(isClicked);

		if (isProcess && isClicked)
		{
			// Cleared after the base call has handled the click, ending hover handling; the path
			// arrows go after 7 seconds.
			isProcess = false;

			sequence1.PlayCamera();
			
			PlayerManager.Instance.PlayYuheiAnimation ("walk_probe");

			DestroyProbe (7.0f);
		}
	}
}
