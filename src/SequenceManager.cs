/*
 * Keeps a persistent, single counter of the current sequence number. The counter starts at 1, Init
 * resets it to 1 and GoNextSequence adds one. The Instance getter finds an existing component or
 * creates a GameObject for one. Awake keeps it across scene loads, and OnApplicationQuit clears
 * the cached reference.
 */
using UnityEngine;

public class SequenceManager : MonoBehaviour
{
    private static SequenceManager m_Instance;

    private int currentSequence = 1;

    public static SequenceManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(SequenceManager)) as SequenceManager;

                if (m_Instance == null)
                {
                    m_Instance = new GameObject("SequenceManager").AddComponent(typeof(SequenceManager)) as SequenceManager;
                }
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    public int CurrentSequence
    {
        get
        {
            return currentSequence;
        }
        set
        {
            currentSequence = value;
        }
    }

    public void Init()
    {
        currentSequence = 1;
    }

    public void GoNextSequence()
    {
        currentSequence++;
    }
}
