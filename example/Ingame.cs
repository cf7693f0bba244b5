// The 4_Ingame scene, built in code in place of the Unity scene file: only the objects, names, tags,
// children, components and fields that the scripts find or need.
//
// Layout, seen from the player's camera at the origin (yaw: degrees from +z toward +x; pitch: up):
// - enemies (1x1x1 shot boxes) on a ring of radius 80 at pitch 0, 14 degrees apart from yaw 20 to 300;
// - Move probes (their 7x20x7 box, centre 8 up) on a ring of radius 150 at pitch 25;
// - Object probes and doors on a ring of radius 150 at pitch -25;
// - the hounds where Sequence2.Start puts them (yaw -16..-12, pitch -2, about 1600 away), so that
//   yaw -30..0 stays free near the horizon;
// - a closed box of walls at +-3000 around everything.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void BuildIngame()
    {
        Make("ProjectMain", null, Vector3.zero, typeof(ProjectMain));

        foreach (string name in new[] { "emarker", "UI_emarker_2", "UI_emarker_3", "UI_emarker_4", "UI_emarker_5" })
            Make(name, null, Vector3.zero);

        // Enemies on the ring, in the order the sequences meet them. They are built before the player,
        // so that their Start (where Actor gathers its tweens) comes before the sequences' Start hides them.
        int slot = 0;
        for (int i = 1; i <= 3; i++)
            IngameClaw("claw_lab_combat1_" + i, EnemySlot(slot++), (Claw.ClawType)(i - 1));
        foreach (string wave in new[] { "lab_combat2", "corr_combat2" })
            for (int i = 1; i <= 3; i++)
                IngameGhost("ghost_" + wave + "_" + i, EnemySlot(slot++));
        for (int i = 1; i <= 10; i++)
        {
            Vector3 position = EnemySlot(slot++);
            GameObject model = IngameGhost("ghost_corr_combat3_" + i, position);
            if (i >= 5)
                IngameWalk(model, "corr_combat3_" + i + "_path1", position);
        }
        for (int i = 1; i <= 2; i++)
            IngameGhost("ghost_corr_combat4_" + i, EnemySlot(slot++));

        // The hounds stand where Sequence2.Start moves them anyway.
        Vector3[] hounds =
        {
            new Vector3(-342.933f, -55.769f, 1584.105f), new Vector3(-323.403f, -55.769f, 1577.713f),
            new Vector3(-341.728f, -55.769f, 1584.125f), new Vector3(-323.933f, -55.769f, 1577.713f),
            new Vector3(-486.843f, -55.769f, 1703.96f), new Vector3(-486.843f, -55.769f, 1703.96f),
            new Vector3(-486.194f, -55.769f, 1698.359f),
        };
        for (int i = 0; i < hounds.Length; i++)
            IngameHound(i < 4 ? "hellhound_corr_combat1_" + (i + 1) : "hellhound_corr_combat4_" + (i - 3), hounds[i]);

        GameObject bleak = Make("bleak", null, Ring(320f, 0f, 100f));
        Make("model", bleak, Vector3.zero, typeof(Bleak), typeof(Animation));

        BuildIngameProbes();

        // Sequence1's OSO objects stand by the claws and the lab ghosts they let in; its scene particle
        // above the lab.
        string[] oso = { "OSO_WallBoard_Right", "WallBreak1", "OSO_WallBoard_Left", "WallBreak2", "OSO_Glass02", "OSO_Glass01" };
        for (int i = 0; i < oso.Length; i++)
            Make(oso[i], null, Ring(20f + 14f * i, 0f, 90f));
        GameObject spark = Make("Particle_Lab_Spark", null, Ring(40f, 10f, 60f));
        Make("spark_1", spark, Vector3.zero, typeof(ParticleSystem));
        Make("spark_2", spark, Vector3.zero, typeof(ParticleSystem));

        // The level: six walls 10 thick closing a box of +-3000, so that the aim always hits something.
        GameObject level = Make("Level", null, Vector3.zero);
        Vector3[] normals =
        {
            new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0),
            new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1),
        };
        for (int i = 0; i < normals.Length; i++)
        {
            Vector3 n = normals[i];
            GameObject wall = Make("Wall" + i, level, n * 3005f);
            wall.AddComponent<BoxCollider>().size = new Vector3(n.x != 0 ? 10f : 6020f, n.y != 0 ? 10f : 6020f, n.z != 0 ? 10f : 6020f);
        }

        BuildIngamePlayer();
    }

    // The player: sequences, camera path animator, voice source and Player on the root, the Rift
    // camera rig with the HUD groups, and the player model.
    static void BuildIngamePlayer()
    {
        GameObject player = Make("Player", null, Vector3.zero,
            typeof(Sequence1), typeof(Sequence2), typeof(Animator), typeof(AudioSource), typeof(Player));
        player.tag = "Player";

        GameObject rig = Make("OVRCameraRig", player, Vector3.zero, typeof(OVRCameraController), typeof(CameraVibration));
        rig.tag = "OVRCamera";
        Make("CameraLeft", rig, Vector3.zero, typeof(Camera));
        Make("CameraRight", rig, Vector3.zero, typeof(Camera));

        GameObject hud = Make("HUD", rig, Vector3.zero);
        hud.tag = "HUD";
        Make("ObjectiveGroup", hud, Vector3.zero);
        GameObject popups = Make("PopupGroup", hud, Vector3.zero);
        Make("DialogueRoot", popups, Vector3.zero);
        Make("SkipRoot", popups, Vector3.zero);
        Make("HudGroup", hud, Vector3.zero);

        // The markers place themselves in the camera's local frame, so these groups sit at its origin.
        foreach (string name in new[] { "CrosshairGroup", "EnemyMark", "EmarkerGroup" })
            Make(name, rig, Vector3.zero);
        Make("DebugText", rig, new Vector3(0f, 0.3f, 2f), typeof(TextMesh));

        Make("yuhei", player, new Vector3(0f, -1.5f, 0f), typeof(PlayerModelController), typeof(Animation));

        GameObject bullet = Make("NormalBullet", null, Vector3.zero, typeof(NormalBullet));
        player.GetComponent<Player>().normalBullet = bullet.GetComponent<NormalBullet>();
    }

    // A point `radius` away from the origin at `yaw` degrees from +z toward +x and `pitch` degrees up.
    static Vector3 Ring(float yaw, float pitch, float radius)
    {
        float y = yaw * Mathf.Deg2Rad, p = pitch * Mathf.Deg2Rad;
        return new Vector3(Mathf.Sin(y) * Mathf.Cos(p), Mathf.Sin(p), Mathf.Cos(y) * Mathf.Cos(p)) * radius;
    }

    static Vector3 EnemySlot(int slot)
    {
        return Ring(20f + 14f * slot, 0f, 80f);
    }

    // Creates the children along `path` ("a/b/c"), each under the one before, and returns the last.
    static GameObject Chain(GameObject parent, string path)
    {
        foreach (string name in path.Split('/'))
            parent = Make(name, parent, Vector3.zero);
        return parent;
    }

    // An enemy: a root wrapper named `name` (the scripts destroy or hide it) holding the model with the
    // enemy class, Actor and Animation.
    public static GameObject IngameEnemy(string name, Vector3 position, System.Type kind)
    {
        GameObject wrapper = Make(name, null, position);
        return Make("model", wrapper, Vector3.zero, kind, typeof(Actor), typeof(Animation));
    }

    // The part that is shot: a unit box, with a Rigidbody where a death pushes it.
    public static void ShotPart(GameObject part, bool rigidbody)
    {
        part.AddComponent<BoxCollider>().size = Vector3.one;
        if (rigidbody)
            part.AddComponent<Rigidbody>();
    }

    // Claw: the HP bone at the end of a chain of 77 first children under `root`; the shot body beside it.
    static void IngameClaw(string name, Vector3 position, Claw.ClawType type)
    {
        GameObject model = IngameEnemy(name, position, typeof(Claw));
        model.GetComponent<Claw>().clawType = type;
        GameObject bone = Make("root", model, Vector3.zero);
        for (int i = 1; i <= 77; i++)
            bone = Make("b" + i, bone, Vector3.zero);
        Make("loc_hp", bone, Vector3.zero);
        ShotPart(Make("body", model, Vector3.zero), false);
    }

    // Ghost: the aim rig down to the spit locator; the spine is shot.
    static GameObject IngameGhost(string name, Vector3 position)
    {
        GameObject model = IngameEnemy(name, position, typeof(Ghost));
        Chain(model, "root/top/Bip001/root_aim/aim/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Head/loc_spit");
        ShotPart(model.transform.Find("root/top/Bip001/root_aim/aim/Bip001 Spine").gameObject, true);
        return model;
    }

    // Hellhound: the rig down to the head's HP locator, the spine shot, and the `hellhound` mesh that
    // Actor hides and shows.
    static void IngameHound(string name, Vector3 position)
    {
        GameObject model = IngameEnemy(name, position, typeof(Hellhound));
        Chain(model, "root/top/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Spine3/Bip001 Neck/Bip001 Head/loc_hp");
        ShotPart(model.transform.Find("root/top/Bip001/Bip001 Pelvis/Bip001 Spine").gameObject, true);
        Make("hellhound", model, Vector3.zero, typeof(MeshRenderer));
    }

    // An extra ghost's walk: the path on its wrapper, 8 units toward the player, and the tween on the
    // model that its Actor plays for the action "Walk_<tween>" and that ends with SetEventState.
    static void IngameWalk(GameObject model, string tween, Vector3 position)
    {
        iTweenPath path = model.transform.parent.gameObject.AddComponent<iTweenPath>();
        path.pathName = tween;
        path.nodes = new List<Vector3> { position, position * 0.95f, position * 0.9f };
        iTweenEvent walk = model.AddComponent<iTweenEvent>();
        walk.tweenName = tween;
        walk.Values = new Dictionary<string, object>
        {
            { "path", tween }, { "time", 2f }, { "delay", 0f }, { "oncomplete", "SetEventState" },
        };
    }

    static void BuildIngameProbes()
    {
        // Move probes (they call DestroyProbe): the base Start adds their box; each has a path child.
        System.Type[] moves =
        {
            typeof(probe_ev1_1), typeof(probe_ev1_3), typeof(probe_bt1_4), typeof(probe_bt2_5), typeof(probe_ev2_8),
            typeof(probe_bt3_10), typeof(probe_bt4_11), typeof(probe_ev3_13), typeof(probe_bt5_14),
            typeof(probe_ev4_15), typeof(probe_ev4_17), typeof(probe_ev4_19), typeof(probe_bt7_20),
        };
        for (int i = 0; i < moves.Length; i++)
        {
            Vector3 position = Ring(360f / moves.Length * i, 25f, 150f);
            GameObject probe = IngameProbe(moves[i].Name, position, Probe.ProbeType.Move, moves[i]);
            GameObject pathObject = Make(probe.name + "_path", probe, Vector3.zero, typeof(PathView), typeof(iTweenPath));
            iTweenPath path = pathObject.GetComponent<iTweenPath>();
            path.pathName = pathObject.name;
            path.nodes = new List<Vector3> { position, position + new Vector3(15f, 0f, 0f), position + new Vector3(15f, 0f, 15f) };
        }

        // Object probes, on the lower ring: the meshes they outline, a 2x2x2 box for those that add none
        // themselves, and an Animation on the doors that ObjectManager plays.
        // probe_ev2_6 holds both door probes: StartProbe index 0 is probe_ev2_6, index 1 probe_ev2_6_1.
        IngameObjectProbe("probe_ev1_2", 0, "", true, false, typeof(MeshRenderer), typeof(probe_ev1_2));
        IngameObjectProbe("probe_ev2_6", 1, "Object038,Object039", false, true, typeof(probe_ev2_6), typeof(probe_ev2_6_1));
        IngameObjectProbe("probe_ev2_7", 2, "NPC_researcher01_Body,NPC_researcher01_Head,IDcard", true, false, typeof(probe_ev2_7));
        IngameObjectProbe("probe_ev3_12", 3, "Object031,Object032", false, true, typeof(probe_ev3_12));
        IngameObjectProbe("probe_ev3_14", 4, "Object038,Object039", true, false, typeof(probe_ev3_14));
        IngameObjectProbe("probe_ev4_16", 5, "Object027,Object028", false, true, typeof(probe_ev4_16));
        IngameObjectProbe("probe_ev4_18", 6, "Object037", false, false, typeof(probe_ev4_18));
    }

    // A probe object with the components in order, and probeType set on each probe on it.
    static GameObject IngameProbe(string name, Vector3 position, Probe.ProbeType type, params System.Type[] components)
    {
        GameObject probe = Make(name, null, position, components);
        foreach (Probe p in probe.GetComponents<Probe>())
            p.probeType = type;
        return probe;
    }

    static void IngameObjectProbe(string name, int slot, string meshes, bool box, bool door, params System.Type[] components)
    {
        GameObject probe = IngameProbe(name, Ring(25f + 360f / 7 * slot, -25f, 150f), Probe.ProbeType.Object, components);
        foreach (string mesh in meshes.Split(','))
            if (mesh != "")
                Make(mesh, probe, Vector3.zero, typeof(MeshRenderer));
        if (box)
            probe.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        if (door)
            probe.AddComponent<Animation>();
    }
}
