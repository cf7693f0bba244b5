/*
 * Drives probes, popups and HUD swaps in the in-game scene, mostly by aiming with "look", pressing
 * and waiting. It then checks which UI clones exist, the animator "Out" flags and the printed
 * sound and voice lines. Shown counts an object as on screen when GameObject.Find, which finds
 * only active objects, returns it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Probes and the UI.
public class UiTests
{
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void ObjectProbeOutlinesWhileAimedAndHandsOnWhenClicked()
    {
        Play.Run("4_Ingame", "wait 0.1");
        ProbeManager.Instance.StartProbe("probe_ev3_14");
        // Starting the probe prints its dialogue, objective text and move-mark sound within 6 s;
        // until the probe is aimed at, every outline colour has zero alpha.
        Play.InOrder(Play.Then("wait 6"), "voice_dialogue_52", "UI_objective_text_03", "sound: probe_movemark_appear");
        Renderer[] outlined = GameObject.Find("probe_ev3_14").GetComponentsInChildren<Renderer>();
        Assert.All(outlined, r => Assert.Equal(0f, r.material.GetColor("_OutlineColor").a));

        Assert.Contains("sound: probe_aimed", Play.Then("look probe_ev3_14\nwait 0.1"));
        // Aiming sets the alpha to 1 and shows the hand crosshair; aiming at another object clears
        // the outline again.
        Assert.All(outlined, r => Assert.Equal(1f, r.material.GetColor("_OutlineColor").a));
        Assert.True(Shown("UI_crosshair_probe_hand(Clone)"));

        Play.Then("look Particle_Lab_Spark\nwait 0.1");
        Assert.All(outlined, r => Assert.Equal(0f, r.material.GetColor("_OutlineColor").a));

        Assert.Contains("play: voice_message_00", Play.Then("look probe_ev3_14\nwait 0.1\npress\nwait 0.1"));
        // Clicking plays a voice message and makes the named probe, suffix included, the current
        // one.
        Assert.Equal("probe_ev2_7/0", ProbeManager.Instance.CurrentProbeName);
    }

    [Fact]
    public void MoveProbeShowsItsArrowsAndIsRemovedAfterTheClick()
    {
        Play.Run("4_Ingame", "wait 0.1");
        ProbeManager.Instance.StartProbe("probe_ev1_1");
        // The move mark appears between 3.4 and 3.6 s after the probe starts.
        Assert.DoesNotContain("probe_movemark_appear", Play.Then("wait 3.4"));
        Assert.Contains("sound: probe_movemark_appear", Play.Then("wait 0.2"));
        PathView path = GameObject.Find("probe_ev1_1/probe_ev1_1_path").GetComponent<PathView>();

        Play.Then("look probe_ev1_1\nwait 0.3");
        // ArrowMark is read by reflection and its empty slots are dropped, leaving three arrows,
        // all shown while aimed.
        GameObject[] arrows = Play.Field<GameObject[]>(path, "ArrowMark").Where(a => a != null).ToArray();
        Assert.Equal(3, arrows.Length);
        Assert.All(arrows, a => Assert.True(a.activeSelf));
        Assert.True(Shown("UI_crosshair_probe_move(Clone)"));

        Assert.Contains("sound: probe_move_click", Play.Then("press\nwait 0.1"));
        Assert.True(UIManager.Instance.isMoving);
        Play.Then("wait 6");
        // After the click and 6 s of movement, the arrows are destroyed, which Unity's bool
        // conversion reports as false. The probe is gone, isMoving is false again and no probe is
        // current.
        Assert.All(arrows, a => Assert.False(a));
        Assert.False(Shown("probe_ev1_1"));
        Assert.False(UIManager.Instance.isMoving);
        Assert.Equal("", ProbeManager.Instance.CurrentProbeName);
    }

    [Fact]
    public void DialoguePlaysItsVoiceAndIsSkippedByAOnlyAfterItsSkipTime()
    {
        Play.Run("4_Ingame", "wait 0.1");
        UIManager.Instance.OpenDialogue(10);
        string output = Play.Then("wait 0.3\npress\nwait 0.4");
        // The press at 0.3 s does not skip: the voice still starts, at a printed time rounding to
        // 0.6, and Out stays false.
        Assert.Equal(0.6f, Play.TimeOf(output, "play: voice_dialogue_10"), 1);
        Assert.False(UIManager.Instance.animator_Dialogue.GetBool("Out"));

        output = Play.Then("wait 0.4\npress\nwait 0.1");
        // A press 1.1 s after opening stops the voice and then plays the skip sound.
        Play.InOrder(output, "stop: voice_dialogue_10", "sound: popup_skip");
        Assert.True(UIManager.Instance.animator_Dialogue.GetBool("Out"));

        Global.Instance.compPlayer.isDialogueSkip = true;
        UIManager.Instance.OpenDialogue(11);
        // With isDialogueSkip set, a press 0.1 s after opening dialogue 11 already skips it.
        Assert.Contains("sound: popup_skip", Play.Then("wait 0.1\npress\nwait 0.1"));
    }

    [Fact]
    public void MessagesTutorialsAndMissionsShowTheirContent()
    {
        Play.Run("4_Ingame", "wait 0.1");
        UIManager.Instance.OpenMessage(0, 0);
        UIManager.Instance.OpenMessage(1, 1);
        UIManager.Instance.OpenMission(5);
        UIManager.Instance.OpenVisualMessage(0);
        Play.Then("wait 0.1");
        // InOrder runs over the whole log: both messages with their sounds and voices, then the
        // mission's sprite and objective text, then the visual message. The "sprite: " fragment
        // matches any sprite line.
        Play.InOrder(UnityEngine.Engine.Out.ToString(), "sound: popup_system", "play: voice_message_00", "sound: popup_system_buzzer", "play: voice_message_01",
            "sprite: ", "UI_objective_text_05", "UI_message_s_popup_content", "sound: popup_visual", "play: voice_visualmessage_00");

        GameObject visual = GameObject.Find("UI_visual_00(Clone)");
        Assert.Equal(new Vector3(0f, 0.1f, 0f), visual.transform.localPosition);
        Play.Then("wait 3");
        // After 3 s the visual is hidden and the message animator is out; reopening shows the same
        // object again and plays its voice a second time.
        Assert.False(visual.activeSelf);
        Assert.True(UIManager.Instance.animator_Message.GetBool("Out"));
        UIManager.Instance.OpenVisualMessage(0);
        Play.Then("wait 2");
        Assert.True(visual.activeSelf);
        Assert.Equal(2, Play.Lines(UnityEngine.Engine.Out.ToString()).Count(l => l == "play: voice_visualmessage_00"));

        UIManager.Instance.OpenTuto(0);
        // A tutorial press 0.5 s in is ignored and one about 1.1 s in skips it. Tutorial 1 goes
        // out after its 4 s interval and, once reopened, stays in for the next second.
        Assert.DoesNotContain("popup_skip", Play.Then("wait 0.5\npress\nwait 0.1"));
        Assert.Contains("sound: popup_skip", Play.Then("wait 0.5\npress\nwait 0.1"));
        Assert.True(UIManager.Instance.animator_Tuto.GetBool("Out"));
        UIManager.Instance.OpenTuto(1);
        Play.Then("wait 4.1");
        Assert.True(UIManager.Instance.animator_Tuto.GetBool("Out"));
        UIManager.Instance.OpenTuto(1);
        Play.Then("wait 1");
        Assert.False(UIManager.Instance.animator_Tuto.GetBool("Out"));
    }

    [Fact]
    public void HudsSwapBetweenProbingAndBattle()
    {
        Play.Run("4_Ingame", "wait 0.1");
        Assert.Contains("sound: enemy_lockon", Play.Then(Play.Events("Lab_BattleHUD") + "wait 0.1"));
        Assert.True(Global.Instance.compPlayer.IsShootable);
        Assert.True(Shown("UI_crosshair_battle(Clone)") && Shown("UI_hud_full(Clone)"));
        // The battle HUD makes the player shootable and scales the crosshair group to 0.5.
        Assert.Equal(0.5f, GameObject.Find("CrosshairGroup").transform.localScale.x);

        Play.Then(Play.Events("Lab_ProbeHUD") + "wait 0.1");
        Assert.False(Global.Instance.compPlayer.IsShootable);
        Assert.True(Shown("UI_crosshair_probe_normal(Clone)") && Shown("UI_hud_full_p(Clone)"));
        // The probe HUD stops shooting, shows the probe crosshair and sends the battle HUD out
        // while its object remains.
        Assert.True(GameObject.Find("UI_hud_full(Clone)").GetComponent<Animator>().GetBool("Out"));

        UIManager.Instance.OpenProbeMove();
        Assert.True(Shown("Probe_move(Clone)"));
        UIManager.Instance.CloseProbeMove();
        Assert.False(Shown("Probe_move(Clone)"));
        UIManager.Instance.OpenHudBlackout();
        Assert.True(Shown("hud_blackout(Clone)"));
    }

    [Fact]
    public void TargetCrosshairPlaysWhenTheAimMovesToAnotherEnemy()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1", "Lab_Combat2_EntryEnemy2", "Lab_BattleHUD") + "look Particle_Lab_Spark\nwait 0.2");
        Assert.False(Shown("UI_crosshair_target(Clone)"));
        Play.Then("look ghost_lab_combat2_3\nwait 1.5");
        Animator target = GameObject.Find("UI_crosshair_target(Clone)").GetComponent<Animator>();
        // After 1.5 s on the ghost the target animation has run to its end; aiming at the other
        // ghost restarts it within 0.1 s.
        Assert.True(target.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);

        Play.Then("look ghost_lab_combat2_2\nwait 0.1");
        Assert.True(target.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f);
    }
}
