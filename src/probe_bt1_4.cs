/*
 * Probe that starts processing one second after activation. On its first processing frame it opens
 * the probe UI and swaps music. A click plays the first sequence's camera and tears the probe
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class probe_bt1_4 : Probe
{
	private bool Once_Probe;
	void Start ()
	{
		base.Start ();
	}

	public override void ExecuteCoroutine ()
	{
		StartCoroutine ("CoRoutine_probe_bt1_4");
	}

	IEnumerator CoRoutine_probe_bt1_4 ()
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
            // Cleared after the base call, which still saw processing on; this ends hover handling
            // and the indicator. The path arrows go after 6 seconds.
            isProcess = false;

			sequence1.PlayCamera();
			
			PlayerManager.Instance.PlayYuheiAnimation ("walk_probe");

			DestroyProbe (6.0f);
		}
	}
}
