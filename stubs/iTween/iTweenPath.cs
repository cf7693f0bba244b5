// Replacement for iTween's visual path editor component: a named list of world-space nodes.
using UnityEngine;
using System.Collections.Generic;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void Awake()
    {
        paths[pathName] = this;
    }
}
