/*
 * Plays scripted sequences of animation actions on this object's Animation component. SetAction
 * registers named action lists as start or loop lists, PlayUpdate picks a start key and a loop
 * key, and Update then calls PlayAction each frame while playback is on. PlayAction keeps a small
 * queue filled from the current list. Each time the running clip passes fFadeLength of its
 * normalized time, GetActionFromTable dequeues the next action, strips any suffix, looks it up in
 * the ActionTableManager by mesh name and queues its clip. When the start list runs out,
 * EndActionList switches to the loop list, which then repeats, or stops playback; SetATM and
 * SetMeshName must be called before playback because every lookup uses both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Actor : MonoBehaviour
{

    /// <summary>
    /// bPlay gates all work in Update, and bLoop selects which queue is in use. bFirstLoop makes
    /// the next PlayAction pull an action at once instead of waiting for the current clip to reach
    /// fFadeLength.
    /// </summary>
    bool bPlay, bLoop, bFirstLoop = true, bEnqueActionList;
    bool bCalcMarkerTime = true, bPlayEvent;

    int iActionCount, iLoopActionCount;
    int EventIdx = -1, iCurrentListIndex, iRotationIndex = -1;
    int iCheckIndex;

    /// <summary>
    /// Compared against AnimationState.normalizedTime, so 0.7 means the next action is pulled once
    /// the current clip is 70 percent through. GetActionFromTable resets it on every action.
    /// </summary>
    float fFadeLength;
    float fAnimationElapse, fEmarkerTime, fBeforeTime, fCurrentTime;

    bool bMarkerTimeListSearch, bDrawEmarker;

    bool bAttacked = false;
    float fStartAttackTime, fAttackMotionTimeElapse;
    float fAttackTiming;
    float fSecond;
    bool bCountDown = false;
    TextMesh tempEMarker;

    string strObjectName;
    string strAttackTime;
    string strPathTime;
    string strMeshName;
    string strDicKey;
    string strDicLoopKey;
    string strCurrentAnimation;
    string strCurrentAction;
    string Event;

    Dictionary<string, List<string>> dic_ActionGroup;
    Dictionary<string, List<string>> dic_LoopActionGroup;

    /// <summary>
    /// Each queue is kept at most one action ahead of what is playing; see PlayAction.
    /// </summary>
    Queue<string> queueActionList;
    Queue<string> queueLoopActionList;
    /// <summary>
    /// The list currently feeding a queue, indexed by iCurrentListIndex. It refers to a list stored
    /// in one of the two dictionaries rather than a copy.
    /// </summary>
    List<string> listAction;

    iTweenEvent[] iTE;

    ActionTableManager mAtm;
    ActionTable AT;

    Animation mAnimation;
    AnimationState mAniState;
    AnimationState mBeforeState;

    Enemy objEnemy;
    GameObject RootObject;

    Vector3[] vecarrPathPoint;

    float fpathTimeLength;
    bool bRotateObject;
    Vector3 objtocamDir, PathtoCam;

    float fAngle;
    bool bCalcAngle;

    int sign = 1;


    void Awake()
    {
        dic_ActionGroup = new Dictionary<string, List<string>>();
        dic_LoopActionGroup = new Dictionary<string, List<string>>();
        queueActionList = new Queue<string>();
        queueLoopActionList = new Queue<string>();
    }
    
	void Start ()
    {
        if (mAnimation == null)
        {
            mAnimation = this.GetComponent<Animation>();
        }
        if (iTE == null)
        {
            // Events are matched by tweenName across every iTweenEvent under the root object, not
            // only those on this object.
            iTE = this.transform.root.GetComponentsInChildren<iTweenEvent>();
        }

        objEnemy = this.GetComponent<Enemy>();

        strObjectName = this.transform.root.name;

        strAttackTime = strObjectName + "Attack";
        strPathTime = strObjectName + "path";

        RootObject = this.transform.root.gameObject;

        // Hellhound actors start invisible and are shown again by Update on the first frame they
        // play.
        if (this.tag == "Hellhound")
        {
            HideObject();
        }
	}
	
    /// <summary>
    /// Only the renderer of the child named "hellhound" is toggled; bHide records the state so
    /// Update re-shows it just once.
    /// </summary>
    public void HideObject()
    {
        this.gameObject.transform.FindChild("hellhound").renderer.active = false;
        bHide = true;
    }

    void UnHideObject()
    {
        this.gameObject.transform.FindChild("hellhound").renderer.active = true;
        bHide = false;
    }

    bool bHide;
	void Update ()
    {
        if (bPlay)
        {
            // A dead Enemy freezes playback where it is: PlayAction is skipped, but bPlay stays
            // set.
            if (objEnemy.IsDead)
                return;

            PlayAction();

            if (this.tag == "Hellhound")
            {
                if (bHide)
                    UnHideObject();
            }
        }
	}

    void GetActionFromTable()
    {
        // The queue read follows bLoop, and an empty queue leaves strCurrentAction as it was.
        // Parse_Event then cuts any suffix off in place, so the table lookup gets the bare action
        // name, and a non-empty event is started before the clip is queued.
        if (queueActionList.Count != 0 && !bLoop)
        {
            strCurrentAction = queueActionList.Dequeue();
        }
        if (queueLoopActionList.Count != 0 && bLoop)
        {
            strCurrentAction = queueLoopActionList.Dequeue();
        }

        Event = Parse_Event(ref strCurrentAction);

        AT = mAtm.GetActionTable(strMeshName, strCurrentAction);

        strCurrentAnimation = AT.ActionDesc.strAnimationClip;

        if (Event != string.Empty)
        {
            PlayEvent(Event);
        }

        if (mAniState != null)
        {
            mBeforeState = mAniState;
        }

        // Ghost run actions advance at half the clip and every other action at 0.7; either value
        // replaces one given to SetFadeLength.
        if (this.tag == "Ghost" && AT.ActionDesc.strAnimationClip == "run")
        {
            fFadeLength = 0.5f;
            
        }
        else
        {
            fFadeLength = 0.7f;
        }
        
        // CrossFadeQueued starts the clip after the current one instead of cutting it off, and the
        // returned state is the one PlayAction polls.
        mAniState = mAnimation.CrossFadeQueued(strCurrentAnimation);
    }

    #region Attack Motion Method

    /// <summary>
    /// Each attack passes a fixed value to the global player's Hurt: 1 for a swing, 2 for a bite
    /// and 0 for a threat.
    /// </summary>
    void SwingAttack()
    {
        Global.Instance.compPlayer.Hurt(1);
    }

    void hound_BiteAttack()
    {
        Global.Instance.compPlayer.Hurt(2);
    }

    void ghost_ThreatAttack()
    {
        Global.Instance.compPlayer.Hurt(0);
    }
    #endregion


    void PlayAction()
    {
        // Worked case with start list [a, b]: the first call enqueues a, and because bFirstLoop is
        // set, a is played at once. Next frame b is enqueued, and b is pulled when a passes
        // fFadeLength. Once the index reaches 2 nothing more is added, the queue empties and
        // EndActionList takes over. An empty list returns here every frame with bPlay still set.
        if (iActionCount == 0)
            return;

        // Queue Action List Not Loop
        if (!bLoop && queueActionList.Count <= 1 && iCurrentListIndex != iActionCount)
        {
            // In start mode the index stays below iActionCount here, so the modulo has no effect.
            queueActionList.Enqueue(listAction[iCurrentListIndex % iActionCount]);
            iCurrentListIndex++;
        }

        if (queueActionList.Count == 0 && !bLoop)
        {
            EndActionList();
        }

        //Queue Action List Loop
        if (bLoop && queueLoopActionList.Count <= 1)
        {
            // The loop list wraps through the modulo: with three loop actions, index 4 picks
            // element 1, so the loop repeats until PlayUpdate is called again.
            queueLoopActionList.Enqueue(listAction[iCurrentListIndex % iActionCount]);
            iCurrentListIndex++;
        }
        
        // While an iTweenEvent is playing, the current clip is queued again each time it passes
        // fFadeLength instead of advancing. SetEventState clears bPlayEvent so the list resumes.
        if (bPlayEvent)
        {
            if (mAniState == null || mAniState.normalizedTime >= fFadeLength)
            {
                mAniState = mAnimation.CrossFadeQueued(strCurrentAnimation);
            }
        }
        else
        {
            // First Loop
            if (bFirstLoop == true)
            {                
                GetActionFromTable();            
                bFirstLoop = false;
                return;
            }

            // Get Action From Table
            if (mAniState == null || mAniState.normalizedTime >= fFadeLength)
            {
                GetActionFromTable();
            }
        }
    }


    #region Helper Method

    /// <summary>
    /// Parse event animation from the action list.
    /// </summary>
    /// <param name="Action"> Action List.</param>
    /// <returns> Event Animation Name.</returns>
    string Parse_Event(ref string Action)
    {
        // index splits the action from its suffix at the first '_'. index2 marks an optional ':'
        // part that only Ghost actors read.
        int index = Action.IndexOf('_');
        string Event = string.Empty;

        int index2 = Action.IndexOf(':');
        // Only Ghost actors get an event out of the suffix; for others the suffix is cut and an
        // empty event is returned. With "run_scream" a Ghost gets "scream" and aim blending on.
        // With "run_scream:x" the length is 10 - 1 - 3 = 6, again "scream", aim blending goes off,
        // and the action is cut to "run_scream" before the '_' cut below leaves "run".
        if (this.tag == "Ghost")
        {
            Ghost compGhost = this.GetComponent<Ghost>();

            if(index2 == -1)
            {
                Event = Action.Substring(index + 1);
                compGhost.isAimBlending = true;
            }
            else if(index2 != -1)
            {
                Event = Action.Substring(index + 1, index2 - 1 - index);
                compGhost.isAimBlending = false;
                Action = Action.Remove(index2);
            }
        }
        
        // Without '_' the event is always empty and the action name is left untouched.
        if(index == -1)
        {
            Event = string.Empty;
            return Event;
        }
        Action = Action.Remove(index);
        return Event;
    }

    void AddEventTime(string Event)
    {
        // Adds the time and delay values of the first iTweenEvent whose tweenName matches onto
        // fEmarkerTime. With no match, or neither key present, the total stays as it was; the
        // values are unboxed as float.
        int leng = iTE.Length;
        int EIdx = -1;

        for (int i = 0; i < leng; ++i)
        {
            if (iTE[i].tweenName == Event)
            {
                EIdx = i;
                break;
            }
            else
            {
                EIdx = -1;
            }
        }

        if (EIdx != -1)
        {
            if (iTE[EIdx].Values.ContainsKey("time"))
                fEmarkerTime += (float)iTE[EIdx].Values["time"];
            if (iTE[EIdx].Values.ContainsKey("delay"))
                fEmarkerTime += (float)iTE[EIdx].Values["delay"];
        }
    }


    /// <summary>
    /// Play the event.
    /// </summary>
    /// <param name="Event"> The name of the event animation.</param>
    void PlayEvent(string Event)
    {
        int leng = iTE.Length;

        // The first matching tweenName wins. With no match EventIdx ends at -1, nothing plays and
        // bPlayEvent is left as it was.
        for (int i = 0; i < leng; ++i)
        {
            if (iTE[i].tweenName == Event)
            {
                EventIdx = i;
                break;
            }
            else
            {
                EventIdx = -1;
            }
        }
        
        if(EventIdx != -1)
        {
            iTE[EventIdx].Play();

            bPlayEvent = true;
        }
    }

    /// <summary>
    /// End List of Action.
    /// </summary>
    void EndActionList()
    {
        // Lets go of the start list without clearing it, so the pattern can be played again.
        listAction = new List<string>();

        // With a loop list, the index is reset and bFirstLoop is set, so the first loop action is
        // pulled straight away. Without one, playback stops.
        if (dic_LoopActionGroup.ContainsKey(strDicLoopKey))
        {
            listAction = dic_LoopActionGroup[strDicLoopKey];
            iActionCount = listAction.Count;
           
            bLoop = true;
            bFirstLoop = true;
        }
        else
        {
            iActionCount = 0;
            bLoop = false;
            bPlay = false;

            return;
        }


        iCurrentListIndex = 0;
        iCheckIndex = 0;

        
    }
    #endregion



    /// <summary>
    /// Set the fade length of animation when play cross fade
    /// </summary>    
    public void SetFadeLength(float FadeLength)
    {
        // The value lasts only until the next action is pulled, since GetActionFromTable sets its
        // own fade length.
        fFadeLength = FadeLength;
    }

    /// <summary>
    /// Call to start to play action list.
    /// </summary>
    /// <param name="patternName">1 or 2 are allowed. [0] is start-animation and [1] is loop-animation.</param>
    public void PlayUpdate(params string[] patternName)
    {
        // One name serves as both start and loop key. With zero or more than two names, the keys
        // from the previous call are kept.
        if (patternName.Length == 1)
        {
            strDicKey = patternName[0];
            strDicLoopKey = patternName[0];
        }
        else if (patternName.Length == 2)
        {
            strDicKey = patternName[0];
            strDicLoopKey = patternName[1];
        }
       
        // An empty start list gets a fresh list of its own.
        if (dic_ActionGroup[strDicKey].Count != 0)
        {
            listAction = dic_ActionGroup[strDicKey];
        }
        else
        {
            listAction = new List<string>();
        }
        

        // The start key must have been registered with SetAction(false, ...), or the dictionary
        // lookup throws KeyNotFoundException; the loop key is optional.
        iActionCount = dic_ActionGroup[strDicKey].Count;

        if (dic_LoopActionGroup.ContainsKey(strDicLoopKey))
        {
            iLoopActionCount = dic_LoopActionGroup[strDicLoopKey].Count;
        }
        else
        {
            iLoopActionCount = 0;
        }

        // A pattern played again starts from the top of its start list, with no queued actions
        // left from the one before.
        iCurrentListIndex = 0;
        queueActionList.Clear();
        queueLoopActionList.Clear();

        bPlay = true;
        // Every call begins in start mode, even when the previous pattern was looping.
        bLoop = false;
    }

    /// <summary>
    /// Set the Action Table Manager.
    /// </summary>
    /// <param name="ATM"> Action Table Manager.</param>
    public void SetATM(ref ActionTableManager ATM)
    {
        mAtm = ATM;
    }

    public void SetMeshName(string MeshName)
    {
        strMeshName = MeshName;
    }

    /// <summary>
    /// j is the split position in strAction: text before it is the model name, text after it the
    /// clip prefab under strMeshName. Its "app" clip is copied onto this Animation, the prefab's
    /// copy is destroyed and the object is hidden.
    /// </summary>
    string SetCommonClip(string strAction, int j)
    {
        // For "model:clip" with j = 5 the model name is "model" and the prefab is loaded from
        // strMeshName + "/clip", so SetMeshName must come first.
        string strModelName = strAction.Substring(0, j);
        string strClipFile = strAction.Substring(j + 1);

        GameObject go = Instantiate(Resources.Load(strMeshName + "/" + strClipFile)) as GameObject;

        Animation anim = go.GetComponent<Animation>();

        if (mAnimation == null)
        {
            mAnimation = this.GetComponent<Animation>();
        }

        // The prefab must carry an Animation with a clip named "app". That clip is added here
        // under the same name before the instance is destroyed.
        mAnimation.AddClip(anim.GetClip("app"), "app");
        Destroy(go);

        HideObject();


        return strModelName;
    }

    public void SetAction(bool Loop, params string[] ActionArray)
    {
        List<string> list = new List<string>();


        // ActionArray[0] is the key and the rest are the actions, so SetAction(false, "walk", "a",
        // "b") stores ["a", "b"] under "walk". A key already present makes Dictionary.Add throw.
        for (int i = 0; ActionArray.Length - 1 > i; i++)
        {
            list.Add(ActionArray[i + 1]);
        }


        if (Loop)
        {
            dic_LoopActionGroup.Add(ActionArray[0], list);
        }
        else
        {
            dic_ActionGroup.Add(ActionArray[0], list);
        }
    }

    public void SetEventState()
    {
        // Clears event playback so PlayAction goes back to pulling actions. bFirstLoop is cleared
        // too, so the next action waits for the current clip to reach fFadeLength.
        EventIdx = -1;
        bPlayEvent = false;
        bFirstLoop = false;
        iRotationIndex = -1;
        Event = string.Empty;
    }
}
