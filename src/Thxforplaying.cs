/*
 * On start, resets the orientation of a child player controller, if present, and of the headset
 * sensor. Update then counts elapsed time and loads scene "1_Logo" once 9.2 seconds have passed.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Thxforplaying : MonoBehaviour {
    bool onceChange = false;
    float delay = 0.0f;

    [DllImport("OculusPlugin")]
    private static extern bool OVR_ResetSensorOrientation();
	
	void Start () {

        OVRPlayerController obj = gameObject.GetComponentInChildren<OVRPlayerController>();
		if(obj != null)
        {
			obj.ResetOrientation();
		}
        OVR_ResetSensorOrientation();

            onceChange = false;
            delay = 0.0f;
            OVRDevice hmd = gameObject.GetComponentInChildren<OVRDevice>();
	    }

	void Update () 
	{
        // onceChange stops the load from being requested again on frames after the threshold.
        if (onceChange == false)
        {
            delay += Time.deltaTime;

            if (delay >= 9.2f)
            {
                onceChange = true;
                Application.LoadLevelAsync("1_Logo");
            }
        }
    }
	

}
