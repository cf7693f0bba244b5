/*
 * Plays the in-game scene through its scripted story by feeding long host command strings built
 * with the Play helpers, then checks the printed log and the managers' state. Lab and Corridor are
 * fixed scripts of animation events, waits, shots and probe clicks. Each Shoot fires five presses
 * 0.2 s apart and then waits, and each Click waits, aims, presses and waits again. Lab ends on the
 * click that moves to sequence 2, while the corridor test reaches sequence 2 through
 * GoNextSequence, so the two scripts run independently. Further tests cover table loading, a
 * comma-decimal culture and the path to game over.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SequenceTests
{
    // The laboratory, from its first event to the click that hands over to sequence 2.
    static readonly string Lab =
        Play.Events("Lab_StartMission") + Play.Wait(1) + Play.Events("Lab_Event1_Probe2")
        + Play.Click("probe_ev1_2", 8) + Play.Click("probe_ev1_3", 18)
        + Play.Events("Lab_CloseMission", "Lab_Earthquake_0", "Lab_Earthquake_1", "Lab_YuheiAniChange_WalkingGunUp",
            "Lab_Combat1_OSOBreak1", "Lab_Combat1_EntryEnemy", "Lab_Combat1_OSOBreak3", "Lab_Combat1_CamShake",
            "Lab_Combat1_OSOBreak4", "Lab_YuheiAniChange_GunUpWalk", "Lab_Combat1_Fight")
        + Play.Wait(0.5f) + Play.Shoot("claw_lab_combat1_1", 0.5f) + Play.Shoot("claw_lab_combat1_2", 0.5f) + Play.Shoot("claw_lab_combat1_3")
        + Play.Click("probe_bt1_4")
        + Play.Events("Lab_YuheiAniChange", "Lab_Combat2_EntryEnemy1", "Lab_Combat2_EntryEnemy2", "Lab_Combat2_EntryEnemy3",
            "Lab_BattleHUD", "Lab_Combat2_Fight")
        + Play.Wait(0.5f) + Play.Shoot("ghost_lab_combat2_1") + Play.Shoot("ghost_lab_combat2_2") + Play.Shoot("ghost_lab_combat2_3")
        + Play.Click("probe_bt2_5", 1)
        + Play.Events("Lab_ProbeHUD", "Lab_YuheiAniChange_Idle", "Lab_Event2_Probe6")
        + Play.Click("probe_ev2_6", 6) + Play.Click("probe_ev2_7", 12) + Play.Click("probe_ev2_6", 8) + Play.Click("probe_ev2_8", 13);

    // The corridor, from sequence 2's first event to the end of the game.
    static readonly string Corridor =
        Play.Events("Corr_EV_Gate1_Open", "Corr_EV_Gate1_Close", "Corr_YuheiAniChange_GunUp", "Corr_Combat1_EntryEnemy1",
            "Corr_Combat1_EntryEnemy2", "Corr_YuheiAniChange_GunUpWalk", "Corr_Combat1_Fight")
        + Play.Wait(0.5f) + Play.Shoot("hellhound_corr_combat1_1") + Play.Shoot("hellhound_corr_combat1_2")
        + Play.Shoot("hellhound_corr_combat1_3") + Play.Shoot("hellhound_corr_combat1_4") + Play.Click("probe_bt3_10", 2.5f)
        + Play.Events("Corr_YuheiAniChange_GunUp", "Corr_Combat2_EntryEnemy1", "Corr_Combat2_EntryEnemy2", "Corr_Combat2_EntryEnemy3",
            "Corr_YuheiAniChange_GunUpWalk", "Corr_Combat2_Fight")
        + Play.Wait(0.5f) + Play.Shoot("ghost_corr_combat2_1") + Play.Shoot("ghost_corr_combat2_2") + Play.Shoot("ghost_corr_combat2_3")
        + Play.Click("probe_bt4_11", 1.5f)
        + Play.Events("Corr_EV_Gate2_Event1") + Play.Click("probe_ev3_12", 6.5f)
        + Play.Events("Corr_YuheiAniChange_Combat3_BattleUI", "Corr_Combat3_Dialogue") + Play.Wait(16)
        + Play.Events("Corr_Combat3_Fight") + Play.Wait(0.5f)
        + Play.Shoot("ghost_corr_combat3_1") + Play.Shoot("ghost_corr_combat3_2") + Play.Shoot("ghost_corr_combat3_3") + Play.Shoot("ghost_corr_combat3_4")
        + Play.Click("probe_bt5_14", 11)
        + Play.Events("Corr_EV_Gate2_Close") + Play.Wait(2) + Play.Events("Corr_Probe_EV4_15") + Play.Click("probe_ev4_15", 11)
        + Play.Events("Corr_probe_ev4_15_UIChange") + Play.Wait(1.5f)
        + Play.Events("Corr_EV_Gate3_Event1") + Play.Click("probe_ev4_16", 7) + Play.Click("probe_ev4_17", 14)
        + Play.Events("Corr_EV_Gate3_Event2") + Play.Click("probe_ev4_18", 7) + Play.Click("probe_ev4_19", 9)
        + Play.Events("Corr_probe_ev4_19_Diag") + Play.Wait(3.5f)
        + Play.Events("Corr_YuheiAniChange_OnlyGunUpWalk", "Corr_YuheiAniChange_GunUpWalk", "Corr_Combat4_EntryEnemy1",
            "Corr_Combat4_EntryEnemy2", "Corr_Combat4_EntryEnemy3", "Corr_Combat4_Fight")
        + Play.Wait(0.5f) + Play.Shoot("hellhound_corr_combat4_1") + Play.Shoot("ghost_corr_combat4_1") + Play.Shoot("ghost_corr_combat4_2")
        + Play.Shoot("hellhound_corr_combat4_2") + Play.Shoot("hellhound_corr_combat4_3") + Play.Click("probe_bt7_20", 16)
        + Play.Events("Corr_probe_bt7_20_Diag") + Play.Wait(3.5f) + Play.Events("Corr_probe_bt7_20_Diag2") + Play.Wait(3.5f)
        + Play.Events("Corr_YuheiAniChange_OnlyIdle", "Corr_CloseMission", "Corr_Combat5_GetBleak", "Corr_Bleak_Blackout", "Corr_Combat5_Fight")
        + Play.Wait(4);

    [Fact]
    public void InGameStartLoadsEveryTableAndHidesTheEnemies()
    {
        string output = Play.Run("4_Ingame", "wait 0.1");

        // Any printed "exception" during start-up fails the test; the other asserts sample the
        // action, dialogue and tutorial tables and the starting sequence.
        Assert.DoesNotContain("exception", output);
        Assert.Equal("walk", ActorManager.Instance.GetATM().GetActionTable("ghost", "Walk").ActionDesc.strAnimationClip);
        Assert.Equal(3f, UIManager.Instance.GetDialogueInterval(10));
        Assert.Equal(4f, UIManager.Instance.GetTutoInterval(1));
        Assert.Equal(1, SequenceManager.Instance.CurrentSequence);
        Assert.Contains("sound: env_bgse", output);
        // The enemy placeholders exist but hold no Claw or Hellhound component yet, and no bleak
        // object exists at start.
        Assert.Null(GameObject.Find("claw_lab_combat1_1").GetComponentInChildren<Claw>());
        Assert.Null(GameObject.Find("hellhound_corr_combat1_1").GetComponentInChildren<Hellhound>());
        Assert.Null(GameObject.Find("bleak"));
    }

    [Fact]
    public void InGameStartReadsDecimalPointsUnderACommaCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // Under de-DE a comma is the decimal separator, so culture-dependent parsing would misread
        // values such as 1.5 and 0.7; the finally block restores the previous culture even when an
        // assert fails.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Play.Run("4_Ingame", "wait 0.1");
            ActionTable at = ActorManager.Instance.GetATM().GetActionTable("ghost", "AttackF");
            Assert.Equal(new Vector3(0f, 1.5f, 0.5f), at.VEffectDesc.vecPosition);
            Assert.Equal(0.7f, at.ActionDesc.fAttackFrame);
            Sequence1 sequence = GameObject.Find("Player").GetComponent<Sequence1>();
            // Field reads the non-public key list by reflection, and the second key must hold 2.5.
            Assert.Equal(2.5f, Play.Field<List<Sequence.CurveKeySet>>(sequence, "keys_lab_x")[1].value);
            UIManager.Instance.OpenVisualMessage(0);
            Play.Then("wait 0.1");
            Assert.Equal(new Vector3(0f, 0.1f, 0f), GameObject.Find("UI_visual_00(Clone)").transform.localPosition);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LaboratoryPlaysFromItsFirstEventToSequenceTwo()
    {
        // The whole laboratory script runs inside the first Run, so its output includes the scene
        // start and env_bgse can lead the list.
        string output = Play.Run("4_Ingame", Lab);

        Assert.DoesNotContain("exception", output);
        // Repeated fragments, such as the two earthquakes and the three claw and ghost downs, each
        // need their own later match, because InOrder resumes searching after the previous hit.
        Play.InOrder(output, "sound: env_bgse", "UI_objective_text_01", "UI_popup_tuto_content", "voice_visualmessage_00",
            "voice_dialogue_10", "voice_dialogue_11", "sound: earthquake", "sound: earthquake",
            "claw_dwn", "claw_dwn", "claw_dwn", "gst_dwn", "gst_dwn", "gst_dwn", "voice_dialogue_52", "voice_message_00",
            "voice_dialogue_12", "voice_dialogue_13", "voice_visualmessage_01", "voice_dialogue_14", "voice_message_01",
            "voice_dialogue_15", "voice_dialogue_16", "sound: probe_move_click");
        Assert.Equal(2, SequenceManager.Instance.CurrentSequence);
    }

    [Fact]
    public void CorridorPlaysFromSequenceTwoToTheThanksScreen()
    {
        Play.Run("4_Ingame", "wait 0.1");
        // Jumping straight to sequence 2 lets the corridor script run without replaying the
        // laboratory.
        SequenceManager.Instance.GoNextSequence();
        string output = Play.Then(Corridor);

        Assert.DoesNotContain("exception", output);
        // Whole lines are counted. Four hellhounds in combat 1 and three in combat 4 give 7 dog
        // downs, and three, four and two ghosts in combats 2, 3 and 4 give 9 ghost downs.
        Assert.Equal(4 + 3, Play.Lines(output).Count(l => l == "sound: dog_dwn"));
        Assert.Equal(3 + 4 + 2, Play.Lines(output).Count(l => l == "sound: gst_dwn"));
        Play.InOrder(output, "voice_dialogue_55", "voice_message_02", "voice_dialogue_17", "voice_dialogue_18",
            "voice_dialogue_19", "voice_dialogue_57", "voice_dialogue_58", "voice_dialogue_20", "voice_dialogue_21",
            "voice_dialogue_59", "voice_message_03", "voice_dialogue_22", "voice_dialogue_23", "voice_dialogue_25",
            "voice_message_01", "voice_dialogue_60", "voice_dialogue_61", "voice_dialogue_26", "voice_dialogue_27",
            "voice_dialogue_28", "voice_dialogue_62", "voice_dialogue_63", "scene: 5_Thxforplaying");
        // The thanks screen must be reached without the script running long enough for its 9.2 s
        // return to the logo.
        Assert.DoesNotContain("scene: 1_Logo", output);
    }

    [Fact]
    public void AttacksEndTheGameOnceTheHitPointsAreGone()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat1_EntryEnemy", "Lab_Combat2_EntryEnemy1"));
        // Twenty ghost threat attacks, 0.1 s apart, must change no scene and leave hp at 10.
        string threats = Play.Then(string.Concat(Enumerable.Repeat("event ghost_ThreatAttack ghost_lab_combat2_3\nwait 0.1\n", 20)) + "wait 1");
        Assert.DoesNotContain("scene:", threats);
        Assert.Equal(10, Global.Instance.compPlayer.hp);

        // One bite and nine swings from the claw must end the game: exactly one scene line, the
        // game-over scene, appears within 0.6 s, and only the logo loads in the next five seconds.
        string output = Play.Then("event hound_BiteAttack claw_lab_combat1_1\n" + string.Concat(Enumerable.Repeat("event SwingAttack claw_lab_combat1_1\n", 9)) + "wait 0.6");
        Assert.Equal(new[] { "scene: 6_Gameover" }, Play.Lines(output).Where(l => l.StartsWith("scene:")));
        output = Play.Then("wait 5");
        Assert.Equal(new[] { "scene: 1_Logo" }, Play.Lines(output).Where(l => l.StartsWith("scene:")));
    }
}
