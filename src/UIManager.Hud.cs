/*
 * UIManager builds the crosshair and HUD widgets, switches them between probe and battle modes,
 * and loads its popup tables from XML. Init must run before any other call here: it loads the
 * popup sounds, instances the crosshair prefabs under CrosshairGroup and the HUD prefabs under the
 * HUD's HudGroup, then reads four XML resources and passes each objective sprite to AddMission.
 * The mode methods drive every widget through its Animator's "Out" bool: true plays it out, false
 * plays it in. OpenProbeUI and OpenBattleUI also set whether the player may shoot and clear or
 * start the particles.
 */
using System.Xml;
using System.Globalization;
using UnityEngine;

public partial class UIManager : MonoBehaviour
{
    private GameObject objCrosshairGroup;
    private GameObject objHudGroup;

    private GameObject objBattleCrosshair;
    private Animator animBattleCrosshair;

    private GameObject objTargetCrossHair;
    private Animator animTargetCrossHair;

    // Probe
    private GameObject objProbeCrosshair;
    private Animator animProbeCrosshair;
    private GameObject objMoveCrosshair;
    private Animator animMoveCrosshair;

    private GameObject objProbeHand;
    private Animator animProbeHand;

    private GameObject objProbeInform;
    private Animator animProbeInform;

    // Battle
    private GameObject objBattleHud;
    private Animator animBattleHud;

    // Probe
    private GameObject objProbeHud;
    private Animator animProbeHud;

    private GameObject objHudBlackout;



    private void InitProbeUI()
    {
        // CrosshairGroup is searched across the scene by name, which only sees active objects;
        // HudGroup must be a direct child of the HUD object that Global holds. If either is
        // missing, the .gameObject call throws.
        objCrosshairGroup = GameObject.Find("CrosshairGroup").gameObject;
        objHudGroup = Global.Instance.objHUD.transform.FindChild("HudGroup").gameObject;

        // Probe
        objProbeCrosshair = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_probe_normal");
        animProbeCrosshair = objProbeCrosshair.GetComponent<Animator>();

        objBattleCrosshair = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_battle");
        animBattleCrosshair = objBattleCrosshair.GetComponent<Animator>();

        objTargetCrossHair = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_target");
        animTargetCrossHair = objTargetCrossHair.GetComponent<Animator>();

        objMoveCrosshair = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_probe_move");
        animMoveCrosshair = objMoveCrosshair.GetComponent<Animator>();

        objProbeHand = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_probe_hand");
        animProbeHand = objProbeHand.GetComponent<Animator>();

        objProbeInform = AddUIObject(objCrosshairGroup, "UI/Prefab/UI_crosshair_probe_inform");
        animProbeInform = objProbeInform.GetComponent<Animator>();

        // Battle
        objBattleHud = AddUIObject(objHudGroup, "UI/Prefab/UI_hud_full");
        animBattleHud = objBattleHud.GetComponent<Animator>();

        // Probe
        objProbeHud = AddUIObject(objHudGroup, "UI/Prefab/UI_hud_full_p");
        animProbeHud = objProbeHud.GetComponent<Animator>();
    }

    public void OpenProbeUI()
    {
        // Probe mode shows the crosshair group at full scale; OpenBattleUI halves it to 0.5 on
        // each axis.
        objCrosshairGroup.transform.localScale = new Vector3(1f, 1f, 1f);

        // Only widgets already active in the hierarchy are told to play out, so the first switch
        // into a mode leaves unshown widgets alone.
        if (objBattleCrosshair.activeInHierarchy == true)
            animBattleCrosshair.SetBool("Out", true);

        if (objBattleHud.activeInHierarchy == true)
            animBattleHud.SetBool("Out", true);

        objProbeCrosshair.SetActive(true);
        animProbeCrosshair.SetBool("Loop", true);

        objProbeHud.SetActive(true);
        animProbeHud.SetBool("Out", false);

        // Shooting is turned off through PlayerManager while probing, and the battle particles are
        // cleared.
        PlayerManager.Instance.SetShootable(false);
        ParticleManager.Instance.CleanParticles();
    }

    public void OpenBattleUI()
    {
        objCrosshairGroup.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        if (objProbeCrosshair.activeInHierarchy == true)
            animProbeCrosshair.SetBool("Out", true);

        if (objProbeHud.activeInHierarchy == true)
            animProbeHud.SetBool("Out", true);

        objBattleCrosshair.SetActive(true);
        animBattleCrosshair.SetBool("Out", false);

        objBattleHud.SetActive(true);
        animBattleHud.SetBool("Out", false);

        PlayerManager.Instance.SetShootable(true);
        // The lock-on sound plays every time battle mode opens, even if it was already open.
        SoundBank.Instance.PlaySoundOneShot("140916", "enemy_lockon");
        ParticleManager.Instance.StartParticles();
    }

    public void ChangeProbeUIHand()
    {
        // The hand, inform and move variants each replace the normal probe crosshair: the normal
        // one plays out, and the variant is activated and played in. ChangeProbeUINormal undoes
        // any of them.
        if (objProbeCrosshair.activeInHierarchy == true)
            animProbeCrosshair.SetBool("Out", true);

        objProbeHand.SetActive(true);
        animProbeHand.SetBool("Out", false);
    }

    public void ChangeProbeUIInform()
    {
        if (objProbeCrosshair.activeInHierarchy == true)
            animProbeCrosshair.SetBool("Out", true);

        objProbeInform.SetActive(true);
        animProbeInform.SetBool("Out", false);
    }

    public void ChangeProbeUIMove()
    {
        if (objProbeCrosshair.activeInHierarchy == true)
            animProbeCrosshair.SetBool("Out", true);

        objMoveCrosshair.SetActive(true);
        animMoveCrosshair.SetBool("Out", false);
    }

    public void ChangeProbeUINormal()
    {
        if (objProbeHand.activeInHierarchy == true)
            animProbeHand.SetBool("Out", true);

        if (objProbeInform.activeInHierarchy == true)
            animProbeInform.SetBool("Out", true);

        if (objMoveCrosshair.activeInHierarchy == true)
            animMoveCrosshair.SetBool("Out", true);

        // The normal crosshair plays back in only if it is still active; the variants stay active
        // after playing out.
        if (objProbeCrosshair.activeInHierarchy == true)
            animProbeCrosshair.SetBool("Out", false);
    }

    public void PlayTargetUI()
    {
        // The target crosshair is activated on demand. Its layer 0 state restarts from the
        // beginning only when it has not begun (time 0) or has finished (time 1 or more). For
        // example, a call at 0.4 leaves it running, and a call at 1.2 restarts it.
        if (objTargetCrossHair.active == false)
            objTargetCrossHair.SetActive(true);

        if (animTargetCrossHair.GetCurrentAnimatorStateInfo(0).normalizedTime == 0f || animTargetCrossHair.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            animTargetCrossHair.Play(0, -1, 0f);
        }
    }

    public void Update()
    {
    }

    private void InitSound()
    {
        // The five popup clips come from Resources; if a path is missing, that field stays null.
        acDialogue = (AudioClip)Resources.Load("Sound/SE_general/General/popup_dialogue", typeof(AudioClip));
        acObjective = (AudioClip)Resources.Load("Sound/SE_general/General/popup_objective", typeof(AudioClip));
        acMessage1 = (AudioClip)Resources.Load("Sound/SE_general/General/popup_system", typeof(AudioClip));
        acMessage2 = (AudioClip)Resources.Load("Sound/SE_general/General/popup_system_buzzer", typeof(AudioClip));
        acVisualMessage = (AudioClip)Resources.Load("Sound/SE_general/General/popup_visual", typeof(AudioClip));
    }

    private void InitHudBlackout()
    {
        // This needs objHudGroup, so it has to run after InitProbeUI.
        objHudBlackout = AddUIObject(objHudGroup, "UI/Prefab/hud_blackout");
    }

    public void OpenHudBlackout()
    {
        objHudBlackout.SetActive(true);
    }
    
    public void Init()
    {
        // Order matters: InitProbeUI sets objHudGroup for the blackout, and the XML loads come
        // after InitPopup because visual messages are parented to objPopupGroup.
        InitSound();
        InitProbeUI();
        InitPopup();
        InitHudBlackout();


        // The first argument picks the case in LoadDataFromXml: 0 dialogue, 1 message, 2 visual
        // message, 3 tutorial.
        LoadDataFromXml(0, "XML/UI/Dialogue");
        LoadDataFromXml(1, "XML/UI/Message");
        LoadDataFromXml(2, "XML/UI/VisualMessage");
        LoadDataFromXml(3, "XML/UI/Tutorial");

        // Each sprite's index in the loaded array becomes its mission id.
        missionSprites = Resources.LoadAll<Sprite>("UI/HUD/Popup/Objective/UI_objective_text");

        for (int i = 0; i < missionSprites.Length; i++)
        {
            AddMission(i, missionSprites[i]);
        }
    }

    private XmlDocument LoadXml(string xmlName)
    {
        // A missing resource gives null; the caller then only logs and loads nothing.
        TextAsset xmlTa = (TextAsset)Resources.Load(xmlName, typeof(TextAsset));

        if (xmlTa == null)
        {
            Debug.Log("Sequence::InitActorFromXML()");
            return null;
        }
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlTa.text);

        return xmlDoc;
    }

    private void LoadDataFromXml(int DataType, string xmlName)
    {
        XmlDocument xmlDoc = LoadXml(xmlName);

        if (xmlDoc != null)
        {
            // The expected shape is document, then root element, then one element per entry, then
            // one element per field. Nodes with no children, such as an XML declaration, are
            // skipped.
            XmlNode rootNode = xmlDoc;

            foreach (XmlNode node in rootNode.ChildNodes)
            {
                if (node.ChildNodes.Count != 0)
                {
                    foreach (XmlNode xnode in node.ChildNodes)
                    {
                        // Fields are positional: the text of each field element is stored in
                        // document order, so the XML must list them in the order the cases below
                        // read them.
                        string[] strIn = new string[xnode.ChildNodes.Count];
                        int count = 0;

                        foreach (XmlNode tnode in xnode)
                        {
                            strIn[count] = tnode.FirstChild.Value;
                            count++;
                        }

                        switch (DataType)
                        {
                            case 0:
                                // Dialogue fields are id, name, text, interval, skiptime and
                                // voicetime; the numbers are read with a dot, whatever the culture.
                                AddDialogue(int.Parse(strIn[0]), strIn[1], strIn[2], float.Parse(strIn[3], CultureInfo.InvariantCulture), float.Parse(strIn[4], CultureInfo.InvariantCulture), float.Parse(strIn[5], CultureInfo.InvariantCulture));
                                break;
                            case 1:
                                // A message is an id, a string and a number.
                                AddMessage(int.Parse(strIn[0]), strIn[1], float.Parse(strIn[2], CultureInfo.InvariantCulture));
                                break;
                            case 2:
                                // A visual message names a prefab path in field 1, which is
                                // instanced under the popup group. Field 3 is an "x,y,z" offset it
                                // is moved by, and field 2 is a string passed on with it.
                                GameObject obj = AddUIObject(objPopupGroup, strIn[1]);
                                obj.transform.Translate(StringToVector3(strIn[3]));

                                AddVisualMessage(int.Parse(strIn[0]), obj, strIn[2]);
                                break;
                            case 3:
                                // A tutorial entry is an id, a string and two numbers.
                                AddTuto(int.Parse(strIn[0]), strIn[1], float.Parse(strIn[2], CultureInfo.InvariantCulture), float.Parse(strIn[3], CultureInfo.InvariantCulture));
                                break;
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("LoadDataFromXML");
        }
    }

    private Vector3 StringToVector3(string strVec)
    {
        Vector3 vecIn;
        vecIn = new Vector3();

        // For example, "0.5,-1,2" gives (0.5, -1, 2). Parts after the third are ignored, and fewer
        // than three parts throws.
        string[] strSplit = strVec.Split(',');
        vecIn.x = float.Parse(strSplit[0], CultureInfo.InvariantCulture);
        vecIn.y = float.Parse(strSplit[1], CultureInfo.InvariantCulture);
        vecIn.z = float.Parse(strSplit[2], CultureInfo.InvariantCulture);

        return vecIn;
    }
}
