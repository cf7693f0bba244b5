/*
 * Drives the first lab sequence of a scripted stage: it loads the sequence data from XML, keeps a
 * BGM volume fade going each frame, and supplies the Lab_ event handlers that switch HUDs, music,
 * player animations, camera shakes and OSO events. Start fetches three claws and three ghosts by
 * name and hides them. Entry handlers later reveal them, and the Fight handlers start coroutines
 * that wait for three kills and then launch the next probe. The fights share EnemyManager's dead
 * count, so each coroutine resets it once its wave is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sequence1 : Sequence
{
    /// <summary>
    /// Target volume that bgmFadeFactor rises toward; BGMFadeIn only changes this target.
    /// </summary>
    float bgmFadeDest;
    /// <summary>
    /// Current volume written to the audio source each frame while sequence 1 is active.
    /// </summary>
    float bgmFadeFactor;
    /// <summary>
    /// Rate scale: each frame adds deltaTime / 2 * bgmFadeSpeed, so 0.5 gives 0.25 volume per
    /// second.
    /// </summary>
    float bgmFadeSpeed;

    Claw claw_lab_event;

    Claw claw_lab_combat1_1;
    Claw claw_lab_combat1_2;
    Claw claw_lab_combat1_3;

    Ghost ghost_lab_combat2_1;
    Ghost ghost_lab_combat2_2;
    Ghost ghost_lab_combat2_3;

    private bool Once_Earthquake0 = false;
    private bool Once_Earthquake1 = false;
    private bool Once_Earthquake2 = false;
    private bool Once_Earthquake3 = false;
    private bool Once_Earthquake4 = false;
    private bool Once_Earthquake5 = false;
    private bool Once_Earthquake6 = false;
    private bool Once_Earthquake7 = false;
    private bool Once_Earthquake8 = false;

    private bool Once_Dialogue0 = false;
    private bool Once_Dialogue1 = false;
    private bool Once_Dialogue2 = false;
    private bool Once_Dialogue3 = false;
    private bool Once_Dialogue4 = false;
    private bool Once_Dialogue5 = false;
    private bool Once_Dialogue6 = false;
    private bool Once_Dialogue7 = false;
    private bool Once1_probe_ev1_2 = false;
    private bool Once2_probe_ev1_2 = false;
    private bool Start_probe_ev1_2 = false;
    private bool Once_OSOBreak2 = false;

    /// <summary>
    /// Time counted since the tutorial opened; compared against mDialogueDelay in
    /// CoRoutine_Lab_Event1_Probe2.
    /// </summary>
    private float mDialogueTimer;
    private float mDialogueDelay;

    void BGMFadeIn(float _dest)
    {
        bgmFadeDest = _dest;
    }

    /// <summary>
    /// The lookups below must succeed, since each result is dereferenced right away to hide its
    /// enemy until an entry event shows it.
    /// </summary>
    void Start()
    {
        base.Start();

        // Factor and target both start at 0.2, so volume holds steady until BGMFadeIn raises the
        // target.
        bgmFadeDest = 0.2f;
        bgmFadeFactor = 0.2f;
        bgmFadeSpeed = 0.5f;

        LoadSqDataFromXml("XML/Sequence/Sequence1");

        SetSoundStart(0, "env_st1", "env_bgse");

        claw_lab_combat1_1 = EnemyManager.Instance.GetClaw("claw_lab_combat1_1");
        claw_lab_combat1_2 = EnemyManager.Instance.GetClaw("claw_lab_combat1_2");
        claw_lab_combat1_3 = EnemyManager.Instance.GetClaw("claw_lab_combat1_3");

        ghost_lab_combat2_1 = EnemyManager.Instance.GetGhost("ghost_lab_combat2_1");
        ghost_lab_combat2_2 = EnemyManager.Instance.GetGhost("ghost_lab_combat2_2");
        ghost_lab_combat2_3 = EnemyManager.Instance.GetGhost("ghost_lab_combat2_3");

        claw_lab_combat1_1.gameObject.SetActive(false);
        claw_lab_combat1_2.gameObject.SetActive(false);
        claw_lab_combat1_3.gameObject.SetActive(false);

        ghost_lab_combat2_1.gameObject.SetActive(false);
        ghost_lab_combat2_2.gameObject.SetActive(false);
        ghost_lab_combat2_3.gameObject.SetActive(false);
    }

    void Update()
    {
        // Animator state, base update and fading all run only while sequence 1 is the current one.
        if (SequenceManager.Instance.CurrentSequence == 1)
        {
            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            base.Update();

            // Mathf.Min caps an upward fade: from 0.2 toward 0.5 at speed 0.5, volume climbs 0.25
            // per second and reaches 0.5 after 1.2 s. A target below the current factor is not
            // faded down; the factor drops to it on the next frame.
            bgmFadeFactor = Mathf.Min(bgmFadeFactor + Time.deltaTime / 2 * bgmFadeSpeed, bgmFadeDest);

            audio.volume = bgmFadeFactor;
        }
    }

    /// <summary>
    /// Polls once per frame until three enemies have died, matching the three ghosts revealed by
    /// the Combat2 entry events.
    /// </summary>
    IEnumerator CoRoutine_Lab_Combat2_Fight()
    {
        while (EnemyManager.Instance.DeadCount < 3)
        {
            yield return null;
        }

        // Resetting the shared count lets a later wave count its deaths from zero.
        EnemyManager.Instance.ResetDeadCount();
        StartCoroutine(probe_bt2_5());
        // The door animation plays at once, while the probe starts one second later inside
        // probe_bt2_5.
        ObjectManager.Instance.PlayObjectAnimation("probe_ev2_6", "door_00_close");

        yield return null;
    }

    /// <summary>
    /// Same three-kill wait as the Combat2 version, for the three claws of the first fight.
    /// </summary>
    IEnumerator CoRoutine_Lab_Combat1_Fight()
    {
        while (EnemyManager.Instance.DeadCount < 3)
        {
            yield return null;
        }

        EnemyManager.Instance.ResetDeadCount();
        StartCoroutine(probe_bt1_4());

        yield return null;
    }
	IEnumerator CoRoutine_Lab_Event1_Probe2()
    {
		// Timeline: 0.5 s, then the music target rises and mission 1 opens, then 2.5 s before the
		// tutorial.
		yield return new WaitForSeconds(0.5f);
		BGMFadeIn(0.5f);
		UIManager.Instance.OpenMission(1);
		yield return new WaitForSeconds(2.5f);

		//튜토리얼 interval : 출력후 시간
		mDialogueTimer = 0.0f;
		mDialogueDelay = UIManager.Instance.GetTutoInterval(1);
		UIManager.Instance.OpenTuto(1);
		// If a skip is seen, both values become 0, so the check 0 < 0 fails after the next frame's
		// yield and the wait ends early.
		while (mDialogueTimer < mDialogueDelay)
		{
			mDialogueTimer += Time.deltaTime;
            if (UIManager.Instance.IsSkipped) {
                mDialogueTimer = 0.0f;
                mDialogueDelay = 0.0f;
            }

			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		
        ProbeManager.Instance.StartProbe("probe_ev1_2", 0);
        
        // After the probe starts, the coroutine stays alive for another 100 s before it finishes.
        yield return new WaitForSeconds(100);

        yield return null;
    }

    /// <summary>
    /// One second after the first fight ends, the player lowers the gun, shooting is turned off and
    /// the next probe begins.
    /// </summary>
    IEnumerator probe_bt1_4()
    {
        yield return new WaitForSeconds(1);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        ProbeManager.Instance.StartProbe("probe_bt1_4", 0);

        yield return null;
    }

    IEnumerator probe_bt2_5()
    {
        yield return new WaitForSeconds(1);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        ProbeManager.Instance.StartProbe("probe_bt2_5", 0);

        yield return null;
    }
    void Lab_CloseMission()
    {
        InitEvent();

        UIManager.Instance.CloseMission();
    }

    /// <summary>
    /// Swaps music to battle: Probe1 fades out while Battle2 fades in; Lab_ProbeHUD does the
    /// reverse.
    /// </summary>
    void Lab_BattleHUD()
    {
        InitEvent();

        UIManager.Instance.OpenBattleUI();

        SoundBank.Instance.BGMFadeOutByTime("Probe1", 2);
        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 2, true);
    }

    void Lab_ProbeHUD()
    {
        InitEvent();

        UIManager.Instance.OpenProbeUI();

        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1, true);
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2);
    }

    void Lab_YuheiAniChange()
    {
        InitEvent();

        PlayerManager.Instance.PlayYuheiAnimation("walk_probe");
    }

    /// <summary>
    /// Unlike the other Lab_ handlers, this one does not call InitEvent.
    /// </summary>
    void Lab_YuheiAniChange_Idle()
    {
        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
    }

    void Lab_YuheiAniChange_WalkingGunUp()
    {
        InitEvent();

        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_up");
        SetShootable(false);
    }

    void Lab_YuheiAniChange_GunUpWalk()
    {
        InitEvent();

        PlayerManager.Instance.PlayYuheiAnimation("walk");

        UIManager.Instance.OpenBattleUI();

        SoundBank.Instance.BGMFadeOutByTime("Probe1", 2);
        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 2, true);
    }

    /// <summary>
    /// Same shake and sound as Lab_Earthquake_1.
    /// </summary>
    void Lab_Earthquake_0()
    {
        InitEvent();

        CameraShake(0.3f, 10.0f, 0.5f);

        SoundBank.Instance.PlaySoundOneShot("env_st1", "earthquake");
    }

    void Lab_Earthquake_1()
    {
        InitEvent();

        CameraShake(0.3f, 10.0f, 0.5f);

        SoundBank.Instance.PlaySoundOneShot("env_st1", "earthquake");
    }


    void Lab_StartMission()
    {
        InitEvent();

        UIManager.Instance.OpenProbeUI();

        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1, true);
        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
    }

    void Lab_Event1_Probe2()
    {
        InitEvent();

        StopCamera(0);

        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");

        // Started by name, so the string must match the coroutine method's name exactly.
        StartCoroutine("CoRoutine_Lab_Event1_Probe2");
    }

    void Lab_Combat1_OSOBreak1()
    {
        InitEvent();

		PlayOSOEvent("OSO_WallBoard_Right");
    }

    void Lab_Combat1_EntryEnemy()
    {
        InitEvent();

        // The claws are made invincible before they are shown, and stay so until Lab_Combat1_Fight
        // clears the flag and starts counting deaths.
        claw_lab_combat1_1.SetInvincible(true);
        claw_lab_combat1_2.SetInvincible(true);
        claw_lab_combat1_3.SetInvincible(true);

        claw_lab_combat1_1.gameObject.SetActive(true);
        claw_lab_combat1_2.gameObject.SetActive(true);
        claw_lab_combat1_3.gameObject.SetActive(true);

        ActorManager.Instance.Play("claw_lab_combat1_1", "pattern01");
        ActorManager.Instance.Play("claw_lab_combat1_2", "pattern01");
        ActorManager.Instance.Play("claw_lab_combat1_3", "pattern01");
    }

    void Lab_Combat1_OSOBreak3()
    {
        InitEvent();
		PlayOSOEvent("WallBreak1");
    }

    void Lab_Combat1_CamShake()
    {
        InitEvent();

        CameraShake(0.3f, 10.0f, 0.5f);

		PlayOSOEvent("OSO_WallBoard_Left");
    }

    void Lab_Combat1_OSOBreak4()
    {
        InitEvent();
		PlayOSOEvent("WallBreak2");
    }

    void Lab_Combat1_Fight()
    {
        InitEvent();

        StopCamera(0);

		claw_lab_combat1_1.SetInvincible(false);
        claw_lab_combat1_2.SetInvincible(false);
        claw_lab_combat1_3.SetInvincible(false);

        PlayerManager.Instance.PlayYuheiAnimation("idle");

        // The invincibility is lifted before the kill-counting coroutine starts, so only deaths
        // after this point are counted toward the three.
        StartCoroutine("CoRoutine_Lab_Combat1_Fight");
    }

    /// <summary>
    /// The ghosts appear over three events in the order 3, 2, 1, each with detection turned on and
    /// no invincibility set.
    /// </summary>
    void Lab_Combat2_EntryEnemy1()
    {
        InitEvent();

        ghost_lab_combat2_3.gameObject.SetActive(true);
		ghost_lab_combat2_3.isDetecting = true;
        ActorManager.Instance.Play("ghost_lab_combat2_3", "pattern01");

		PlayOSOEvent("OSO_Glass02");

        // The gun-up walk with shooting off matches Lab_YuheiAniChange_WalkingGunUp, minus its
        // InitEvent call.
        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_up");
        SetShootable(false);
    }

    void Lab_Combat2_EntryEnemy2()
    {
        InitEvent();

        ghost_lab_combat2_2.gameObject.SetActive(true);
		ghost_lab_combat2_2.isDetecting = true;
        ActorManager.Instance.Play("ghost_lab_combat2_2", "pattern01");

		PlayOSOEvent("OSO_Glass01");
    }

    void Lab_Combat2_EntryEnemy3()
    {
        InitEvent();

        ghost_lab_combat2_1.gameObject.SetActive(true);
		ghost_lab_combat2_1.isDetecting = true;
        ActorManager.Instance.Play("ghost_lab_combat2_1", "pattern01");
    }

    void Lab_Combat2_Fight()
    {
        InitEvent();

        StopCamera(0);
        PlayerManager.Instance.PlayYuheiAnimation("idle");

        StartCoroutine("CoRoutine_Lab_Combat2_Fight");
    }

    void Lab_Event2_Probe6()
    {
        InitEvent();

        StopCamera(0);

        // Starts a probe right away, unlike probe_bt1_4 and probe_bt2_5, which wait one second
        // first.
        ProbeManager.Instance.StartProbe("probe_ev2_6", 0);

        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
    }
}
