// Replacement for iTween's visual editor event component: Play waits Values["delay"] seconds, moves
// this object along the iTweenPath named by Values["path"] over Values["time"] seconds, then sends
// Values["oncomplete"] to Values["oncompletetarget"] (this object if none).
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class iTweenEvent : MonoBehaviour
{
    public string tweenName = "";
    public Dictionary<string, object> Values = new Dictionary<string, object>();

    float Get(string key)
    {
        return Values.ContainsKey(key) ? (float)Values[key] : 0f;
    }

    public void Play()
    {
        StartCoroutine(MoveAlongPath());
    }

    IEnumerator MoveAlongPath()
    {
        yield return new WaitForSeconds(Get("delay"));

        Vector3[] nodes = iTweenPath.paths[(string)Values["path"]].nodes.ToArray();
        float time = Get("time");
        for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
        {
            transform.position = iTween.PointOnPath(nodes, elapsed / time);
            yield return null;
        }
        transform.position = nodes[nodes.Length - 1];

        if (Values.ContainsKey("oncomplete"))
        {
            GameObject target = Values.ContainsKey("oncompletetarget") ? (GameObject)Values["oncompletetarget"] : gameObject;
            target.SendMessage((string)Values["oncomplete"]);
        }
    }
}
