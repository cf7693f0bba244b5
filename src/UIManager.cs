/*
 * Runs the HUD popups through a singleton that is found in the scene or created on first use. It
 * instantiates popup prefabs from Resources under the HUD's groups and keeps per-id content tables
 * for dialogues, messages, visual messages, missions and tutorials. InitPopup has to run before
 * any Add or Open call, because it creates the tables and popup objects those calls index. An Open
 * call writes the entry's text or sprite into its prefab, resets the entry's timer and starts a
 * per-frame coroutine. The coroutine shows the popup, plays its sounds, counts elapsed time up to
 * the entry's interval, lets timed popups be skipped by input, and finally sets the animator's
 * "Out" flag. Missions have no coroutine and stay up until CloseMission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class UIManager : MonoBehaviour
{
    // Singleton pattern
    private static UIManager m_Instance;
    /// <summary>
    /// The cached reference is reused until OnApplicationQuit clears it; after that the next access
    /// searches or creates again.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Search for existing instance.
                m_Instance = (UIManager)FindObjectOfType(typeof(UIManager));

                // Create new instance if one doesn't already exist.
                if (m_Instance == null)
                {
                    // Need to create a new GameObject to attach the singleton to.
                    var singletonObject = new GameObject();
                    m_Instance = singletonObject.AddComponent<UIManager>();
                    singletonObject.name = "UIManager";
                }
            }

            // Return the instance.
            return m_Instance;
        }
    }

    /// <summary>
    /// Keeps this manager's GameObject, and with it the singleton reference and its tables, alive
    /// across scene loads.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    /// <summary>
    /// Loads the prefab at the given Resources path, instantiates it, parents it under _parent and
    /// leaves it inactive until the matching Open method activates it. Local position and rotation
    /// are zeroed after parenting because assigning transform.parent keeps the world pose. Without
    /// that, an object instantiated at the world origin would end up offset from its parent.
    /// </summary>
    public GameObject AddUIObject(GameObject _parent, string _prefabName)
    {
        GameObject obj = Instantiate(Resources.Load(_prefabName), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        obj.transform.parent = _parent.transform;
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        obj.SetActive(false);

        return obj;
    }

    // Sound Resource
    private AudioClip acDialogue;
    private AudioClip acObjective;
    private AudioClip acMessage1;
    private AudioClip acMessage2;
    private AudioClip acVisualMessage;

    // HUD System ////////////////////////////////////////////////////////////////////////////////

    // Popup
    private GameObject objObjectiveGroup;
    private GameObject objPopupGroup;
    private GameObject objDialogueRoot;
    private GameObject objSkipRoot;

    private Sprite[] missionSprites;

    public GameObject obj_Mission_Form = null;
    public GameObject obj_Mission_Text = null;
    public Animator animator_Mission_Form = null;
    public Animator animator_Mission_Text = null;
    /// <summary>
    /// Mission sprites keyed by mission id: AddMission fills it and OpenMission reads it.
    /// </summary>
    private Dictionary<int, MissionSet> missionDic = null;

    public class MissionSet
    {
        public Sprite sprite;

        public MissionSet(Sprite _sprite)
        {
            sprite = _sprite;
        }
    }

    public GameObject obj_Dialogue = null;
    public Animator animator_Dialogue = null;
    private Dictionary<int, DialogueSet> dialogueDic = null;

    /// <summary>
    /// Per-dialogue content and playback state. The coroutine advances timer on this object in
    /// place, and Reset clears only the playback fields, keeping name, text and the three
    /// durations.
    /// </summary>
    public class DialogueSet
    {
        public int id = -1;
        public bool isActive = false;
        public bool isDead = false;
        public bool isOnceVoicePlay = false;
        public string name = null;
        public string text = null;
        public float timer = 0f;
        /// <summary>
        /// All in seconds: interval is the total display time, skiptime the elapsed time after
        /// which skipping is offered (0 turns skipping off), and voicetime the elapsed time at
        /// which the voice line starts.
        /// </summary>
        public float interval = 0f;
        public float skiptime = 0f;
        public float voicetime = 0f;

        public DialogueSet(int _id, string _name, string _text, float _interval, float _skiptime, float _voicetime)
        {
            id = _id;
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            // The speaker name gets " :" appended, so OpenDialogue's name + " " + text turns name
            // "Pilot" and text "Go" into "Pilot : Go".
            name = _name + " :" ;
            text = _text;
            timer = 0f;
            interval = _interval;
            skiptime = _skiptime;
            voicetime = _voicetime;
        }

        public void Reset()
        {
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            timer = 0f;
        }
    }

    public GameObject obj_Message = null;
    public Animator animator_Message = null;
    private Dictionary<int, MessageSet> messageDic = null;

    /// <summary>
    /// Works like DialogueSet but has no speaker, no skip and no voice delay: its voice starts on
    /// the first frame.
    /// </summary>
    public class MessageSet
    {
        public int id = -1;
        public bool isActive = false;
        public bool isDead = false;
        public bool isOnceVoicePlay = false;
        public string text = null;
        public float timer = 0f;
        public float interval = 0f;

        public MessageSet(int _id, string _text, float _interval)
        {
            id = _id;
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            text = _text;
            timer = 0f;
            interval = _interval;
        }

        public void Reset()
        {
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            timer = 0f;
        }
    }

    public GameObject obj_VisualMessage = null;
    public Animator animator_VisualMessage = null;
    private Dictionary<int, VisualMessageSet> visualMessageDic = null;

    /// <summary>
    /// objVisual is an extra scene object that is shown alongside the message text for the
    /// message's duration.
    /// </summary>
    public class VisualMessageSet
    {
        public int id = -1;
        public GameObject objVisual = null;
        public bool isActive = false;
        public bool isDead = false;
        public bool isOnceVoicePlay = false;
        public string text = null;
        public float timer = 0f;
        public float interval = 0f;

        public VisualMessageSet(int _id, GameObject _objVisual, string _text, float _interval)
        {
            id = _id;
            objVisual = _objVisual;
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            text = _text;
            timer = 0f;
            interval = _interval;
        }

        public void Reset()
        {
            isActive = false;
            isDead = false;
            isOnceVoicePlay = false;
            timer = 0f;
        }
    }

    public GameObject obj_Tuto = null;
    public Animator animator_Tuto = null;
    private Dictionary<int, TutoSet> tutoDic = null;

    /// <summary>
    /// Has no id, so its coroutine plays no voice line; as in dialogues, a skiptime of 0 turns
    /// skipping off.
    /// </summary>
    public class TutoSet
    {
        public bool isActive = false;
        public bool isDead = false;
        public string text = null;
        public float timer = 0f;
        public float interval = 0f;
        public float skiptime = 0f;

        public TutoSet(string _text, float _interval, float _skiptime)
        {
            isActive = false;
            isDead = false;
            text = _text;
            timer = 0f;
            interval = _interval;
            skiptime = _skiptime;
        }

        public void Reset()
        {
            isActive = false;
            isDead = false;
            timer = 0f;
        }
    }

    public GameObject obj_ProbeMove = null;
    public Animator animator_ProbeMove = null;

    // skip
    public GameObject obj_Skip = null;
    public GameObject obj_Skip_Tuto = null;
    /// <summary>
    /// Shared by the dialogue and tutorial coroutines. Each one clears it at start and at end, and
    /// once input sets it, it ends their loop.
    /// </summary>
    private bool isSkipped = false;

    public bool IsSkipped
    {
        get { return isSkipped; }
        set { isSkipped = value; }
    }

    /// <summary>
    /// Line-break count of the current dialogue, at least 1; OpenDialogue uses it to move the skip
    /// prompt below the text.
    /// </summary>
    private float skipYPos = 0.0f;

    public bool isMoving = false;


    /// <summary>
    /// OpenDialogue resets the set first, so a dialogue opened a second time runs its full interval.
    /// </summary>
    private IEnumerator CoRoutineOpenDialogue(DialogueSet currentDialogueSet)
    {
        obj_Dialogue.SetActive(true);
        animator_Dialogue.SetBool("Out", false);
        Global.Instance.objPlayer.audio.PlayOneShot(acDialogue);
        isSkipped = false;
        // Each pass is one frame and adds Time.deltaTime seconds, until the interval elapses or a
        // skip is registered. With an interval of 0 the loop never runs, so the popup opens and is
        // flagged Out at once.
        while(currentDialogueSet.timer < currentDialogueSet.interval && !isSkipped)
        {
            currentDialogueSet.timer += Time.deltaTime;

            if( currentDialogueSet.skiptime != 0 )
            {
                // Skipping unlocks once skiptime has elapsed, or immediately if the player's
                // isDialogueSkip flag is set. From then on the skip prompt is shown, and the A
                // button or a left click ends the dialogue at the next loop check.
                if (currentDialogueSet.timer >= currentDialogueSet.skiptime || Global.Instance.compPlayer.isDialogueSkip)
                {
                    if (Input.GetButtonDown("A") || Input.GetMouseButtonDown(0))
                        isSkipped = true;

                    obj_Skip.SetActive(true);
                }
            }

            // The voice starts once, on the first frame at or past voicetime. The id is
            // zero-padded to two digits, so id 7 plays voice_dialogue_07 and id 12 plays
            // voice_dialogue_12.
            if( currentDialogueSet.timer >= currentDialogueSet.voicetime && currentDialogueSet.isOnceVoicePlay == false )
            {
                currentDialogueSet.isOnceVoicePlay = true;
                SoundBank.Instance.PlayVoice("voice", "voice_dialogue_" + currentDialogueSet.id.ToString("D2"));
            }

            yield return null;
        }

        // Closing calls StopVoice, hides the skip prompt and triggers the exit animation; the
        // popup GameObject itself stays active.
        SoundBank.Instance.StopVoice();
        obj_Skip.SetActive(false);
        animator_Dialogue.SetBool("Out", true);

        // isSkipped is read before it is cleared, so the skip sound plays only when the dialogue
        // was skipped.
        if (isSkipped)
        {
            SoundBank.Instance.PlaySoundOneShot("general", "popup_skip");
        }

        isSkipped = false;

        yield return null;
    }

    /// <summary>
    /// Returns the configured display time in seconds, which is the longest the dialogue's
    /// coroutine runs; an unknown id throws KeyNotFoundException.
    /// </summary>
    public float GetDialogueInterval(int _id)
    {
        return dialogueDic[_id].interval;
    }

    /// <summary>
    /// Counts occurrences by restarting IndexOf one character past each match, so overlapping
    /// matches are counted too. For example, "a\nb\nc" with "\n" gives 2, and text without the
    /// factor gives 0.
    /// </summary>
    int ContainsCount(string sText, string sFactor)
    {
        int nIndex = -1;
        int nCount = 0;
        do
        {
            nIndex = sText.IndexOf(sFactor, nIndex + 1);
            if (nIndex != -1)
            {
                nCount++;
            }
        } while (nIndex != -1);

        return nCount;
    }

    public void OpenDialogue(int _id)
    {
        // The content child is looked up by name on every call, so the prefab must keep a child
        // with this name that carries a TextMesh.
        GameObject obj = obj_Dialogue.transform.FindChild("UI_dialogue_popup_content").gameObject;
        TextMesh tm = obj.GetComponent<TextMesh>();

        // An unknown id throws KeyNotFoundException here, before the text or the popup is changed.
        string sText = dialogueDic[_id].name + " " + dialogueDic[_id].text;

        tm.text = sText;

        // The break count, raised to at least 1, sets the prompt height y = -n/10 - 0.1. Zero or
        // one break gives -0.2 and three breaks give -0.4, so the prompt stays under longer text.
        int nCount = this.ContainsCount(sText, "\n");

        if (nCount == 0)
            nCount = 1;

        this.skipYPos = nCount;        
        

        objSkipRoot.transform.localPosition = new Vector3(objSkipRoot.transform.localPosition.x, (-skipYPos / 10) - 0.1f, objSkipRoot.transform.localPosition.z);

        dialogueDic[_id].Reset();
        dialogueDic[_id].isActive = true;

        // The coroutine gets the table entry itself. If the id is reopened while its coroutine
        // still runs, Reset zeroes the timer that both loops advance.
        StartCoroutine(CoRoutineOpenDialogue(dialogueDic[_id]));
    }

    private IEnumerator CoRoutineOpenMessage(MessageSet currentMessageSet, int nSoundType)
    {
        obj_Message.SetActive(true);
        animator_Message.SetBool("Out", false);

        // nSoundType 0 plays acMessage1, 1 plays acMessage2, and any other value plays no opening
        // sound.
        if (nSoundType == 0)
        {
            Global.Instance.objPlayer.audio.PlayOneShot(acMessage1);
        }
        else if (nSoundType == 1)
        {
            Global.Instance.objPlayer.audio.PlayOneShot(acMessage2);
        }

        
        // There is no skip, so the loop always runs the full interval; the voice check passes on
        // the first frame, so voice_message_NN starts at once.
        while (currentMessageSet.timer < currentMessageSet.interval)
        {
            currentMessageSet.timer += Time.deltaTime;

            if( currentMessageSet.isOnceVoicePlay == false )
            {
                currentMessageSet.isOnceVoicePlay = true;
                SoundBank.Instance.PlayVoice("voice", "voice_message_" + currentMessageSet.id.ToString("D2"));
            }

            yield return null;
        }

        // Only the exit animation is triggered here; unlike the dialogue path, StopVoice is not
        // called.
        animator_Message.SetBool("Out", true);

        yield return null;
    }

    // _soundtype 0 : system , 1 : buzzer
    public void OpenMessage(int _id, int _soundType)
    {
        GameObject obj = obj_Message.transform.FindChild("UI_message_popup_content").gameObject;
        TextMesh tm = obj.GetComponent<TextMesh>();

        tm.text = messageDic[_id].text;

        messageDic[_id].Reset();
        messageDic[_id].isActive = true;

        StartCoroutine(CoRoutineOpenMessage(messageDic[_id], _soundType));
    }

    private IEnumerator CoRoutineOpenVisualMessage(VisualMessageSet currentVisualMessageSet)
    {
        obj_VisualMessage.SetActive(true);
        // The extra visual is activated together with the popup and deactivated once the interval
        // has run out.
        currentVisualMessageSet.objVisual.SetActive(true);
        animator_VisualMessage.SetBool("Out", false);
        Global.Instance.objPlayer.audio.PlayOneShot(acVisualMessage);
        while (currentVisualMessageSet.timer < currentVisualMessageSet.interval)
        {
            currentVisualMessageSet.timer += Time.deltaTime;

            if (currentVisualMessageSet.isOnceVoicePlay == false)
            {
                currentVisualMessageSet.isOnceVoicePlay = true;
                SoundBank.Instance.PlayVoice("voice", "voice_visualmessage_" + currentVisualMessageSet.id.ToString("D2"));
            }

            yield return null;
        }

        animator_VisualMessage.SetBool("Out", true);
        // The visual object is hidden on close, so the same id can open again.
        currentVisualMessageSet.objVisual.SetActive(false);

        yield return null;
    }

    public void OpenVisualMessage(int _id)
    {
        GameObject obj = obj_VisualMessage.transform.FindChild("UI_message_s_popup_content").gameObject;
        TextMesh tm = obj.GetComponent<TextMesh>();

        tm.text = visualMessageDic[_id].text;

        visualMessageDic[_id].Reset();
        StartCoroutine(CoRoutineOpenVisualMessage(visualMessageDic[_id]));
    }
    

    /// <summary>
    /// Puts the mission sprite on the text object's first child and shows both objective parts.
    /// There is no timer, so both stay up until CloseMission sets their Out flags.
    /// </summary>
    public void OpenMission(int _id)
    {
        GameObject obj = obj_Mission_Text.transform.GetChild(0).gameObject;
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();

        sr.sprite = missionDic[_id].sprite;

        obj_Mission_Form.SetActive(true);
        obj_Mission_Text.SetActive(true);
        animator_Mission_Form.SetBool("Out", false);
        animator_Mission_Text.SetBool("Out", false);

        Global.Instance.objPlayer.audio.PlayOneShot(acObjective);
    }

    private IEnumerator CoRoutineOpenTuto(TutoSet currentTutoSet)
    {
        obj_Tuto.SetActive(true);
        animator_Tuto.SetBool("Out", false);
        Global.Instance.objPlayer.audio.PlayOneShot(acDialogue);
        isSkipped = false;
        while (currentTutoSet.timer < currentTutoSet.interval && !isSkipped)
        {
            currentTutoSet.timer += Time.deltaTime;

            if (currentTutoSet.skiptime != 0)
            {
                // Unlike in dialogues, only elapsed time unlocks skipping; the player's skip flag
                // is not checked, and the prompt shown is obj_Skip_Tuto.
                if ( currentTutoSet.timer >= currentTutoSet.skiptime )
                {
                    if (Input.GetButtonDown("A") || Input.GetMouseButtonDown(0))
                        isSkipped = true;

                    obj_Skip_Tuto.SetActive(true);
                }
            }

            yield return null;
        }

        obj_Skip_Tuto.SetActive(false);
        animator_Tuto.SetBool("Out", true);

        if (isSkipped)
        {
            SoundBank.Instance.PlaySoundOneShot("general", "popup_skip");
        }

        isSkipped = false;

        yield return null;
    }

    /// <summary>
    /// Returns the tutorial's display time in seconds; an unknown id throws KeyNotFoundException.
    /// </summary>
    public float GetTutoInterval(int _id)
    {
        return tutoDic[_id].interval;
    }

    public void OpenTuto(int _id)
    {
        GameObject obj = obj_Tuto.transform.FindChild("UI_popup_tuto_content").gameObject;
        TextMesh tm = obj.GetComponent<TextMesh>();

        tm.text = tutoDic[_id].text;

        // Reset zeroes the timer, so a repeated tutorial again runs its full interval.
        tutoDic[_id].Reset();
        StartCoroutine(CoRoutineOpenTuto(tutoDic[_id]));
    }

    public void CloseMission()
    {
        // Only objective parts that are active in the hierarchy receive the Out flag.
        if (obj_Mission_Form.activeInHierarchy)
            animator_Mission_Form.SetBool("Out", true);

        if (obj_Mission_Text.activeInHierarchy)
            animator_Mission_Text.SetBool("Out", true);
    }

    public void OpenProbeMove()
    {
        // Shows the probe-move popup and raises isMoving; unlike the other popups, no animator
        // flag is set.
        isMoving = true;
        obj_ProbeMove.SetActive(true);
    }

    public void CloseProbeMove()
    {
        isMoving = false;
        obj_ProbeMove.SetActive(false);
    }

    public void Reset()
    {
        // Empties the dialogue, message, visual message and mission tables so their ids can be
        // added again; the null checks let this run before InitPopup. The tutorial table is not
        // cleared, so adding an existing tutorial id again still throws ArgumentException.
        if (dialogueDic != null)
            dialogueDic.Clear();

        if (messageDic != null)
            messageDic.Clear();

        if (visualMessageDic != null)
            visualMessageDic.Clear();

        if (missionDic != null)
            missionDic.Clear();
    }

    // Construct popup
    private void InitPopup()
    {
        // Every Add and Open call indexes these tables and popup fields, so this must run first.
        dialogueDic = new Dictionary<int, DialogueSet>();
        messageDic = new Dictionary<int, MessageSet>();
        visualMessageDic = new Dictionary<int, VisualMessageSet>();
        missionDic = new Dictionary<int, MissionSet>();
        tutoDic = new Dictionary<int, TutoSet>();

        // The groups and roots are found by name. If a child is missing, FindChild returns null
        // and the .gameObject access throws NullReferenceException.
        objObjectiveGroup = Global.Instance.objHUD.transform.FindChild("ObjectiveGroup").gameObject;
        objPopupGroup = Global.Instance.objHUD.transform.FindChild("PopupGroup").gameObject;
        objDialogueRoot = objPopupGroup.transform.FindChild("DialogueRoot").gameObject;
        objSkipRoot = objPopupGroup.transform.FindChild("SkipRoot").gameObject;

        // AddUIObject creates every popup inactive, and each Open method activates its own.
        obj_Dialogue = AddUIObject(objDialogueRoot, "UI/Prefab/UI_dialogue_popup");
        obj_Dialogue.transform.localPosition = new Vector3(0f, 0f, 0f);
        animator_Dialogue = obj_Dialogue.GetComponent<Animator>();

        obj_Message = AddUIObject(objPopupGroup, "UI/Prefab/UI_message_popup");
        // The message and visual message are placed 0.07 and 0.28 units down inside the popup
        // group, while the tutorial stays at the group's origin.
        obj_Message.transform.localPosition = new Vector3(0f, -0.07f, 0f);
        animator_Message = obj_Message.GetComponent<Animator>();

        obj_VisualMessage = AddUIObject(objPopupGroup, "UI/Prefab/UI_message_s_popup");
        obj_VisualMessage.transform.localPosition = new Vector3(0f, -0.28f, 0f);
        animator_VisualMessage = obj_VisualMessage.GetComponent<Animator>();

        obj_Tuto = AddUIObject(objPopupGroup, "UI/Prefab/UI_popup_tuto");
        obj_Tuto.transform.localPosition = new Vector3(0f, 0f, 0f);
        animator_Tuto = obj_Tuto.GetComponent<Animator>();

        obj_Mission_Form = AddUIObject(objObjectiveGroup, "UI/Prefab/UI_objective_form");
        animator_Mission_Form = obj_Mission_Form.GetComponent<Animator>();

        obj_Mission_Text = AddUIObject(objObjectiveGroup, "UI/Prefab/UI_objective_text");
        animator_Mission_Text = obj_Mission_Text.GetComponent<Animator>();

        obj_ProbeMove = AddUIObject(objPopupGroup, "UI/Prefab/Probe_move");
        animator_ProbeMove = obj_ProbeMove.GetComponent<Animator>();

        // The dialogue skip prompt goes under SkipRoot, which OpenDialogue moves according to line
        // count; the tutorial prompt sits directly in the popup group at a fixed place.
        obj_Skip = AddUIObject(objSkipRoot, "UI/Prefab/skip");
        obj_Skip_Tuto = AddUIObject(objPopupGroup, "UI/Prefab/skip_tuto");
    }

    private void AddDialogue(int _id, string _name, string _text, float _interval, float _skiptime, float _voicetime)
    {
        // Dictionary.Add throws ArgumentException if the id is already present, so each id can be
        // registered only once until Reset clears the table.
        dialogueDic.Add(_id, new DialogueSet(_id, _name, _text, _interval, _skiptime, _voicetime));
    }

    /// <summary>
    /// If no interval is given, the message shows for 3 seconds.
    /// </summary>
    private void AddMessage(int _id, string _text, float _interval = 3f)
    {
        messageDic.Add(_id, new MessageSet(_id, _text, _interval));
    }

    private void AddVisualMessage(int _id, GameObject _obj, string _text, float _interval = 3f)
    {
        visualMessageDic.Add(_id, new VisualMessageSet(_id, _obj, _text, _interval));
    }

    private void AddMission(int _id, Sprite _sprite)
    {
        missionDic.Add(_id, new MissionSet(_sprite));
    }

    private void AddTuto(int _id, string _text, float _interval, float _skiptime)
    {
        // The tutorial is keyed by _id here, although TutoSet itself stores no id.
        tutoDic.Add(_id, new TutoSet(_text, _interval, _skiptime));
    }
}
