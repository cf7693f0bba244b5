/*
 * On start, resets the orientation of a child player controller and of the headset sensor. After
 * m_fDelayTime seconds it loads scene "2_Title" asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
public class Logo : MonoBehaviour {
	#region DllImport
    [DllImport("OculusPlugin")]
    private static extern bool OVR_ResetSensorOrientation();
	#endregion

    public float m_fDelayTime = 10.0f;
    	// Use this for initialization
	void Start () {
        OVRPlayerController obj = gameObject.GetComponentInChildren<OVRPlayerController>();
		// Unity's implicit bool conversion is false for a null or destroyed component, so the
		// reset is skipped when no controller exists.
		if(obj)
		{
			obj.ResetOrientation();
		}

        OVR_ResetSensorOrientation();

        StartCoroutine(coRoutineSceneChange(m_fDelayTime));
	}

    // coRoutine 으로 씬 전환
    IEnumerator coRoutineSceneChange(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Application.LoadLevelAsync("2_Title");
        yield return null;
    }
}
