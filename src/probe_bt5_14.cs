/*
 * Probe that plays dialogue 57, then shows mission 6, then becomes selectable. Its first
 * processing frame opens a door on another probe and removes that probe's collision. A click stops
 * the second sequence's camera and opens dialogue 58. It also wakes six corridor ghosts and, after
 * a short delay, raises the gun and switches to battle UI and music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class probe_bt5_14 : Probe
{
	private Ghost		ghost_corr_combat3_5;
	private Ghost		ghost_corr_combat3_6;
	private Ghost		ghost_corr_combat3_7;
	private Ghost		ghost_corr_combat3_8;
	private Ghost		ghost_corr_combat3_9;
	private Ghost		ghost_corr_combat3_10;

	float						mDialogueTimer;
	float						mDialogueDelay;

	private bool Once_Probe;
	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}

	public override void ExecuteCoroutine ()
	{
		StartCoroutine ("CoRoutine_probe_bt5_14");
	}

	IEnumerator CoRoutine_probe_bt5_14 ()
	{
		yield return new WaitForSeconds (1.0f);	
		
		mDialogueTimer = 0;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval (57);
		UIManager.Instance.OpenDialogue(57);
		
		// Waits the dialogue's interval by summing frame time; an interval of 4 seconds holds for
		// about 4 seconds of frames.
		while(mDialogueTimer < mDialogueDelay)
		{
			mDialogueTimer += Time.deltaTime;
			
			if (UIManager.Instance.IsSkipped)
			{
				// Zeroing both makes the loop test fail on its next check, so a skip ends the wait
				// after one more frame.
				mDialogueTimer = 0.0f;
				mDialogueDelay = 0.0f;
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds (0.5f);
		UIManager.Instance.OpenMission (6);
		yield return new WaitForSeconds (2.0f);
		StartProcess ();
		
		yield return null;
	}
	
	void Update ()
	{
		base.Update ();
		
		if (isProcess && !Once_Probe)
		{
			Once_Probe = true;
			// Runs once, on the first processing frame, because Once_Probe then stays set.
			ObjectManager.Instance.PlayObjectAnimation ("probe_ev3_12", "door_01_open");
			ProbeManager.Instance.RemoveCollision("probe_ev3_12");

			PlayerManager.Instance.PlayYuheiAnimation ("idle_probe");
		}
	}
	
	void OnRayProbeHit(bool isClicked)
	{
		base.OnRayProbeHit(isClicked);

		if (isProcess && isClicked)
		{
			isProcess = false;

			sequence2.StopCamera (2.5f);

			UIManager.Instance.OpenDialogue (58);
			
			DestroyProbe (7.0f);

			// The ghosts are fetched from EnemyManager at click time, not in Start, and each is
			// activated, set detecting and started on pattern01.
			ghost_corr_combat3_5 = EnemyManager.Instance.ghost_corr_combat3_5;
			ghost_corr_combat3_6 = EnemyManager.Instance.ghost_corr_combat3_6;
			ghost_corr_combat3_7 = EnemyManager.Instance.ghost_corr_combat3_7;
			ghost_corr_combat3_8 = EnemyManager.Instance.ghost_corr_combat3_8;
			ghost_corr_combat3_9 = EnemyManager.Instance.ghost_corr_combat3_9;
			ghost_corr_combat3_10 = EnemyManager.Instance.ghost_corr_combat3_10;
			
			ghost_corr_combat3_5.gameObject.SetActive (true);
			ghost_corr_combat3_5.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_5", "pattern01");
			
			ghost_corr_combat3_6.gameObject.SetActive (true);
			ghost_corr_combat3_6.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_6", "pattern01");

			ghost_corr_combat3_7.gameObject.SetActive (true);
			ghost_corr_combat3_7.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_7", "pattern01");
			
			ghost_corr_combat3_8.gameObject.SetActive (true);
			ghost_corr_combat3_8.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_8", "pattern01");

			ghost_corr_combat3_9.gameObject.SetActive (true);
			ghost_corr_combat3_9.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_9", "pattern01");
			
			ghost_corr_combat3_10.gameObject.SetActive (true);
			ghost_corr_combat3_10.isDetecting = true;
			ActorManager.Instance.Play ("ghost_corr_combat3_10", "pattern01");
		
			// Runs as a coroutine so the battle UI appears about 2 seconds after the click while
			// this method returns at once.
			StartCoroutine (OpenBattleUI ());
		}
	}

	IEnumerator OpenBattleUI ()
	{
		yield return new WaitForSeconds(1.0f);

			PlayerManager.Instance.PlayYuheiAnimation ("gun_up");
			// Shooting is turned off here, before the battle UI opens a second later.
			PlayerManager.Instance.SetShootable (false);
			yield return new WaitForSeconds (1.0f);

			UIManager.Instance.OpenBattleUI();	
			SoundBank.Instance.BGMFadeOutByTime ("Probe1", 2.0f);
			SoundBank.Instance.BGMFadeInByTime ("Battle2", 0.5f, 2.0f, true);

		yield return null;
	}
}
