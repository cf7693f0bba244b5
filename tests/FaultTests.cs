/*
 * Checks specific game behaviours. Each test starts the in-game scene with Play.Run, drives it
 * further with Play.Then and asserts on object state or on printed lines. Then returns only what
 * its own commands printed, so each check sees just the output of that step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Faults once in the scripts, each mended in src/: these tests keep them mended.
public class FaultTests
{
    [Fact]
    public void ActionTableKeepsTheEffectPositionOfTheData()
    {
        Play.Run("4_Ingame", "wait 0.1");
        ActionTable at = ActorManager.Instance.GetATM().GetActionTable("ghost", "AttackF");
        // The AttackF row's effect position must arrive as this exact vector, and its sound-effect
        // name must be empty.
        Assert.Equal(new Vector3(0f, 1.5f, 0.5f), at.VEffectDesc.vecPosition);
        Assert.Equal("", at.SEffectDesc.strSoundEffectName);
    }

    [Fact]
    public void FirstShotOnAGhostJoltsIt()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1", "Lab_BattleHUD") + "wait 0.5\nlook ghost_lab_combat2_3\nwait 0.2");
        Ghost ghost = EnemyManager.Instance.GetGhost("ghost_lab_combat2_3");
        Assert.Equal(0f, ghost.aimObject.eulerAngles.x, 2);

        Play.Then("press\nwait 0.02");
        // After one press, 355 degrees is a tilt of -5 wrapped into the 0–360 range that
        // eulerAngles reports.
        Assert.Equal(355f, ghost.aimObject.eulerAngles.x, 2);
    }

    [Fact]
    public void ProbeEv3_13RunsItsRoutine()
    {
        Play.Run("4_Ingame", "wait 0.1");
        ProbeManager.Instance.StartProbe("probe_ev3_13");
        Play.InOrder(Play.Then("wait 14\n" + Play.Click("probe_ev3_13")), "play: voice_dialogue_17", "play: voice_dialogue_18",
            "UI_objective_text_07", "sound: probe_movemark_appear", "sound: probe_move_click");
    }

    [Fact]
    public void MusicFadesBySpeedAndStopsAtTheEndOfAFadeOut()
    {
        Play.Run("4_Ingame", "wait 0.1");
        AudioSource probe = Global.Instance.objPlayerRoot.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "Probe1");

        // With target 0.5 and speed 0.25 the volume reads 0.25 after one second and 0.5 after
        // three, so it rises by the speed each second and then holds at the target.
        SoundBank.Instance.BGMFadeIn("Probe1", 0.5f, 0.25f, true);
        Play.Then("wait 1");
        Assert.Equal(0.25f, probe.volume, 2);
        Play.Then("wait 2");
        Assert.Equal(0.5f, probe.volume, 2);

        SoundBank.Instance.BGMFadeOut("Probe1", 0.5f);
        string output = Play.Then("wait 1.1");
        Assert.Equal(0f, probe.volume);
        Assert.Contains("stop: Probe1", output);
    }

    [Fact]
    public void GhostHitEffectPlaysOnceItsDelayHasPassed()
    {
        Play.Run("4_Ingame", "wait 0.6");
        ParticleManager.Instance.PlayGhostHit(new Vector3(1, 2, 3));
        // The 0.6 s waited in Run has used up the delay, so the effect plays at once at the given
        // position.
        Assert.Equal(0f, ParticleManager.Instance.ghostHitDelay);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("hit_effect_001(Clone)").transform.position);
    }

    [Fact]
    public void DialogueOpenedAgainStaysForItsInterval()
    {
        Play.Run("4_Ingame", "wait 0.1");
        UIManager.Instance.OpenDialogue(10);
        Play.Then("wait 4");
        Assert.True(UIManager.Instance.animator_Dialogue.GetBool("Out"));

        // Dialogue 10 has gone out after its 3 s interval; opening it again must replay its voice
        // and keep it in for the next second.
        UIManager.Instance.OpenDialogue(10);
        Assert.Contains("play: voice_dialogue_10", Play.Then("wait 1"));
        Assert.False(UIManager.Instance.animator_Dialogue.GetBool("Out"));
    }
}
