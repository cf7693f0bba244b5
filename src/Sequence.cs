/*
 * Base MonoBehaviour for a scripted sequence. On Start it picks up the shared camera objects,
 * starts a "Camera" timer and loads camera keyframes from an XML resource into six per-axis lists.
 * Event code queues sounds, OSO events and camera pauses through the protected methods. Each
 * Update fires every queued sound once its time is reached, ticks every OSO event and, when
 * enabled, rewrites a debug readout. Sounds from SetSoundStart are timed against the Animator
 * clip's progress, while sounds from SoundPlay are timed against the Camera timer, which
 * StopCamera restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Globalization;
using System;
using Debug = UnityEngine.Debug;

public class Sequence : MonoBehaviour
{
    /// <summary>
    /// One keyframe read from the camera animation XML: a time and a value, both parsed as
    /// invariant-culture floats.
    /// </summary>
    public class CurveKeySet
    {
        public float time;
        public float value;

        public CurveKeySet(float _time, float _value)
        {
            time = _time;
            value = _value;
        }
    }

    /// <summary>
    /// A queued one-shot sound. Update sets oncePlay to true the first time the sound plays, and
    /// entries are never removed from their list, so each entry plays at most once.
    /// </summary>
    public class SoundObject
    {
        public float time;
        public string channel;
        public string name;
        public bool oncePlay;

        public SoundObject(float _time, string _channel, string _name)
        {
            time = _time;
            channel = _channel;
            name = _name;

            oncePlay = false;
        }
    }

    /// <summary>
    /// Created in Start, so it is null until Start has run. Its "Camera" timer times the local
    /// sounds and feeds the debug readout, and StopCamera resets it.
    /// </summary>
    protected TimerManager timerManager;

    protected Animator animator;
    /// <summary>
    /// Update reads normalizedTime and length from this stored struct. It is a snapshot, so its
    /// values are those of its last assignment, not fresh values queried from the animator each
    /// frame.
    /// </summary>
    protected AnimatorStateInfo animatorStateInfo;

    OVRCameraController cameraController;
    CameraVibration cameraVib;

    /// <summary>
    /// Stays false from StopCamera until the camera resumes. cameraTimeStore keeps the Camera
    /// timer's value at the moment of resuming, so the debug readout holds that number while the
    /// camera plays.
    /// </summary>
    bool isCameraPlaying = true;
    float cameraTimeStore = 0;

    protected string currentMethodName;

    // Animator 관련
    float fixedTime = 0f;
    protected float currentAnimTime = 0f;   // 현재 애니매이션 진행 시간/초
    protected float currentAnimFrame = 0f;  // 현재 애니매이션 진행 프레임

    // 디버그 정보 표시
    TextMesh debugText;

    /// <summary>
    /// Rewritten by UpdateFPS once per update interval. Between rewrites the last average is shown.
    /// </summary>
    string m_strFPS = "FPS : 0";

    // xml curve key sets
    List<CurveKeySet> keys_lab_x;
    /// <summary>
    /// Together with keys_lab_x, these lists hold the keyframes under anim/lab, one list per axis,
    /// in document order. The three corr lists below hold the keyframes under anim/corr in the same
    /// way.
    /// </summary>
    List<CurveKeySet> keys_lab_y;
    List<CurveKeySet> keys_lab_z;

    List<CurveKeySet> keys_corr_x;
    List<CurveKeySet> keys_corr_y;
    List<CurveKeySet> keys_corr_z;

    Vector3 targetVec = Vector3.zero;

    // Sound List
    List<SoundObject> globalSoundList;  // sq에 정의되어 있는 사운드 리스트
    List<SoundObject> localSoundList;   // 연출 함수 중간에 정의한 사운드 리스트

    // Object Sound Object Event
    private Dictionary<string, OSOEvent> OSOEventDic;
    
    // FPS
    private float m_accum;
    /// <summary>
    /// m_accum sums per-frame FPS samples, m_frames counts them, and m_timeLeft is the number of
    /// seconds until the next readout. All three start at zero, so the first UpdateFPS call
    /// publishes a value at once.
    /// </summary>
    private int m_frames;
    private float m_timeLeft;

    /// <summary>
    /// Loads a TextAsset from Resources and parses its text. If the resource is missing, it logs
    /// and returns null. A null XmlResolver stops the parser from fetching external DTDs or
    /// entities.
    /// </summary>
    XmlDocument LoadCamAnimXml(string xmlName)
    {
        TextAsset textAsset = Resources.Load(xmlName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            Debug.Log("CameraAnimInit::LoadXml()");
            return null;
        }
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(textAsset.text);
        return document;
    }

    /// <summary>
    /// Expected layout: a document element named anim, with lab and corr children, each holding x,
    /// y and z elements whose children are the keys. The lists are recreated first, so earlier keys
    /// are dropped, and a missing file leaves them empty rather than null.
    /// </summary>
    void LoadCamAnimDataFromXml(string xmlPath)
    {
        keys_lab_x = new List<CurveKeySet>();
        keys_lab_y = new List<CurveKeySet>();
        keys_lab_z = new List<CurveKeySet>();

        keys_corr_x = new List<CurveKeySet>();
        keys_corr_y = new List<CurveKeySet>();
        keys_corr_z = new List<CurveKeySet>();

        XmlDocument document = LoadCamAnimXml(xmlPath);
        if (document != null)
        {
            // Iterating the document node visits only its top-level children, such as the
            // declaration and the root element. For that reason only a document element named anim
            // is read.
            XmlNode rootNode = document;

            foreach (XmlNode node in rootNode)
            {
                if (node.LocalName.Equals("anim"))
                {
                    foreach (XmlNode ccamNode in node)
                    {
                        // lab
                        if (ccamNode.LocalName.Equals("lab"))
                        {
                            foreach (XmlNode labccam in ccamNode)
                            {
                                if (labccam.LocalName.Equals("x"))
                                {
                                    foreach (XmlNode x in labccam)
                                    {
                                        // Every child of an axis node must carry a "time"
                                        // attribute and a text child, or this throws. Numbers
                                        // are read with a dot, whatever the current culture.
                                        string strTime = x.Attributes.GetNamedItem("time").Value;
                                        string strValue = x.FirstChild.Value;

                                        // Keys are appended in file order and never sorted, so the
                                        // list order is the XML order.
                                        keys_lab_x.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                                else if (labccam.LocalName.Equals("y"))
                                {
                                    foreach (XmlNode y in labccam)
                                    {
                                        string strTime = y.Attributes.GetNamedItem("time").Value;
                                        string strValue = y.FirstChild.Value;

                                        keys_lab_y.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                                else if (labccam.LocalName.Equals("z"))
                                {
                                    foreach (XmlNode z in labccam)
                                    {
                                        string strTime = z.Attributes.GetNamedItem("time").Value;
                                        string strValue = z.FirstChild.Value;

                                        keys_lab_z.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                            }
                        }
                        // corr
                        else if (ccamNode.LocalName.Equals("corr"))
                        {
                            foreach (XmlNode corrCcam in ccamNode)
                            {
                                if (corrCcam.LocalName.Equals("x"))
                                {
                                    foreach (XmlNode x in corrCcam)
                                    {
                                        string strTime = x.Attributes.GetNamedItem("time").Value;
                                        string strValue = x.FirstChild.Value;

                                        keys_corr_x.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                                else if (corrCcam.LocalName.Equals("y"))
                                {
                                    foreach (XmlNode y in corrCcam)
                                    {
                                        string strTime = y.Attributes.GetNamedItem("time").Value;
                                        string strValue = y.FirstChild.Value;

                                        keys_corr_y.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                                else if (corrCcam.LocalName.Equals("z"))
                                {
                                    foreach (XmlNode z in corrCcam)
                                    {
                                        string strTime = z.Attributes.GetNamedItem("time").Value;
                                        string strValue = z.FirstChild.Value;

                                        keys_corr_z.Add(new CurveKeySet(float.Parse(strTime, CultureInfo.InvariantCulture), float.Parse(strValue, CultureInfo.InvariantCulture)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void ResetCameraAnimOrientation_Lab()
    {
    }
    public void ResetCameraAnimOrientation_Corr()
    {
    }

    #region UnityParent
    /// <summary>
    /// Order matters here. The TimerManager and the sound and OSO collections must exist before any
    /// event method or LoadSqDataFromXml runs, so overrides need base.Start() to run first.
    /// </summary>
    protected virtual void Start()
    {
        isCameraPlaying = true;
        cameraTimeStore = 0;

        fixedTime = 0;
        currentAnimTime = 0;
        currentAnimFrame = 0;

        // Reads objects from the Global singleton, so those must already be set when this Start
        // runs.
        cameraController = Global.Instance.compOVRCameraController;
        cameraVib = Global.Instance.objOVRCamera.GetComponent<CameraVibration>();

        timerManager = new TimerManager();       
        animator = GetComponent<Animator>();

        // Removing the timer and then starting it sets the Camera timer to the current Time.time.
        // Local sound times are therefore measured from this point until the first StopCamera.
        timerManager.RemoveTimer("Camera");
        timerManager.StartTimer("Camera");

        globalSoundList = new List<SoundObject>();
        localSoundList = new List<SoundObject>();
        // LoadOSOData adds to this dictionary, so the dictionary must exist before any sequence
        // XML is loaded.
        OSOEventDic = new Dictionary<string, OSOEvent>();
        
        // The scene needs an object named DebugText with a TextMesh. If it is missing, Find
        // returns null and this line throws.
        debugText = GameObject.Find("DebugText").GetComponent<TextMesh>();

        LoadCamAnimDataFromXml("XML/Sequence/CamAnimInform");
    }

    /// <summary>
    /// Averages the per-frame FPS over an interval. Example: with updateInterval 0.5 and a steady
    /// deltaTime of 0.02 at timeScale 1, each frame adds 50. After 25 frames m_timeLeft reaches
    /// zero and the readout shows 50.00.
    /// </summary>
    void UpdateFPS()
    {
        m_timeLeft -= Time.deltaTime;
        m_accum += Time.timeScale / Time.deltaTime;
        ++m_frames;

        if (m_timeLeft <= 0.0)
        {
            float fps = m_accum / m_frames;
            m_strFPS = string.Format("FPS: {0:F2}\t", fps);

            // The interval is added to the remaining time, which is zero or negative, rather than
            // assigned. That carries the overshoot into the next interval, so readouts do not
            // drift later.
            m_timeLeft = m_timeLeft + Global.Instance.compPlayer.updateInterval;
            m_accum = 0.0f;
            m_frames = 0;
        }
    }

    /// <summary>
    /// Runs every frame and works from the animation time, not from the Camera timer. Example: with
    /// a 4 s clip and normalizedTime 0.5, the time is 2 s and the frame is 120 (at 60 frames per
    /// second). With normalizedTime 1.7 the value is clamped to 1, giving 4 s and frame 240.
    /// </summary>
    protected virtual void Update()
    {
        fixedTime = Math.Min(animatorStateInfo.normalizedTime, 1);
        currentAnimTime = animatorStateInfo.length * fixedTime;

        currentAnimFrame = currentAnimTime * 60.0f;
        
        // Sound play
        foreach (SoundObject so in globalSoundList)
        {
            // A sound whose time has already passed plays on the first frame it is checked, so
            // sounds queued late fire at once.
            if (so.time <= currentAnimTime && so.oncePlay == false)
            {
                so.oncePlay = true;
                SoundBank.Instance.PlaySoundOneShot(so.channel, so.name);
            }
        }
        foreach (SoundObject so in localSoundList)
        {
            // Local sounds compare against the Camera timer. Since StopCamera resets that timer, a
            // local sound's time counts from the last StopCamera, or from Start if none.
            if (so.time <= timerManager.GetTimer("Camera") && so.oncePlay == false)
            {
                so.oncePlay = true;
                SoundBank.Instance.PlaySoundOneShot(so.channel, so.name);
            }
        }

        // OSO Update
        foreach (OSOEvent oso in OSOEventDic.Values)
        {
            // Every registered OSO event is ticked each frame, whether or not it has been played.
            oso.Update();
        }

        if (Global.Instance.compPlayer.isDebugText)
        {
            UpdateFPS();

            // While the camera plays, the readout shows the timer value saved at the last resume.
            // While it is stopped, it shows the live Camera timer.
            float currentSqTime = cameraTimeStore;
            if (!isCameraPlaying)
                currentSqTime = timerManager.GetTimer("Camera");

            float currentSqFrame = currentSqTime * 60;

            debugText.text = "Event Function\t: " + currentMethodName
                + "\nProbe: " + ProbeManager.Instance.CurrentProbeName
                + "\nTimer(Anim)\t: " + currentAnimTime.ToString("N2") + "s" + "/" + currentAnimFrame.ToString("N0") + "f"
                + "\nTimer(Local)\t: " + currentSqTime.ToString("N2") + "s" + "/" + currentSqFrame.ToString("N0") + "f"
                + "\nDead Count\t: " + EnemyManager.Instance.DeadCount
                + "\n" + m_strFPS;
        }
    }
    #endregion

    /// <summary>
    /// Called at the top of an event method. It records that method's name for the debug readout,
    /// and only does so when debug text is on.
    /// </summary>
    protected void InitEvent()
    {
        if (Global.Instance.compPlayer.isDebugText)
        {
            // Frame 0 is InitEvent itself, so frame 1 is the method that called it.
            StackTrace st = new StackTrace();
            currentMethodName = st.GetFrame(1).GetMethod().Name;
        }
    }

    protected void SetShootable(bool shoot)
    {
        PlayerManager.Instance.SetShootable(shoot);
    }

    // 정의문
    public void StopCamera(float seconds)
    {
        // Restarts the Camera timer so that local sound times and the readout count from this
        // stop.
        isCameraPlaying = false;
        timerManager.ResetTimer("Camera");

        // A zero duration freezes the animator until PlayCamera is called. Any other value pauses
        // it for that many seconds through WaitCamera.
        if (seconds == 0)
        {
            animator.speed = 0;
        }
        else
        {
            StartCoroutine(WaitCamera(seconds));
        }
    }

    public void PlayCamera()
    {
        isCameraPlaying = true;
        // Saves how long the camera was stopped, which is the Camera timer's value since
        // StopCamera reset it.
        cameraTimeStore = timerManager.GetTimer("Camera");
        animator.speed = 1;
    }

    protected void SetCameraSpeed(float speed)
    {
        animator.speed = speed;
    }

    /// <summary>
    /// Sets the animator speed to 0 and, after the wait, resumes it at speed 1. It also records the
    /// stop length, just as PlayCamera does.
    /// </summary>
    IEnumerator WaitCamera(float _seconds)
    {
        animator.speed = 0;

        yield return new WaitForSeconds(_seconds);

        animator.speed = 1;
        isCameraPlaying = true;
        cameraTimeStore = timerManager.GetTimer("Camera");

        yield return null;
    }

    /// <summary>
    /// StartCoroutine returns at the coroutine's first yield, so this call does not delay the code
    /// that follows it in the caller.
    /// </summary>
    public void WaitSeconds(float _seconds)
    {
        StartCoroutine(Wait(_seconds));
    }

    IEnumerator Wait(float _seconds)
    {
        yield return new WaitForSeconds(_seconds);

        yield return null;
    }
    #region SoundControl
    /// <summary>
    /// Queues a sound timed in seconds of animation time; Update compares it with currentAnimTime.
    /// </summary>
    protected void SetSoundStart(float time, string channel, string name)
    {
        globalSoundList.Add(new SoundObject(time, channel, name));
    }

    /// <summary>
    /// Queues a sound timed in seconds on the Camera timer, counted from Start or from the last
    /// StopCamera.
    /// </summary>
    protected void SoundPlay(float time, string channel, string name)
    {
        localSoundList.Add(new SoundObject(time, channel, name));
    }

    // Object Sound Object
    protected void AddOSOEvent(string _name, int _type)
    {
        // Dictionary.Add throws an ArgumentException if an event with the same name is already
        // registered.
        OSOEventDic.Add(_name, new OSOEvent(_name, _type));
    }

    protected void PlayOSOEvent(string _name)
    {
        // Throws a KeyNotFoundException for a name that was never added, for example through the
        // OSO section of the sequence XML.
        OSOEventDic[_name].Play();
    }
    #endregion
    #region CameraShake
    /// <summary>
    /// With the defaults, this shakes for 0.3 s at speed 5 with magnitude 0.2.
    /// </summary>
    protected void CameraShake(float _duration = 0.3f, float _speed = 5f, float _magnitude = 0.2f)
    {
        cameraVib.PlayShake(_duration, _speed, _magnitude);
    }
    #endregion
    #region XMLFunc
    /// <summary>
    /// Same loading steps as LoadCamAnimXml, with its own log text. It returns null when the
    /// resource is missing.
    /// </summary>
    private XmlDocument LoadXml(string xmlName)
    {
        TextAsset textAsset = Resources.Load(xmlName, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            Debug.Log("Sequence::InitActorFromXML()");
            return null;
        }
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(textAsset.text);
        return document;
    }

    /// <summary>
    /// Reads a document whose element is named Sequence. That element is passed both to
    /// LoadActorData and to LoadOSOData. It needs Start to have run first, because it adds to
    /// OSOEventDic.
    /// </summary>
    protected void LoadSqDataFromXml(string xmlPath)
    {
        XmlDocument document = LoadXml(xmlPath);
        if (document != null)
        {
            XmlNode rootNode = document;

            foreach (XmlNode node in rootNode)
            {
                if (node.LocalName.Equals("Sequence"))
                {
                    LoadActorData(node);
                    LoadOSOData(node);
                }
            }
        }
        else
        {
            Debug.Log("LadSqDataFromXml");
            return;
        }
    }

    /// <summary>
    /// Layout: Sequence/Actor, then one element per actor, each holding Name, Action and Loop
    /// elements. Each Name registers the actor with ActorManager, and the Action and Loop elements
    /// after it apply to that actor.
    /// </summary>
    private void LoadActorData(XmlNode root)
    {
        // Keeps the most recent Name across elements and actors. An Action that comes before any
        // Name is sent with an empty actor name.
        string actorName = string.Empty;

        foreach (XmlNode actorNode in root)
        {
            if (actorNode.LocalName.Equals("Actor"))
            {
                foreach (XmlNode actor in actorNode)
                {
                    foreach (XmlNode element in actor)
                    {
                        if (element.LocalName.Equals("Name"))
                        {
                            actorName = element.FirstChild.Value;
                            ActorManager.Instance.AddObject(actorName, 0f);
                        }
                        else if (element.LocalName.Equals("Action"))
                        {
                            // Slot 0 holds the element's name attribute, and the rest hold the
                            // text of each child. Example: an Action named walk with children a
                            // and b gives the array walk, a, b.
                            string[] _listAction = new string[element.ChildNodes.Count + 1];

                            _listAction[0] = element.Attributes.GetNamedItem("name").Value;

                            int index = 1;
                            foreach (XmlNode e in element)
                            {
                                _listAction[index] = e.FirstChild.Value;
                                ++index;
                            }
                                                            
                            ActorManager.Instance.SetAction(actorName, _listAction);
                        }
                        else if (element.LocalName.Equals("Loop"))
                        {
                            // A Loop with no children is skipped, while an Action with no children
                            // is still sent as an array with one item.
                            if (element.ChildNodes.Count == 0)
                                continue;
                            
                            string[] _listAction = new string[element.ChildNodes.Count + 1];

                            _listAction[0] = element.Attributes.GetNamedItem("name").Value;

                            int index = 1;
                            foreach (XmlNode e in element)
                            {
                                _listAction[index] = e.FirstChild.Value;
                                ++index;
                            }

                            ActorManager.Instance.SetActionLoop(actorName, _listAction);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each child of Sequence that is not Actor is a category, and its tag picks the manager for
    /// its children. OSO registers events, Particle registers particles, and probe (lower case)
    /// registers objects. Children of any other category are ignored.
    /// </summary>
    private void LoadOSOData(XmlNode root)
    {
        foreach (XmlNode node in root)
        {
            if (!node.LocalName.Equals("Actor"))
            {
                string type = node.LocalName;

                foreach (XmlNode OSONode in node)
                {
                    if (type.Equals("OSO"))
                    { // oso
                        string name = OSONode.FirstChild.Value;
                        // Uses int.Parse with the current culture. It throws if the type attribute
                        // is missing or not an integer.
                        int soundType = int.Parse(OSONode.Attributes.GetNamedItem("type").Value);

                        AddOSOEvent(name, soundType);
                    }
                    if (type.Equals("Particle"))
                    {
                        string name = OSONode.FirstChild.Value;
                        ParticleManager.Instance.AddParticle(name);
                    }
                    if (type.Equals("probe"))
                    {
                        string name = OSONode.FirstChild.Value;
                        ObjectManager.Instance.AddObject(name);
                    }
                }
            }
        }
    }
    #endregion
}
