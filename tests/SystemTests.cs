/*
 * Exercises the sound, particle, scripted-object, prop, camera, door and player-model systems by
 * calling their managers inside a running scene. It then checks component state or the printed
 * "sound:", "play:" and "stop:" lines. Music looks up the AudioSource on the player root by clip
 * name, so each volume check reads the value after the engine has advanced.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Sound, particles, OSO events, props, camera, doors and the player model.
public class SystemTests
{
    /// <summary>
    /// First throws if no source on the player root carries a clip of that name.
    /// </summary>
    static AudioSource Music(string name)
    {
        return Global.Instance.objPlayerRoot.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == name);
    }

    [Fact]
    public void SoundBankPlaysOneShotsVoicesAndFadesMusicByTime()
    {
        Play.Run("4_Ingame", "wait 0.1");
        SoundBank.Instance.PlaySoundOneShot("140916", "probe_aimed");
        SoundBank.Instance.PlaySoundOneShot("general", "popup_skip");
        SoundBank.Instance.PlayVoice("voice", "voice_dialogue_12");
        SoundBank.Instance.StopVoice();
        // One-shots print "sound:" lines, voices print "play:" and "stop:", and InOrder reads the
        // whole log since Run.
        Play.InOrder(Engine.Out.ToString(), "sound: probe_aimed", "sound: popup_skip", "play: voice_dialogue_12", "stop: voice_dialogue_12");

        // Lab_BattleHUD starts Battle2; its volume is near 0.25 after 0.5 s and exactly 0.5 after
        // 1.1 s.
        Assert.Contains("play: Battle2", Play.Then(Play.Events("Lab_BattleHUD")));
        Play.Then("wait 0.5");
        Assert.InRange(Music("Battle2").volume, 0.22f, 0.28f);
        Play.Then("wait 0.6");
        Assert.Equal(0.5f, Music("Battle2").volume);

        // The volume is near 0.25 half a second after this call, and within 1.1 s the track is
        // stopped at zero volume.
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);
        Play.Then("wait 0.5");
        Assert.InRange(Music("Battle2").volume, 0.22f, 0.28f);
        Assert.Contains("stop: Battle2", Play.Then("wait 0.6"));
        Assert.Equal(0f, Music("Battle2").volume);

        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 1f);
        Play.Then("wait 1");
        SoundBank.Instance.BGMFadeOutByTime("Battle2", 2f);
        Play.Then("wait 0.5");
        // A fade-in started during a fade-out, with false as its last argument, must take over:
        // the earlier fade-out no longer stops the track, which keeps playing at 0.5.
        SoundBank.Instance.BGMFadeInByTime("Battle2", 0.5f, 1f, false);
        Assert.DoesNotContain("stop: Battle2", Play.Then("wait 1"));
        Assert.True(Music("Battle2").isPlaying);
        Assert.Equal(0.5f, Music("Battle2").volume);
    }

    [Fact]
    public void SoundManagerDelaysOneShotsAndKeepsPlayingMusicUnlessForced()
    {
        Play.Run("1_Logo");
        AudioClip first = Resources.Load<AudioClip>("Sound/BGM/Probe1"), second = Resources.Load<AudioClip>("Sound/BGM/Battle2");
        // The second argument delays the one-shot: nothing is printed by 0.9 s, and the sound is
        // printed by 1.1 s.
        SoundManager.Instance.PlayOneShot(first, 1f);
        Assert.DoesNotContain("sound:", Play.Then("wait 0.9"));
        Assert.Contains("sound: Probe1", Play.Then("wait 0.2"));

        SoundManager.Instance.PlayBGM(first);
        // A second PlayBGM while a clip plays keeps the first clip; only the call with true swaps
        // it.
        SoundManager.Instance.PlayBGM(second);
        Assert.Same(first, SoundManager.Instance.audio.clip);
        SoundManager.Instance.PlayBGM(second, true);
        Assert.Same(second, SoundManager.Instance.audio.clip);
        SoundManager.Instance.StopBGM();
        Assert.False(SoundManager.Instance.audio.isPlaying);
    }

    [Fact]
    public void ParticlePoolsPlayRoundRobinAndToggleWithTheHud()
    {
        Play.Run("4_Ingame", "wait 0.6");
        for (int i = 1; i <= 6; i++)
            ParticleManager.Instance.PlayHitExp(new Vector3(i, 0, 0));
        // After six explosions, the object found by name sits at the sixth position.
        Assert.Equal(new Vector3(6, 0, 0), GameObject.Find("hit_explosion_001(Clone)").transform.position);

        ParticleManager.Instance.PlayGhostHit(new Vector3(1, 0, 0));
        ParticleManager.Instance.PlayGhostHit(new Vector3(2, 0, 0));
        // A ghost hit right after another leaves the effect at the first position.
        Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("hit_effect_001(Clone)").transform.position);

        ParticleManager.Instance.CleanParticles();
        // CleanParticles removes the pooled objects from the scene, and StartParticles creates
        // them again.
        Assert.Null(GameObject.Find("hit_explosion_001(Clone)"));
        ParticleManager.Instance.StartParticles();
        Assert.NotNull(GameObject.Find("hit_explosion_001(Clone)"));

        ParticleManager.Instance.PlayParticle("Particle_Lab_Spark");
        Assert.All(GameObject.Find("Particle_Lab_Spark").GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
    }

    [Fact]
    public void OsoEventsBreakDissolveAndMorphWithTheirSounds()
    {
        Play.Run("4_Ingame", "wait 0.1");
        GameObject glass = GameObject.Find("OSO_Glass01");
        string output = Play.Then(Play.Events("Lab_Combat1_OSOBreak1", "Lab_Combat1_OSOBreak3", "Lab_Combat2_EntryEnemy2") + "wait 0.1");
        // The wall break, dissolve and glass sounds must print in this order.
        Play.InOrder(output, "play: oso_wall_break", "play: oso_dissolve", "play: oso_glass");
        Assert.Null(GameObject.Find("OSO_WallBoard_Right"));
        Assert.Null(GameObject.Find("WallBreak1"));
        Assert.True(glass && !glass.activeSelf);

        Renderer piece = GameObject.Find("OSO_WallBoard_Right_Eff(Clone)/Anim").GetComponentInChildren<Renderer>();
        Transform sinking = GameObject.Find("OSO_Glass01_Eff(Clone)/Anim").transform;
        float top = sinking.position.y;
        Play.Then("wait 2.8");
        // Counted from the events, the glass effect holds still until about 2.9 s and has sunk by
        // 3.9 s. The wall-break effect child is gone by 10.4 s, the wall piece is opaque at 13.9 s
        // and fading by 14.9 s, and the glass is inactive by 15.9 s.
        Assert.Equal(top, sinking.position.y);
        Play.Then("wait 1");
        Assert.True(sinking.position.y < top);

        Play.Then("wait 6.5");
        Assert.Null(GameObject.Find("WallBreak1_Eff(Clone)/Effect"));
        Play.Then("wait 3.5");
        Assert.Equal(1f, piece.material.color.a);
        Play.Then("wait 1");
        Assert.True(piece && piece.material.color.a < 1f);
        Play.Then("wait 1");
        Assert.False(sinking.gameObject.activeSelf);
    }

    [Fact]
    public void PropsFloatRotateAndChangeTheirRenderQueue()
    {
        Play.Run("4_Ingame", "wait 0.1");
        GameObject floating = Scenes.Make("FloatingLamp", null, new Vector3(0f, 5f, 0f), typeof(FloatingObject));
        GameObject rotating = Scenes.Make("Fan", null, Vector3.zero, typeof(RotateObject));
        GameObject glass = Scenes.Make("Glass", null, Vector3.zero, typeof(MeshRenderer), typeof(RenderQueueChanger));
        RenderQueueChanger changer = glass.GetComponent<RenderQueueChanger>();
        // The renderer and the queue are set by hand before the engine runs again.
        changer._meshRender = glass.GetComponent<MeshRenderer>();
        changer._renderQueue = 3100;

        Play.Then("wait 1");
        // The height is 5 plus 0.3 times the sine of four times the game time, read at the same
        // moment; the fan has turned to 150 degrees, compared to the whole degree.
        Assert.Equal(5f + 0.3f * Mathf.Sin(4f * Time.time), floating.transform.position.y, 3);
        Assert.Equal(150f, rotating.transform.localEulerAngles.y, 0);
        Assert.Equal(3100, changer._meshRender.materials[0].renderQueue);
    }

    [Fact]
    public void CameraStopsPlaysAndShowsItsDebugText()
    {
        Play.Run("4_Ingame", "wait 0.1");
        Sequence1 sequence = GameObject.Find("Player").GetComponent<Sequence1>();
        Animator path = sequence.GetComponent<Animator>();
        Assert.Equal(2, Play.Field<List<Sequence.CurveKeySet>>(sequence, "keys_lab_x").Count);

        // StopCamera(0) holds the path animator at speed 0 until PlayCamera is called; with 1 it
        // resumes by itself between 0.9 and 1.1 s.
        sequence.StopCamera(0);
        Play.Then("wait 1");
        Assert.Equal(0f, path.speed);
        sequence.PlayCamera();
        Assert.Equal(1f, path.speed);
        sequence.StopCamera(1f);
        Play.Then("wait 0.9");
        Assert.Equal(0f, path.speed);
        Play.Then("wait 0.2");
        Assert.Equal(1f, path.speed);

        Transform rig = Global.Instance.objOVRCamera.transform;
        Play.Then(Play.Events("Lab_Earthquake_0") + "wait 0.1");
        // The earthquake moves the camera rig, which is back at zero within 0.4 s.
        Assert.NotEqual(Vector3.zero, rig.localPosition);
        Play.Then("wait 0.3");
        Assert.Equal(Vector3.zero, rig.localPosition);

        Global.Instance.compPlayer.isDebugText = true;
        string output = Play.Then(Play.Events("Lab_Earthquake_1") + "wait 0.6");
        Assert.Contains("Lab_Earthquake_1", GameObject.Find("DebugText").GetComponent<TextMesh>().text);
        // With isDebugText on, the debug TextMesh shows the latest event name and the log gets an
        // FPS line reading 60.00.
        Assert.Contains("FPS: 60.00", output);
    }

    [Fact]
    public void DoorsAndThePlayerModelPlayWithTheirSounds()
    {
        Play.Run("4_Ingame", "wait 0.1");
        Animation door = GameObject.Find("probe_ev4_16").animation;
        ObjectManager.Instance.PlayObjectAnimation("probe_ev4_16", "door_02_open");
        Assert.True(door.IsPlaying("door_02_open"));
        ObjectManager.Instance.PlayObjectAnimation("probe_ev4_16", "door_02_close");
        // A name with no scene object still prints a door-open sound, which is the third door line
        // in the expected list.
        ObjectManager.Instance.PlayObjectAnimation("no_such_door", "door_09_open");

        Animation model = GameObject.Find("yuhei").animation;
        PlayerManager.Instance.PlayYuheiAnimation("gun_up");
        Assert.True(model.IsPlaying("gun_up"));
        PlayerManager.Instance.PlayYuheiAnimation("walk_gun_dwn");
        PlayerManager.Instance.PlayYuheiAnimation("idle");
        Assert.True(model.IsPlaying("idle"));
        // The filter keeps only object and player sounds, in order; the three player-model calls
        // give two lines.
        Assert.Equal(new[] { "sound: object_door_open", "sound: object_door_close", "sound: object_door_open", "sound: player_gun_up", "sound: player_gun_down" },
            Play.Lines(Engine.Out.ToString()).Where(l => l.StartsWith("sound: object") || l.StartsWith("sound: player")));

        PlayerManager.Instance.SetShootable(true);
        Assert.True(Global.Instance.compPlayer.IsShootable);
    }
}
