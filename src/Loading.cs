/*
 * On start, resets the orientation of a child player controller, if one exists, and of the headset
 * sensor. After m_fDelayTime seconds it loads scene "4_Ingame" asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices; 
	public class Loading : MonoBehaviour {
	
	#region DllImport
    /// <summary>
    /// This is a native call into the Oculus plugin, and Start ignores its bool result.
    /// </summary>
    [DllImport("OculusPlugin")]
    private static extern bool OVR_ResetSensorOrientation();
	#endregion

    public float m_fDelayTime = 4.0f;
	// Use this for initialization
	void Start () {
        OVRPlayerController obj = gameObject.GetComponentInChildren<OVRPlayerController>();
		if(obj != null)
		{
			obj.ResetOrientation();
		}

        OVR_ResetSensorOrientation();

        // The coroutine copies m_fDelayTime here, so later edits to the field have no effect.
        StartCoroutine(coRoutineSceneChange(m_fDelayTime));
	}

    // coRoutine 으로 씬 전환
    IEnumerator coRoutineSceneChange(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Application.LoadLevelAsync("4_Ingame");
        yield return null;
    }

}
