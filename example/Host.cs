// The host: plays Unity's and the Rift's part for the game. It registers the scene builders, loads
// the first scene (or the one named on the command line), and carries out commands read from stdin.
using System;
using UnityEngine;

public static class Host
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "1_Logo");

        string line;
        while ((line = Console.In.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>
    /// Carries out one command: wait S, press, look NAME, event METHOD [NAME]. A command that can't
    /// be carried out prints one line saying why.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;

        float seconds;
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
            Engine.Run(seconds);
        else if (words[0] == "press" && words.Length == 1)
            Engine.Press();
        else if (words[0] == "look" && words.Length == 2)
            Look(words[1]);
        else if (words[0] == "event" && (words.Length == 2 || words.Length == 3))
        {
            GameObject target = GameObject.Find(words.Length == 3 ? words[2] : "Player");
            if (target == null)
                Engine.Print("event: no active object named " + (words.Length == 3 ? words[2] : "Player"));
            else
                target.BroadcastMessage(words[1]);
        }
        else
            Engine.Print("unknown command: " + line.Trim());
    }

    // Turns the head so that the camera faces the centre of the object's first enabled collider (on
    // it or under it), else its position.
    static void Look(string name)
    {
        GameObject target = GameObject.Find(name);
        OVRCameraController rig = (OVRCameraController)UnityEngine.Object.FindObjectOfType(typeof(OVRCameraController));
        if (target == null || rig == null)
        {
            Engine.Print("look: " + (target == null ? "no active object named " + name : "no camera rig in this scene"));
            return;
        }

        Vector3 point = target.transform.position;
        foreach (BoxCollider box in target.GetComponentsInChildren<BoxCollider>())
            if (box.enabled)
            {
                point = box.transform.TransformPoint(box.center);
                break;
            }

        Camera cam = null;
        rig.GetCamera(ref cam);
        rig.headOrientation = Quaternion.LookRotation(point - cam.transform.position);
        rig.transform.rotation = rig.headOrientation;
    }
}
