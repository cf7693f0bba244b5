// The scenes, built in code in place of Unity's scene files: only the objects, names, tags,
// children, components and fields that the scripts find or need.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("1_Logo", () => Screen("Logo", typeof(Logo)));
        Engine.RegisterScene("2_Title", () =>
        {
            GameObject title = Screen("TitleScreen", typeof(TitleScreen), typeof(AudioSource));
            title.GetComponent<TitleScreen>().m_SoundStart = Resources.Load<AudioClip>("Sound/SE_general/General/title_start");
        });
        Engine.RegisterScene("3_Loading", () => Screen("Loading", typeof(Loading)));
        Engine.RegisterScene("4_Ingame", BuildIngame);
        Engine.RegisterScene("5_Thxforplaying", () => Screen("Thxforplaying", typeof(Thxforplaying), typeof(OVRDevice)));
        Engine.RegisterScene("6_Gameover", () => Screen("Gameover", typeof(Gameover)));
    }

    /// <summary>
    /// Creates an object named name under parent (null: a scene root) at the local position, and
    /// adds the components in order.
    /// </summary>
    public static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    // A screen's script on its root, with the Rift's player controller beneath it.
    static GameObject Screen(string name, params Type[] components)
    {
        GameObject root = Make(name, null, Vector3.zero, components);
        Make("OVRPlayerController", root, Vector3.zero, typeof(OVRPlayerController));
        return root;
    }
}
