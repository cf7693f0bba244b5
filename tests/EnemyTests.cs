/*
 * Shooting, enemy death, markers, sound events and actor animation are checked by starting the
 * 4_Ingame scene through Play.Run. Each run gets a newline-separated script of commands such as
 * wait, look, press and event, and Play.Then continues it. A test reads either the text those
 * calls return (lines like "sound: claw_dwn" or "exception: ...") or the objects reached through
 * EnemyManager, ActorManager, GameObject.Find and Play.Field. Timing checks bracket an effect
 * between two waits, so each step's wait length matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Shooting, enemy markers, attacks and sound events, actors.
public class EnemyTests
{
    /// <summary>
    /// Passing true includes inactive children, since the hp bar is looked up while still hidden.
    /// First throws if no descendant has that name.
    /// </summary>
    static Transform Child(Component c, string name)
    {
        return c.GetComponentsInChildren<Transform>(true).First(t => t.name == name);
    }

    [Fact]
    public void ShotsLowerHitPointsAndShowTheBarOnlyWhenShootableAndNotInvincible()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat1_EntryEnemy") + "look claw_lab_combat1_1\nwait 0.1");
        Transform bar = Child(EnemyManager.Instance.GetClaw("claw_lab_combat1_1"), "enemy_hp");

        // Before Lab_BattleHUD has run, a press produces no hit sound at all.
        Assert.DoesNotContain("general_actor_hit", Play.Then("press\nwait 0.1"));

        // After Lab_BattleHUD a press does play the hit sound. The bar stays hidden and at full
        // scale 1, so nothing is taken off yet.
        Assert.Contains("sound: general_actor_hit", Play.Then(Play.Events("Lab_BattleHUD") + "press\nwait 0.1"));
        Assert.False(bar.gameObject.activeInHierarchy);
        Assert.Equal(1f, bar.localScale.x);

        // Only after Lab_Combat1_Fight does a press show the bar and shrink its x scale to 0.8,
        // checked to 3 decimals.
        Play.Then(Play.Events("Lab_Combat1_Fight") + "press\nwait 0.1");
        Assert.True(bar.gameObject.activeInHierarchy);
        Assert.Equal(0.8f, bar.localScale.x, 3);
    }

    [Fact]
    public void ClawPlaysItsDownClipAndIsRemovedAfterIt()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat1_EntryEnemy", "Lab_BattleHUD", "Lab_Combat1_Fight"));
        Claw claw = EnemyManager.Instance.GetClaw("claw_lab_combat1_2");
        string output = Play.Then(Play.Shoot("claw_lab_combat1_2", 0f));

        Assert.Contains("sound: claw_dwn", output);
        Assert.True(claw.animation.IsPlaying("B_dwn_d"));
        Assert.Equal(1, EnemyManager.Instance.DeadCount);
        // Right after the shot the claw is still findable while its down clip plays. A further 0.7
        // seconds removes it.
        Assert.NotNull(GameObject.Find("claw_lab_combat1_2"));
        Play.Then("wait 0.7");
        Assert.Null(GameObject.Find("claw_lab_combat1_2"));
    }

    [Fact]
    public void GhostsAndHoundsFallAsRagdollsAndAreRemovedAfterAboutTwoSeconds()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy3", "Corr_Combat1_EntryEnemy1", "Lab_BattleHUD"));
        foreach (string name in new[] { "ghost_lab_combat2_1", "hellhound_corr_combat1_1" })
        {
            Enemy enemy = EnemyManager.Instance.GetEnemy(name);
            string output = Play.Then(Play.Shoot(name, 0f));
            Assert.Contains(name.StartsWith("ghost") ? "sound: gst_dwn" : "sound: dog_dwn", output);
            Rigidbody[] bodies = enemy.GetComponentsInChildren<Rigidbody>();
            Assert.All(bodies, b => Assert.False(b.isKinematic));
            // Every rigidbody under the enemy must be non-kinematic and must have had a force of
            // at least 200 added.
            Assert.All(bodies, b => Assert.True(b.addedForce.magnitude >= 200f));

            // The removal falls between 1.6 and 2.0 seconds after the shot. Nothing happens at
            // 1.6, and the corpse sound and removal come within the next 0.4.
            Assert.DoesNotContain("enemy_corpout", Play.Then("wait 1.6"));
            Assert.NotNull(GameObject.Find(name));
            Assert.Contains("sound: enemy_corpout", Play.Then("wait 0.4"));
            Assert.Null(GameObject.Find(name));
        }
        // Each loop pass kills one counted enemy, so two passes give a DeadCount of 2.
        Assert.Equal(2, EnemyManager.Instance.DeadCount);
    }

    [Fact]
    public void ExtrasAndClingsDieWithoutCounting()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_BattleHUD"));
        Ghost extra = EnemyManager.Instance.ghost_corr_combat3_5;
        extra.gameObject.SetActive(true);
        Play.Then(Play.Shoot("ghost_corr_combat3_5", 2.5f));
        Assert.True(extra.IsDead);
        // The implicit bool shows the extra's parent object still exists. The next check shows it
        // has been deactivated rather than destroyed.
        Assert.True(extra.transform.parent.gameObject);
        Assert.False(extra.transform.parent.gameObject.activeSelf);

        GameObject model = Scenes.IngameEnemy("cling_wall", new Vector3(0f, -40f, 0f), typeof(Cling));
        Scenes.ShotPart(Scenes.Make("body", model, Vector3.zero), false);
        string output = Play.Then("wait 0.1\n" + Play.Shoot("cling_wall", 0f));
        Assert.Contains("sound: cling_dwn", output);
        // The implicit bool is false once the model is destroyed. A DeadCount of 0 shows neither
        // the extra nor the cling was counted.
        Assert.False(model);
        Assert.Equal(0, EnemyManager.Instance.DeadCount);
    }

    [Fact]
    public void MarkersPinToTheEdgeOnTheSideOfTheirObjectAndHideInView()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1") + "wait 0.1");
        GameObject mark = Play.Field<GameObject>(EnemyManager.Instance.GetGhost("ghost_lab_combat2_3"), "objEnemyMark");
        // The marker starts on the +x edge at 0.7, 2 units out, and stays visible while its ghost
        // is out of view.
        Assert.Equal(0.7f, mark.transform.localPosition.x, 3);
        Assert.Equal(2f, mark.transform.localPosition.z, 3);
        Assert.All(mark.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));

        Play.Then("look ghost_lab_combat2_3\nwait 0.1");
        Assert.All(mark.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));

        Play.Then("look probe_ev3_14\nwait 0.1");
        // Looking at the probe puts the ghost on the other side, so the marker moves to -0.7 and
        // shows again.
        Assert.Equal(-0.7f, mark.transform.localPosition.x, 3);
        Assert.All(mark.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));

        ProbeManager.Instance.StartProbe("probe_ev1_1");
        Play.Then("look probe_ev1_1\nwait 3.6");
        GameObject detector = Play.Field<GameObject>(GameObject.Find("probe_ev1_1").GetComponent<Probe>(), "objProbeMark");
        // After 3.6 seconds looking at probe_ev1_1, the probe's own marker is hidden. Turning back
        // to the ghost pins it to the -0.7 edge.
        Assert.All(detector.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        Play.Then("look ghost_lab_combat2_3\nwait 0.1");
        Assert.Equal(-0.7f, detector.transform.localPosition.x, 3);
        Assert.All(detector.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
    }

    [Fact]
    public void CountdownMarkersShowEveryHalfSecond()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1"));
        Ghost ghost = EnemyManager.Instance.GetGhost("ghost_lab_combat2_3");
        Assert.Contains("sound: emarker_app", Play.Then("event PlayEmarker ghost_lab_combat2_3\nwait 0.1"));
        string[] markers = { "emarker_start", "emarker_3", "emarker_2", "emarker_1", "emarker_0" };
        for (int shown = 1; shown <= markers.Length; shown++)
        {
            // The expected list marks the first shown entries true. For example, shown = 2 gives
            // true, true, false, false, false, and each 0.5 second wait reveals one more marker.
            Assert.Equal(markers.Select((m, i) => i < shown), markers.Select(m => Play.Field<GameObject>(ghost, m).activeSelf));
            Play.Then("wait 0.5");
        }
    }

    [Fact]
    public void GhostsFakeSpitFliesAndIsRemovedAfterFiveSeconds()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1") + "event PlayFakeSpit ghost_lab_combat2_3\nwait 0.1");
        GameObject bullet = GameObject.Find("ghost_bullet(Clone)");
        Vector3 start = bullet.transform.position;
        Play.Then("wait 1");
        // A precision of 0 rounds both values to whole numbers, so the bullet must cover about 100
        // units in one second.
        Assert.Equal(100f, Vector3.Distance(start, bullet.transform.position), 0);
        Play.Then("wait 4");
        // The bullet is gone 5 seconds after the spit (1 + 4), so the implicit bool is false.
        Assert.False(bullet);
    }

    [Fact]
    public void SoundEventsPlayTheirSoundsAndBleaksShakeTheCamera()
    {
        string output = Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat1_EntryEnemy", "Lab_Combat2_EntryEnemy1", "Corr_Combat1_EntryEnemy1", "Corr_Combat5_GetBleak")
            + "event play_claw_grw claw_lab_combat1_1\nevent play_gst_atk1 ghost_lab_combat2_3\nevent play_dog_app hellhound_corr_combat1_1\nevent play_blk_mov bleak\nwait 0.1");
        // The four sounds must appear in the output in the same order as the events that played
        // them.
        Play.InOrder(output, "sound: claw_grw", "sound: gst_atk1", "sound: dog_app", "sound: blk_mov");
        Transform rig = Global.Instance.objOVRCamera.transform;
        // The bleak's move shakes the camera rig off zero, and 0.3 seconds later it has settled
        // back.
        Assert.NotEqual(Vector3.zero, rig.localPosition);
        Play.Then("wait 0.3");
        Assert.Equal(Vector3.zero, rig.localPosition);
    }

    [Fact]
    public void ActorPlaysItsStartListThenLoopsItsLoopList()
    {
        Play.Run("4_Ingame", "wait 0.1\n" + Play.Events("Lab_Combat2_EntryEnemy1") + "wait 0.2");
        Animation animation = EnemyManager.Instance.GetGhost("ghost_lab_combat2_3").animation;
        // The clips are sampled one second apart. The first sample is 0.2 seconds after the event,
        // and the check runs through the start list into the loop list.
        foreach (string clip in new[] { "run", "idle", "swing", "idle", "threat", "swing" })
        {
            Assert.True(animation.IsPlaying(clip), clip);
            Play.Then("wait 1");
        }

        ActorManager.Instance.Play("ghost_lab_combat2_3", "pattern01");
        Play.Then("wait 0.3");
        // Replaying pattern01 restarts the start list, so run, idle and swing come again at 1.3,
        // 2.3 and 3.3 seconds after the replay.
        foreach (string clip in new[] { "run", "idle", "swing" })
        {
            Play.Then("wait 1");
            Assert.True(animation.IsPlaying(clip), "again " + clip);
        }
    }

    [Fact]
    public void EventActionMovesTheActorAlongItsPathThenHandsBack()
    {
        Play.Run("4_Ingame", "wait 0.1");
        Ghost extra = EnemyManager.Instance.ghost_corr_combat3_5;
        Vector3 start = extra.transform.position;
        extra.gameObject.SetActive(true);
        ActorManager.Instance.Play("ghost_corr_combat3_5", "pattern01");
        Play.Then("wait 1.5");
        Assert.True(Vector3.Distance(start, extra.transform.position) > 1f);
        Play.Then("wait 1.5");
        // After 3 seconds the actor has reached the end of its path, at 0.9 of its starting
        // position.
        Assert.Equal(start * 0.9f, extra.transform.position);
        Play.Then("wait 1");
        Assert.True(new[] { "swing", "idle", "threat" }.Any(extra.animation.IsPlaying));
    }

    [Fact]
    public void HoundsStayHiddenUntilTheyFirstPlayAndUnknownActionsSurface()
    {
        Play.Run("4_Ingame", "wait 0.1");
        // The hound is read from Sequence2's field, because its inner hellhound object is still
        // inactive at this point.
        Hellhound hound = Play.Field<Hellhound>(GameObject.Find("Player").GetComponent<Sequence2>(), "hellhound_corr_combat1_1");
        Assert.False(hound.transform.Find("hellhound").gameObject.activeSelf);
        Play.Then(Play.Events("Corr_Combat1_EntryEnemy1") + "wait 0.1");
        Assert.True(hound.transform.Find("hellhound").gameObject.activeSelf);

        ActorManager.Instance.SetAction("hellhound_corr_combat1_1", "pattern02", "Fly");
        ActorManager.Instance.Play("hellhound_corr_combat1_1", "pattern02");
        // An action name the actor does not know surfaces in the output as a KeyNotFoundException
        // within the 3 seconds.
        Assert.Contains("exception: KeyNotFoundException", Play.Then("wait 3"));
    }
}
