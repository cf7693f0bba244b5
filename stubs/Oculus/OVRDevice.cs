// Stand-in for the Oculus Rift SDK's device component: there is no headset to talk to, so it only
// marks the object that the thanks screen looks up.
using UnityEngine;

public class OVRDevice : MonoBehaviour
{
}
