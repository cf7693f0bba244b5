// Replacement for the community AutoFade script: nothing is drawn; it waits the fade-out, loads the
// level and waits the fade-in, on one object kept across level loads.
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
    private static AutoFade m_Instance = null;
    private bool m_Fading = false;

    public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        if (m_Instance == null)
        {
            m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
            DontDestroyOnLoad(m_Instance.gameObject);
        }
        if (m_Instance.m_Fading)
            return;
        m_Instance.StartCoroutine(m_Instance.Fade(aLevelName, aFadeOutTime, aFadeInTime));
    }

    private IEnumerator Fade(string aLevelName, float aFadeOutTime, float aFadeInTime)
    {
        m_Fading = true;
        yield return new WaitForSeconds(aFadeOutTime);
        Application.LoadLevel(aLevelName);
        yield return new WaitForSeconds(aFadeInTime);
        m_Fading = false;
    }
}
