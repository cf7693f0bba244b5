// Stand-in for the Oculus Rift SDK's player controller: ResetOrientation turns the player back to
// where it started.
using UnityEngine;

public class OVRPlayerController : MonoBehaviour
{
    Quaternion startRotation;

    void Awake()
    {
        startRotation = transform.rotation;
    }

    public void ResetOrientation()
    {
        transform.rotation = startRotation;
    }
}
