/*
 * Drives the scripted encounters of sequence 2. Start pulls named hellhounds and ghosts from
 * EnemyManager, hides them and places some of them. Update forwards to the base Sequence only
 * while SequenceManager reports sequence 2. Parameterless handlers each wake enemies, change the
 * player animation, open dialogue or missions, or start a probe through ProbeManager. Fight
 * handlers start a coroutine that polls EnemyManager.DeadCount each frame and spawns
 * reinforcements once when chosen enemies die. When the count reaches the wave size, the coroutine
 * resets the count and hands off to a probe coroutine; Combat5 ends by loading another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sequence2 : Sequence
{

    /// <summary>
    /// Held from Start because the object is deactivated there, and GameObject.Find cannot locate
    /// an inactive object afterwards.
    /// </summary>
    private GameObject objBleak;

    /// <summary>
    /// Combat1 wave: 1_1 and 1_2 enter through handlers, while 1_3 and 1_4 are spawned by the fight
    /// coroutine as reinforcements.
    /// </summary>
    private Hellhound hellhound_corr_combat1_1;
    private Hellhound hellhound_corr_combat1_2;
    private Hellhound hellhound_corr_combat1_3;
    private Hellhound hellhound_corr_combat1_4;

    private Ghost ghost_corr_combat2_1;
    private Ghost ghost_corr_combat2_2;
    private Ghost ghost_corr_combat2_3;

    private Ghost ghost_corr_combat3_1;
    private Ghost ghost_corr_combat3_2;
    private Ghost ghost_corr_combat3_3;
    private Ghost ghost_corr_combat3_4;

    /// <summary>
    /// Combat4 wave of five. Hellhound 4_1 and ghosts 4_1 and 4_2 enter through handlers;
    /// hellhounds 4_2 and 4_3 appear when the first two die.
    /// </summary>
    private Hellhound hellhound_corr_combat4_1;
    private Ghost ghost_corr_combat4_1;
    private Ghost ghost_corr_combat4_2;
    private Hellhound hellhound_corr_combat4_2;
    private Hellhound hellhound_corr_combat4_3;

    private bool Once_OnceFinalDiag = false;

    /// <summary>
    /// One-shot guards. The fight loop sees a dead enemy on every later frame too, so without these
    /// flags the reinforcement would be re-activated and its pattern replayed each frame.
    /// </summary>
    private bool hellhound_corr_combat1_1_Target;  // hellhound_corr_combat1_1이 죽었는지 여부
    private bool hellhound_corr_combat1_2_Target;   // hellhound_corr_combat1_2 죽었는지여부

    private bool hellhound_corr_combat4_1_Target;   // hellhound_corr_combat4_1이 죽었는지여부
    private bool ghost_corr_combat4_1_Target;       // ghost_corr_combat4_1라 죽었는지여부

    /// <summary>
    /// Shared by every dialogue wait in this class, so two of those waits must never run at the
    /// same time.
    /// </summary>
    private float mDialogueTimer;
    private float mDialogueDelay;

    // Start is called before the first frame update
    void Start()
    {
        // Runs the base setup first, because the lines below rely on inherited state such as the
        // sequence data loader.
        base.Start();
        // EnemyManager is initialised before any GetHellhound or GetGhost lookup below.
        EnemyManager.Instance.Init();
        LoadSqDataFromXml("XML/Sequence/Sequence2");

        // Enemies are fetched by the same string names that ActorManager.Play uses later. A name
        // that does not match leaves a field null, and the SetActive calls below would then throw.
        hellhound_corr_combat1_1 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat1_1");
        hellhound_corr_combat1_2 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat1_2");
        hellhound_corr_combat1_3 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat1_3");
        hellhound_corr_combat1_4 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat1_4");

        ghost_corr_combat2_1 = EnemyManager.Instance.GetGhost("ghost_corr_combat2_1");
        ghost_corr_combat2_2 = EnemyManager.Instance.GetGhost("ghost_corr_combat2_2");
        ghost_corr_combat2_3 = EnemyManager.Instance.GetGhost("ghost_corr_combat2_3");

        ghost_corr_combat3_1 = EnemyManager.Instance.GetGhost("ghost_corr_combat3_1");
        ghost_corr_combat3_2 = EnemyManager.Instance.GetGhost("ghost_corr_combat3_2");
        ghost_corr_combat3_3 = EnemyManager.Instance.GetGhost("ghost_corr_combat3_3");
        ghost_corr_combat3_4 = EnemyManager.Instance.GetGhost("ghost_corr_combat3_4");

        hellhound_corr_combat4_1 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat4_1");
        ghost_corr_combat4_1 = EnemyManager.Instance.GetGhost("ghost_corr_combat4_1");
        ghost_corr_combat4_2 = EnemyManager.Instance.GetGhost("ghost_corr_combat4_2");
        hellhound_corr_combat4_2 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat4_2");
        hellhound_corr_combat4_3 = EnemyManager.Instance.GetHellhound("hellhound_corr_combat4_3");

        // All wave enemies start hidden. Each one appears only when an entry handler or a fight
        // coroutine activates it.
        hellhound_corr_combat1_1.gameObject.SetActive(false);
        hellhound_corr_combat1_2.gameObject.SetActive(false);
        hellhound_corr_combat1_3.gameObject.SetActive(false);
        hellhound_corr_combat1_4.gameObject.SetActive(false);

        // Combat1 hounds are placed in pairs at the same y. The reinforcements 1_3 and 1_4 stand
        // almost on top of 1_1 and 1_2, so each one seems to take over the spot of the hound it
        // replaces.
        hellhound_corr_combat1_1.transform.position = new Vector3(-342.933f, -55.769f, 1584.105f);
        hellhound_corr_combat1_2.transform.position = new Vector3(-323.403f, -55.769f, 1577.713f);
        hellhound_corr_combat1_3.transform.position = new Vector3(-341.728f, -55.769f, 1584.125f);
        hellhound_corr_combat1_4.transform.position = new Vector3(-323.933f, -55.769f, 1577.713f);

        ghost_corr_combat2_1.gameObject.SetActive(false);
        ghost_corr_combat2_2.gameObject.SetActive(false);
        ghost_corr_combat2_3.gameObject.SetActive(false);

        ghost_corr_combat3_1.gameObject.SetActive(false);
        ghost_corr_combat3_2.gameObject.SetActive(false);
        ghost_corr_combat3_3.gameObject.SetActive(false);
        ghost_corr_combat3_4.gameObject.SetActive(false);

        ghost_corr_combat4_1.gameObject.SetActive(false);
        ghost_corr_combat4_2.gameObject.SetActive(false);
        hellhound_corr_combat4_1.gameObject.SetActive(false);
        hellhound_corr_combat4_2.gameObject.SetActive(false);
        hellhound_corr_combat4_3.gameObject.SetActive(false);

        // Hellhounds 4_1 and 4_2 share one exact position, and 4_3 is set a few units away.
        hellhound_corr_combat4_1.transform.position = new Vector3(-486.843f, -55.769f, 1703.96f);
        hellhound_corr_combat4_2.transform.position = new Vector3(-486.843f, -55.769f, 1703.96f);
        hellhound_corr_combat4_3.transform.position = new Vector3(-486.194f, -55.769f, 1698.359f);

        // Must run while "bleak" is still active in the scene. Corr_Combat5_GetBleak later
        // re-enables it through this field.
        objBleak = GameObject.Find("bleak");
        objBleak.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The component stays alive during other sequences, but it advances only while
        // SequenceManager reports sequence 2.
        if (SequenceManager.Instance.CurrentSequence == 2)
        {
            // Layer 0 state is refreshed before base.Update, so the base logic reads this frame's
            // animator state.
            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            base.Update();
        }
    }

    /// <summary>
    /// Waits 2.5 seconds after the last fight starts, then loads the "5_Thxforplaying" scene
    /// through AutoFade with the fade times and black colour given.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat5_Fight()
    {
        yield return new WaitForSeconds(2.5f);
        AutoFade.LoadLevel("5_Thxforplaying", 0.5f, 0.5f, Color.black);
    }

    /// <summary>
    /// Polls each frame until five deaths are counted, which matches the five Combat4 enemies. It
    /// spawns hound 4_2 when hound 4_1 dies and hound 4_3 when ghost 4_1 dies.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat4_Fight()
    {
        while (EnemyManager.Instance.DeadCount < 5)
        {
            // 첫 번째 적이 죽었는지 체크!!! - 1회성
            if (hellhound_corr_combat4_1.IsDead && hellhound_corr_combat4_1_Target == false)
            {
                // The flag is set before the spawn, so this block runs at most once per fight.
                hellhound_corr_combat4_1_Target = true; // 죽은 것만 확인

                hellhound_corr_combat4_2.gameObject.SetActive(true);
                hellhound_corr_combat4_2.isDetecting = true;
                ActorManager.Instance.Play("hellhound_corr_combat4_2", "pattern01");
                RevisionHellhound(hellhound_corr_combat4_2);
            }

            // 두 번째 적이 죽었는지 체크!!! - 1회성
            if (ghost_corr_combat4_1.IsDead && ghost_corr_combat4_1_Target == false)
            {
                ghost_corr_combat4_1_Target = true; // 죽은 것만 확인

                hellhound_corr_combat4_3.gameObject.SetActive(true);
                hellhound_corr_combat4_3.isDetecting = true;
                ActorManager.Instance.Play("hellhound_corr_combat4_3", "pattern01");
                RevisionHellhound(hellhound_corr_combat4_3);
            }

            // Yields one frame between checks; without it the while loop would block the main
            // thread.
            yield return null;
        }

        // Resets the count so the next wave counts from zero, then closes the mission and starts
        // probe bt7_20.
        EnemyManager.Instance.ResetDeadCount();
        UIManager.Instance.CloseMission();
        StopCamera(0);
        StartCoroutine(probe_bt7_20());
    }

    /// <summary>
    /// One-second delay before probe ev4_18 starts; Gate3_Event1 does the same for ev4_16.
    /// </summary>
    IEnumerator Coroutine_Corr_EV_Gate3_Event2()
    {
        yield return new WaitForSeconds(1f);
        ProbeManager.Instance.StartProbe("probe_ev4_18");
    }

    IEnumerator Coroutine_Corr_EV_Gate3_Event1()
    {
        yield return new WaitForSeconds(1f);
        ProbeManager.Instance.StartProbe("probe_ev4_16");
    }

    /// <summary>
    /// After 1.5 seconds, removes the six extra ghosts that EnemyManager exposes as fields, then
    /// resumes the camera.
    /// </summary>
    IEnumerator Coroutine_Corr_EV_Gate2_Close()
    {
        yield return new WaitForSeconds(1.5f);
        Ghost ghost_corr_combat3_5 = EnemyManager.Instance.ghost_corr_combat3_5;
        Ghost ghost_corr_combat3_6 = EnemyManager.Instance.ghost_corr_combat3_6;
        Ghost ghost_corr_combat3_7 = EnemyManager.Instance.ghost_corr_combat3_7;
        Ghost ghost_corr_combat3_8 = EnemyManager.Instance.ghost_corr_combat3_8;
        Ghost ghost_corr_combat3_9 = EnemyManager.Instance.ghost_corr_combat3_9;
        Ghost ghost_corr_combat3_10 = EnemyManager.Instance.ghost_corr_combat3_10;

        // Kill is called with false on each ghost; what the flag changes is decided inside Ghost.
        ghost_corr_combat3_5.Kill(false);
        ghost_corr_combat3_6.Kill(false);
        ghost_corr_combat3_7.Kill(false);
        ghost_corr_combat3_8.Kill(false);
        ghost_corr_combat3_9.Kill(false);
        ghost_corr_combat3_10.Kill(false);
        PlayCamera();
    }


    /// <summary>
    /// Waits for four deaths, the four Combat3 ghosts, then resets the count, stops the camera,
    /// closes the mission and starts probe bt5_14.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat3_Fight()
    {
        while (EnemyManager.Instance.DeadCount < 4)
        {
            yield return null;
        }

        EnemyManager.Instance.ResetDeadCount();
        StopCamera(0);
        UIManager.Instance.CloseMission();
        StartCoroutine(probe_bt5_14());
    }

    /// <summary>
    /// A timed script. After 3 seconds come dialogues 17 and 18 with half-second gaps, then mission
    /// 7. After 2.3 seconds more, the four ghosts appear at offsets 0, 0.34, 1.0 and 1.16 seconds,
    /// and the camera resumes.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat3_Dialogue()
    {
        yield return new WaitForSeconds(3f);
        mDialogueTimer = 0f;
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(17);
        UIManager.Instance.OpenDialogue(17);
        // Adds frame time until it reaches the interval UIManager gives for the dialogue. With an
        // interval of 3 s at 60 fps, that is about 180 frames.
        while (mDialogueTimer < mDialogueDelay)
        {
            mDialogueTimer += Time.deltaTime;
            if (UIManager.Instance.IsSkipped)
            {
                // A skip zeroes both timer and delay, so the condition 0 < 0 is false and the loop
                // exits at its next check.
                mDialogueTimer = 0f;
                mDialogueDelay = 0f;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        mDialogueTimer = 0f;
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(18);
        UIManager.Instance.OpenDialogue(18);
        while (mDialogueTimer < mDialogueDelay)
        {
            mDialogueTimer += Time.deltaTime;
            if (UIManager.Instance.IsSkipped)
            {
                mDialogueTimer = 0f;
                mDialogueDelay = 0f;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        // 미션 표시 켜기

        UIManager.Instance.OpenMission(7);
        // The yields from here to the end set when the ghosts appear, matched to the player's
        // gun_up animation.
        yield return new WaitForSeconds(2.3f);

        // Ghost 3_1 appears together with the gun_up animation; ghost 3_3 follows 0.34 s later.
        PlayerManager.Instance.PlayYuheiAnimation("gun_up");
        ghost_corr_combat3_1.gameObject.SetActive(true);
        ghost_corr_combat3_1.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat3_1", "pattern01");

        // 애니메이션 타이밍
        yield return new WaitForSeconds(0.34f);
        ghost_corr_combat3_3.gameObject.SetActive(true);
        ghost_corr_combat3_3.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat3_3", "pattern01");

        // 애니메이션 타이밍
        yield return new WaitForSeconds(0.66f);
        // Back to idle after 1.0 s in total. The battle UI opens and the Probe1 track fades out
        // while Battle2 fades in.
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        UIManager.Instance.OpenBattleUI();

        // Probe 브금 죽이고 전투 브금 튼다.
        SoundBank.Instance.BGMFadeOutByTime("Probe1", 2f);
        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 2f);

        ghost_corr_combat3_2.gameObject.SetActive(true);
        ghost_corr_combat3_2.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat3_2", "pattern01");

        // 애니메이션 타이밍
        yield return new WaitForSeconds(0.16f);
        ghost_corr_combat3_4.gameObject.SetActive(true);
        ghost_corr_combat3_4.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat3_4", "pattern01");
        // Camera playback resumes only after all four ghosts are active.
        PlayCamera();
        yield return null;
    }

    /// <summary>
    /// Waits for the three Combat2 ghosts to die, then resets the count and starts probe bt4_11.
    /// Unlike the other fights, it leaves the mission open.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat2_Fight()
    {
        while (EnemyManager.Instance.DeadCount < 3)
        {
            yield return null;
        }

        EnemyManager.Instance.ResetDeadCount();
        StopCamera(0);
        StartCoroutine(probe_bt4_11());
    }

    /// <summary>
    /// Combat1 fight loop. Four deaths end it: the two entry hounds plus the two reinforcements
    /// triggered by their deaths.
    /// </summary>
    IEnumerator Coroutine_Corr_Combat1_Fight()
    {
        // Hound 1_3 is spawned after hound 1_1 dies, and hound 1_4 after hound 1_2 dies.
        while (EnemyManager.Instance.DeadCount < 4)
        {
            // 첫 번째 적이 죽었는지 체크!!! - 1회성
            if (hellhound_corr_combat1_1.IsDead && hellhound_corr_combat1_1_Target == false)
            {
                // The guard is set before the spawn, so later frames skip this block.
                hellhound_corr_combat1_1_Target = true; // 죽은 것만 확인

                hellhound_corr_combat1_3.gameObject.SetActive(true);
                hellhound_corr_combat1_3.isDetecting = true;
                ActorManager.Instance.Play("hellhound_corr_combat1_3", "pattern01");
                RevisionHellhound(hellhound_corr_combat1_3);
            }

            // 두 번째 적이 죽었는지 체크!!! - 1회성
            if (hellhound_corr_combat1_2.IsDead && hellhound_corr_combat1_2_Target == false)
            {
                hellhound_corr_combat1_2_Target = true; // 죽은 것만 확인

                hellhound_corr_combat1_4.gameObject.SetActive(true);
                hellhound_corr_combat1_4.isDetecting = true;
                ActorManager.Instance.Play("hellhound_corr_combat1_4", "pattern01");
                RevisionHellhound(hellhound_corr_combat1_4);
            }
            yield return null;
        }

        // The same order as the other fights: reset the count, close the mission, stop the camera,
        // then hand off to the probe coroutine.
        EnemyManager.Instance.ResetDeadCount();
        UIManager.Instance.CloseMission();
        StopCamera(0);
        StartCoroutine(probe_bt3_10());
        yield return null;
    }

    /// <summary>
    /// After one second the gun is lowered and shooting is disabled. One second later the probe UI
    /// opens, the music crossfades from Battle2 to Probe1, and probe bt3_10 starts.
    /// </summary>
    IEnumerator probe_bt3_10()
    {
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        // Shooting is turned off before the probe UI opens, so the player cannot fire during the
        // probe.
        SetShootable(false);
        yield return new WaitForSeconds(1f);
        UIManager.Instance.OpenProbeUI();

        // Probe 브금 킨다.
        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1);

        // 전투 브금 죽인다.
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);
        // The probe id is the same string as this coroutine's name.
        ProbeManager.Instance.StartProbe("probe_bt3_10");

        yield return null;
    }

    /// <summary>
    /// A short form: it lowers the gun and disables shooting, but opens no probe UI and changes no
    /// music before starting probe bt4_11.
    /// </summary>
    IEnumerator probe_bt4_11()
    {
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        ProbeManager.Instance.StartProbe("probe_bt4_11");
        yield return null;
    }

    /// <summary>
    /// It lowers the gun, then opens the probe UI and crossfades the music. It then plays dialogue
    /// 19 with the same skippable timed wait as the Combat3 dialogues, and only then starts probe
    /// bt5_14.
    /// </summary>
    IEnumerator probe_bt5_14()
    {
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        yield return new WaitForSeconds(1f);
        UIManager.Instance.OpenProbeUI();
        yield return new WaitForSeconds(1.0f);

        // Probe 브금 킨다.
        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1);

        // 전투 브금 죽인다.
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);

        // Reuses the shared dialogue timer. Combat3's dialogues have finished by this point,
        // because this coroutine starts only after the Combat3 fight ends.
        mDialogueTimer = 0f;
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(19);
        UIManager.Instance.OpenDialogue(19);
        while (mDialogueTimer < mDialogueDelay)
        {
            mDialogueTimer += Time.deltaTime;
            if (UIManager.Instance.IsSkipped)
            {
                mDialogueTimer = 0f;
                mDialogueDelay = 0f;
            }
            yield return null;
        }
     
        ProbeManager.Instance.StartProbe("probe_bt5_14");
        yield return null;
    }

    /// <summary>
    /// Switches to probe mode immediately. It lowers the gun and disables shooting, then opens the
    /// probe UI after one second and crossfades to Probe1, but it starts no probe itself.
    /// </summary>
    IEnumerator probe_ev4_15_UIChange()
    {
        yield return new WaitForSeconds(0f);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        yield return new WaitForSeconds(1f);
        UIManager.Instance.OpenProbeUI();

        // Probe 브금 킨다.
        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 1);

        // 전투 브금 죽인다.
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);
        yield return null;
    }

    /// <summary>
    /// The same hand-off as bt3_10, except that Probe1 gets 10 instead of 1 as its last fade
    /// argument, and the player is put into the idle_probe animation before probe bt7_20 starts.
    /// </summary>
    IEnumerator probe_bt7_20()
    {
        yield return new WaitForSeconds(1f);
        PlayerManager.Instance.PlayYuheiAnimation("gun_dwn");
        SetShootable(false);
        yield return new WaitForSeconds(1f);
        UIManager.Instance.OpenProbeUI();

        // Probe 브금 킨다.
        SoundBank.Instance.BGMFadeInByTime("Probe1", 0.5f, 10);

        // 전투 브금 죽인다.
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);

        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
        ProbeManager.Instance.StartProbe("probe_bt7_20");
        yield return null;
    }

    // ==================================================================================================
    #region 이벤트 OR 전투씬


    // Corridor
    #region 프로브
    void Corr_EV_Gate1_Open()
    {
        // Each event handler begins with InitEvent. The handlers that only start fights or timed
        // coroutines skip it.
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk_probe");
    }

    void Corr_EV_Gate1_Close()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_up");
        SetShootable(false);
        // Plays the close animation on the object registered as probe_ev2_6.
        ObjectManager.Instance.PlayObjectAnimation("probe_ev2_6", "door_00_close");
    }


    void Corr_YuheiAniChange_GunUp()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_up");
        SetShootable(false);
    }

    /// <summary>
    /// Switches to combat: a walking animation, the battle UI, and a music crossfade from Probe1 to
    /// Battle2.
    /// </summary>
    void Corr_YuheiAniChange_GunUpWalk()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk");
        UIManager.Instance.OpenBattleUI();

        // Probe 브금 죽인다.
        SoundBank.Instance.BGMFadeOutByTime("Probe1", 2f);
        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 2f);
    }

    void Corr_YuheiAniChange_Combat3_BattleUI()
    {
        InitEvent();
    }

    void Corr_YuheiAniChange_OnlyGunUpWalk()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk");
    }
    void Corr_YuheiAniChange_OnlyIdle()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("idle");
    }

    void Corr_CloseMission()
    {
        InitEvent();
        UIManager.Instance.CloseMission();
    }

    // 테스트 코루틴
    IEnumerator TestHellHound(Transform Transform, Vector3 temp)
    {
        yield return new WaitForSeconds(0.05f);
        Transform.position = temp;
    }

    void RevisionHellhound(Hellhound hellhound)
    {
        Vector3 temp = hellhound.transform.position;
        temp.y = -temp.y;
    }
    #endregion

    #region Combat1
    /// <summary>
    /// Entry handler pattern: activate the enemy, turn on its detection, and start its "pattern01"
    /// actor motion under the same name used for the lookup.
    /// </summary>
    void Corr_Combat1_EntryEnemy1()
    {
        InitEvent();
        hellhound_corr_combat1_1.gameObject.SetActive(true);
        hellhound_corr_combat1_1.isDetecting = true;
        ActorManager.Instance.Play("hellhound_corr_combat1_1", "pattern01");
        RevisionHellhound(hellhound_corr_combat1_1);
    }

    void Corr_Combat1_EntryEnemy2()
    {
        InitEvent();
        hellhound_corr_combat1_2.gameObject.SetActive(true);
        hellhound_corr_combat1_2.isDetecting = true;
        ActorManager.Instance.Play("hellhound_corr_combat1_2", "pattern01");
        RevisionHellhound(hellhound_corr_combat1_2);
    }

    /// <summary>
    /// Starts the fight coroutine by string name. Unity resolves the name at runtime, so renaming
    /// Coroutine_Corr_Combat1_Fight would fail without a compile error.
    /// </summary>
    void Corr_Combat1_Fight()
    {
        StopCamera(0);
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        // Combat2 uses the same string form; Combat3 to Combat5 pass the IEnumerator directly.
        StartCoroutine("Coroutine_Corr_Combat1_Fight");
    }
    #endregion

    #region Combat2
    /// <summary>
    /// Ghost entries follow the hound pattern but make no RevisionHellhound call.
    /// </summary>
    void Corr_Combat2_EntryEnemy1()
    {
        InitEvent();
        ghost_corr_combat2_1.gameObject.SetActive(true);
        ghost_corr_combat2_1.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat2_1", "pattern01");
    }

    void Corr_Combat2_EntryEnemy2()
    {
        InitEvent();
        ghost_corr_combat2_2.gameObject.SetActive(true);
        ghost_corr_combat2_2.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat2_2", "pattern01");
    }

    void Corr_Combat2_EntryEnemy3()
    {
        InitEvent();
        ghost_corr_combat2_3.gameObject.SetActive(true);
        ghost_corr_combat2_3.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat2_3", "pattern01");
    }

    void Corr_Combat2_Fight()
    {
        StopCamera(0);
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        StartCoroutine("Coroutine_Corr_Combat2_Fight");
    }
    #endregion
    #region Probe2
    /// <summary>
    /// Stops the camera and starts probe ev3_12 with the player in the probe idle pose.
    /// </summary>
    void Corr_EV_Gate2_Event1()
    {
        InitEvent();
        StopCamera(0);
        ProbeManager.Instance.StartProbe("probe_ev3_12");
        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
    }
    #endregion
    #region Combat3
    /// <summary>
    /// Does not call InitEvent. It only stops the camera and hands the timed dialogue and enemy
    /// entries to the coroutine.
    /// </summary>
    void Corr_Combat3_Dialogue()
    {
        StopCamera(0);
        StartCoroutine(Coroutine_Corr_Combat3_Dialogue());
    }

    /// <summary>
    /// The fight coroutine only counts deaths here; the ghosts were already activated by the
    /// dialogue coroutine.
    /// </summary>
    void Corr_Combat3_Fight()
    {
        InitEvent();
        StopCamera(0);
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        StartCoroutine(Coroutine_Corr_Combat3_Fight());
    }
    #endregion
    #region Probe3
    /// <summary>
    /// Closes the mission and the probe_ev3_12 door, stops the camera, then clears the extra ghosts
    /// through the delayed coroutine.
    /// </summary>
    void Corr_EV_Gate2_Close()
    {
        InitEvent();
        UIManager.Instance.CloseMission();
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        // The door animation is addressed through the same id that Corr_EV_Gate2_Event1 used to
        // start the probe.
        ObjectManager.Instance.PlayObjectAnimation("probe_ev3_12", "door_01_close");
        StopCamera(0);
        StartCoroutine(Coroutine_Corr_EV_Gate2_Close());
    }

    /// <summary>
    /// Starts probe ev4_15. The UI and music change for it come from the separate
    /// Corr_probe_ev4_15_UIChange handler.
    /// </summary>
    void Corr_Probe_EV4_15()
    {
        InitEvent();
        StopCamera(0);
        ProbeManager.Instance.StartProbe("probe_ev4_15");
    }

    void Corr_probe_ev4_15_UIChange()
    {
        InitEvent();
        StartCoroutine(probe_ev4_15_UIChange());
    }

    /// <summary>
    /// Does not call InitEvent. It closes the mission, switches to the probe pose and starts ev4_16
    /// after a one-second delay.
    /// </summary>
    void Corr_EV_Gate3_Event1()
    {
        UIManager.Instance.CloseMission();
        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
        StopCamera(0);
        StartCoroutine(Coroutine_Corr_EV_Gate3_Event1());
    }

    void Corr_EV_Gate3_Event2()
    {
        UIManager.Instance.CloseMission();
        PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
        StopCamera(0);
        StartCoroutine(Coroutine_Corr_EV_Gate3_Event2());
    }

    /// <summary>
    /// Opens dialogue 61 directly, with no timed wait, while the player walks with the gun raised.
    /// </summary>
    void Corr_probe_ev4_19_Diag()
    {
        InitEvent();
        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_up");
        UIManager.Instance.OpenDialogue(61);
    }
    #endregion
    #region Combat4
    /// <summary>
    /// Hound 4_1 is the enemy whose death spawns hound 4_2 in the Combat4 fight loop.
    /// </summary>
    void Corr_Combat4_EntryEnemy1()
    {
        InitEvent();
        hellhound_corr_combat4_1.gameObject.SetActive(true);
        hellhound_corr_combat4_1.isDetecting = true;
        ActorManager.Instance.Play("hellhound_corr_combat4_1", "pattern01");
        RevisionHellhound(hellhound_corr_combat4_1);
    }
    void Corr_Combat4_EntryEnemy2()
    {
        InitEvent();
        ghost_corr_combat4_1.gameObject.SetActive(true);
        ghost_corr_combat4_1.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat4_1", "pattern01");
    }
    void Corr_Combat4_EntryEnemy3()
    {
        InitEvent();
        ghost_corr_combat4_2.gameObject.SetActive(true);
        ghost_corr_combat4_2.isDetecting = true;
        ActorManager.Instance.Play("ghost_corr_combat4_2", "pattern01");
    }
    /// <summary>
    /// The Combat4 loop must start after hound 4_1 and ghost 4_1 are active; otherwise their IsDead
    /// checks only pass once they are killed later.
    /// </summary>
    void Corr_Combat4_Fight()
    {
        StopCamera(0);
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        StartCoroutine(Coroutine_Corr_Combat4_Fight());
    }
    #endregion
    #region Probe4
    /// <summary>
    /// Opens dialogue 62; Diag2 opens 63. Neither one waits for the dialogue to end.
    /// </summary>
    void Corr_probe_bt7_20_Diag()
    {
        InitEvent();
        UIManager.Instance.OpenDialogue(62);
    }

    void Corr_probe_bt7_20_Diag2()
    {
        InitEvent();
        UIManager.Instance.OpenDialogue(63);
    }
    #endregion
    #region Combat5
    /// <summary>
    /// Shows the object hidden in Start, using the stored reference.
    /// </summary>
    void Corr_Combat5_GetBleak()
    {
        InitEvent();
        objBleak.SetActive(true);
    }
    /// <summary>
    /// Opens the HUD blackout and closes the mission display.
    /// </summary>
    void Corr_Bleak_Blackout()
    {
        InitEvent();
        UIManager.Instance.OpenHudBlackout();
        UIManager.Instance.CloseMission();

    }
    /// <summary>
    /// Disables shooting and idles the player before the delayed scene load.
    /// </summary>
    void Corr_Combat5_Fight()
    {
        StopCamera(0);
        SetShootable(false);
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        StartCoroutine(Coroutine_Corr_Combat5_Fight());
    }
    #endregion
    #endregion
}
