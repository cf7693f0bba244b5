/*
 * On start, resets the orientation of a child player controller and of the headset sensor. A
 * coroutine waits m_fDelayTime seconds, then waits until the "A" button or the left mouse button
 * is pressed. It then plays m_SoundStart and loads scene "3_Loading" asynchronously.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
	
	public class TitleScreen : MonoBehaviour {
	
    [DllImport("OculusPlugin")]
    private static extern bool OVR_ResetSensorOrientation();
	public AudioClip m_BGM;
	public AudioClip m_SoundStart;
	
    public float m_fDelayTime = 3.0f;

    public  TitleScreen(){}

    void Start()
	{
        OVRPlayerController obj = gameObject.GetComponentInChildren<OVRPlayerController>();
		if(obj != null)
		{
			obj.ResetOrientation();
		}
        OVR_ResetSensorOrientation();
        StartCoroutine(coRoSceneChange());
    }

    IEnumerator coRoSceneChange()
    {
        yield return new WaitForSeconds(m_fDelayTime);

	    // This checks input once per frame. GetButtonDown and GetMouseButtonDown are true only in
	    // the frame of the press, so presses during the initial delay are not carried over.
	    while(true)
		{
            // 마우스 클릭으로 넘어갈때 GetMouseButtonDown(0)
			if(Input.GetButtonDown("A") || Input.GetMouseButtonDown(0))
			{
                break;
			}

		    yield return null;
		}   

            audio.PlayOneShot(m_SoundStart);
        
        Application.LoadLevelAsync("3_Loading");
        yield return null;
    }

}
