// Stand-in for the Oculus Rift SDK's camera rig: the head orientation comes from the host's `look`
// command instead of the headset, and GetCamera hands out the right eye's camera.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
    /// <summary>Where the head faces, in world space; set by the host.</summary>
    public Quaternion headOrientation = Quaternion.identity;

    void Update()
    {
        transform.rotation = headOrientation;
    }

    public void GetCamera(ref Camera camera)
    {
        camera = transform.Find("CameraRight").GetComponent<Camera>();
    }
}
