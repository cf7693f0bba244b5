/*
 * On start, resets the orientation of a child player controller, if one exists, and of the headset
 * sensor. It then loads scene "1_Logo" asynchronously after m_fDelayTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
public class Gameover : MonoBehaviour {
    public float m_fDelayTime = 5.0f;
	// Use this for initialization
	void Start () {

        OVRPlayerController obj = gameObject.GetComponentInChildren<OVRPlayerController>();
		if(obj != null)
		{
			obj.ResetOrientation();
		}
        OVR_ResetSensorOrientation();
        // The delay is passed by value when the coroutine starts, so changing m_fDelayTime
        // afterwards does not move the pending scene switch.
        StartCoroutine(coRoutineSceneChange(m_fDelayTime));
	}

    // coRoutine 으로 씬 전환
    IEnumerator coRoutineSceneChange(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Application.LoadLevelAsync("1_Logo");
        yield return null;
    }

    #region DllImport
    [DllImport("OculusPlugin")]
    private static extern bool OVR_ResetSensorOrientation();
    #endregion DllImport
}
