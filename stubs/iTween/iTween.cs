// Replacement for the iTween library: only the path helpers the scripts call. A path runs straight
// from node to node.
using UnityEngine;

public class iTween
{
    public static float PathLength(Vector3[] path)
    {
        float length = 0;
        for (int i = 1; i < path.Length; i++)
            length += Vector3.Distance(path[i - 1], path[i]);
        return length;
    }

    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        float left = PathLength(path) * Mathf.Clamp01(percent);
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (left <= segment && segment > 0)
                return Vector3.Lerp(path[i - 1], path[i], left / segment);
            left -= segment;
        }
        return path[path.Length - 1];
    }
}
