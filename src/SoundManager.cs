/*
 * Plays sounds and looping background music through one AudioSource. The AudioSource is found
 * through a lazily found or created singleton that survives scene loads. One-shot clips can be
 * delayed through a coroutine, and music replaces the current clip only when nothing is playing or
 * when it is forced.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;

    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (m_Instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "SoundManager";
                    m_Instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;
                    // Only an instance this getter creates gets an AudioSource added. A
                    // SoundManager already in the scene needs its own, or the audio calls below
                    // will fail.
                    obj.AddComponent<AudioSource>();
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Init()
    {

    }

    public void PlayOneShot(AudioClip aClip, float fDelayTime = 0f)
    {
        StartCoroutine(PlaySoundTime(aClip, fDelayTime));
    }

    IEnumerator PlaySoundTime(AudioClip aClip, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        audio.PlayOneShot(aClip);

        yield return null;
    }

    /// <summary>
    /// Unless bForce is true, this does nothing while any clip is playing on the source, one-shots
    /// included. Otherwise it loops the new clip from its start.
    /// </summary>
    public void PlayBGM(AudioClip aClip, bool bForce = false)
    {
        if (!bForce)
        {
            if (audio.isPlaying)
            {
                return;
            }            
        }
        audio.loop = true;
        audio.clip = aClip;
        audio.Play();
    }

    public void StopBGM()
    {
        audio.Stop();
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    private void Start()
    {
        audio.volume = 1.0f;
    }
}
