/*
 * Base class for enemies that handles hit points, damage from ray hits, death bookkeeping and two
 * camera-facing markers. Start clones the State prefab, whose "enemy_hp" child is the HP bar, and
 * a detector mark under the "EnemyMark" object, both hidden. Hit lowers hp and shows the bar on
 * the first damaging hit, Update scales the bar, and LateUpdate places the detector mark and, for
 * enemies that called SetEmarker, the countdown markers. Subclasses override Start, Update and
 * OnRayFireHit and call the base versions; callers set isDead themselves, because Dead does not.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public int MaxHP = 50;
	
	protected int hp;
	
	public bool isHPBarShow = true;
	
	protected bool isExtra;
	public bool IsExtra
	{
		get { return isExtra; }
		set { isExtra = value; }
	}

	protected bool isDead;
	public bool IsDead
	{
		get { return isDead; }
		set { isDead = value; }
	}

    public bool isInvincible;
    public bool IsInvincible
    {
        get { return isInvincible; }
        set { isInvincible = value; }
    }
    public void SetInvincible( bool _val )
    {
        isInvincible = _val;
    }

    /// <summary>
    /// Read only by UpdateEnemyMarker, which does nothing while it is false.
    /// </summary>
    public bool isDetecting;
    /// <summary>
    /// Half-extent, in local units, of the strip the detector mark is pinned to; see
    /// UpdateEnemyMarker.
    /// </summary>
    private float detectorLimit = 0.7f;

    /// <summary>
    /// Point the detector mark aims at. Start snapshots the position once, and subclasses such as
    /// Claw refresh it.
    /// </summary>
    protected Vector3 enemyMarkVec;

    private GameObject objEnemyMark;
    private Renderer[] renderersEnemyMark;
    Animator animatorEnemyMark;

    protected GameObject objEnemyState;
    private GameObject hpBar;

	protected virtual void Start()
	{
        // The enemy's parent object gets the "Enemy" tag; an enemy without a parent keeps its own
        // tag.
        if (transform.parent != null)
            transform.parent.tag = "Enemy";

		hp = MaxHP;

        objEnemyState = (GameObject)Object.Instantiate(Resources.Load("Enemy/State"), new Vector3(0, 0, 0), Quaternion.identity);
        objEnemyState.transform.parent = gameObject.transform;
        objEnemyState.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        objEnemyState.SetActive(false);

        // The State prefab must have a child named "enemy_hp"; Update scales its x.
        hpBar = objEnemyState.transform.Find("enemy_hp").gameObject;


        objEnemyMark = (GameObject)Object.Instantiate(Resources.Load("UI/Prefab/UI_enemy_detector"), new Vector3(0, 10, 0), Quaternion.identity);
        // A scene object named "EnemyMark" must exist. Every detector mark is parented under it,
        // so the local coordinates in UpdateEnemyMarker are in its space.
        GameObject objEnemyMarkGroup = GameObject.Find("EnemyMark");
        objEnemyMark.transform.parent = objEnemyMarkGroup.transform;

        animatorEnemyMark = objEnemyMark.GetComponent<Animator>();
        renderersEnemyMark = objEnemyMark.GetComponentsInChildren<Renderer>();
        objEnemyMark.SetActive(false);
        enemyMarkVec = new Vector3(transform.position.x, transform.position.y, transform.position.z);


        // isEmarker is reset here, so SetEmarker only takes effect when it is called after this
        // base Start.
        isEmarker = false;
        onceActiveEnemyMark = false;
        onceShowEnemyMark = false;
        onceHideEnemyMark = false;
    }

    #region Emarker
    
    protected Transform emarkerTrs;
    private bool isEmarker;
    private GameObject emarker_start;
    private bool emarker_start_once;
    private GameObject emarker_3;
    private bool emarker_3_once;
    private GameObject emarker_2;
    private bool emarker_2_once;
    private GameObject emarker_1;
    private bool emarker_1_once;
    private GameObject emarker_0;
    private bool emarker_0_once;
    private float emarkerTimer;
    private bool isEmarkerPlaying;

    /// <summary>
    /// Clones five scene objects found by name, each starting hidden, and parents them under
    /// "EmarkerGroup"; all of these names must exist in the scene.
    /// </summary>
    protected void SetEmarker() // 이 함수에 있는 것들을 start에 넣어도 되나, 변수 활용을 수월하게 하기 위해서 이렇게하였다.
    {
        isEmarker = true;

        emarkerTrs = transform;

        emarker_start = (GameObject)Object.Instantiate(GameObject.Find("emarker"), new Vector3(0, 0, 0), Quaternion.identity);
        emarker_start.SetActive(false);

        emarker_3 = (GameObject)Object.Instantiate(GameObject.Find("UI_emarker_2"), new Vector3(0, 0, 0), Quaternion.identity);
        emarker_3.SetActive(false);

        emarker_2 = (GameObject)Object.Instantiate(GameObject.Find("UI_emarker_3"), new Vector3(0, 0, 0), Quaternion.identity);
        emarker_2.SetActive(false);

        emarker_1 = (GameObject)Object.Instantiate(GameObject.Find("UI_emarker_4"), new Vector3(0, 0, 0), Quaternion.identity);
        emarker_1.SetActive(false);

        emarker_0 = (GameObject)Object.Instantiate(GameObject.Find("UI_emarker_5"), new Vector3(0, 0, 0), Quaternion.identity);
        emarker_0.SetActive(false);
        

        GameObject objEmarkerGroup = GameObject.Find("EmarkerGroup");
        emarker_start.transform.parent = objEmarkerGroup.transform;
        emarker_3.transform.parent = objEmarkerGroup.transform;
        emarker_2.transform.parent = objEmarkerGroup.transform;
        emarker_1.transform.parent = objEmarkerGroup.transform;
        emarker_0.transform.parent = objEmarkerGroup.transform;
    }

    #endregion



	void Hit(Transform _trs)
	{
        // Damage is the player's current damage value and is skipped while invincible, but the hit
        // sound plays either way. hp is not clamped and can drop below zero.
        if (!isInvincible)
        {
            hp -= Global.Instance.compPlayer.damage;

            // isDamaged makes the HP bar appear only on the first damaging hit, and only when
            // isHPBarShow is set; it is never reset here.
            if (!isDamaged)
            {
                isDamaged = true;

				if(isHPBarShow)
				{
					objEnemyState.SetActive(true);
				}
            }
        }

		SoundBank.Instance.PlaySoundOneShot( "enemy", "general_actor_hit" );
	}

	protected bool isDamaged;

	protected void Dead(bool isSound = true)
	{
        // Only non-extra enemies add to EnemyManager's dead count. Both marker objects are
        // destroyed, plus the five emarker clones when SetEmarker was used.
        if (!isExtra)
        {
            EnemyManager.Instance.AddDeadCount();
        }

        Destroy(objEnemyMark);
        Destroy(objEnemyState);

        if (isEmarker) // 추후 Emarker가 있는 에너미가 죽으면 삭제하는 모션이 생길경우 이부분이 필요함.
        {
            Destroy(emarker_start);
            Destroy(emarker_3);
            Destroy(emarker_2);
            Destroy(emarker_1);
            Destroy(emarker_0);
        }
    }

    public virtual void Kill( bool isSound = true )
    {
        isDead = true;

        Dead( isSound );
        this.animation.Stop();
		
        // Destroys the whole parent group, so the enemy must have a parent.
        Destroy(transform.parent.gameObject);
    }

    protected virtual void OnRayFireHit(GameObject _col)
	{
        Hit(_col.transform);
	}

    protected virtual void Update()
    {
        if (!isDead)
        {
            // Emarker
            if (isEmarker && isEmarkerPlaying)
            {
                // The countdown timer only runs between PlayEmarker and the final stage.
                emarkerTimer += Time.deltaTime;
            }

            // Casting both values to float keeps the ratio fractional: hp 20 of MaxHP 50 gives
            // 0.4, where integer division would give 0.
            float hpRate = (float)hp / (float)MaxHP;
            hpBar.transform.localScale = new Vector3(hpRate, hpBar.transform.localScale.y, hpBar.transform.localScale.z);

            if (isHPBarShow)
            {
                objEnemyState.transform.LookAt(Global.Instance.objCameraRight.transform);
            }
        }

    }
    

    void LateUpdate() // Emarker가 Lookat방식으로 작동하고있으므로 Update 에서 사용하면 Emarker의 Lookat이 적용되지 않는다.
    {
        if (isDead != true)
        {
            // Inactive objects skip all marker updates.
            if (this.gameObject.activeInHierarchy == false)
                return;

            if (isEmarker)
            {
                UpdateEmarker();
            }

            UpdateEnemyMarker();
        }
    }

    /// <summary>
    /// 적이 즉시 Emarker을 실행하며 Emarker이 나올 준비가되있으면 실행된다.
    /// </summary>
    private void PlayEmarker()
    {
        // Restarts the countdown by zeroing the timer, clearing every stage flag and stage object,
        // and switching the detector animator to In; UpdateEmarker then shows the stages one by
        // one.
        SoundBank.Instance.PlaySoundOneShot("enemy", "emarker_app");

        isEmarkerPlaying = true;
        emarkerTimer = 0;

        emarker_start_once = false;
        emarker_3_once = false;
        emarker_2_once = false;
        emarker_1_once = false;
        emarker_0_once = false;

        emarker_start.SetActive(false);
        emarker_3.SetActive(false);
        emarker_2.SetActive(false);
        emarker_1.SetActive(false);
        emarker_0.SetActive(false);

        animatorEnemyMark.SetBool("In", true);
        animatorEnemyMark.SetBool("Out", false);
    }

    private bool onceShowEnemyMark;
    /// <summary>
    /// ShowEnemyMark and HideEnemyMark each clear the other's flag, so renderers are toggled only
    /// when visibility actually changes, not every frame.
    /// </summary>
    private void ShowEnemyMark()
    {
        onceHideEnemyMark = false;
        if (!onceShowEnemyMark)
        {
            onceShowEnemyMark = true;

            foreach (Renderer obj in renderersEnemyMark)
            {
                obj.enabled = true;
            }
        }
    }

    private bool onceHideEnemyMark;
    private void HideEnemyMark()
    {
        onceShowEnemyMark = false;
        if (!onceHideEnemyMark)
        {
            onceHideEnemyMark = true;

            foreach (Renderer obj in renderersEnemyMark)
            {
                obj.enabled = false;
            }
        }
    }

    private bool onceActiveEnemyMark;
    private void ActiveEnemyMark()
    {
        // The mark is activated once and never deactivated here; hiding works through its
        // renderers instead.
        if (!onceActiveEnemyMark)
        {
            onceActiveEnemyMark = true;
            objEnemyMark.SetActive(true);
        }
    }

    private void UpdateEnemyMarker()
    {
        if (isDetecting)
        {
            ActiveEnemyMark();

            // Puts the mark 3 units from the right camera toward enemyMarkVec, then reads its
            // position in the EnemyMark parent's local space.
            Vector3 enemyPos = enemyMarkVec;
            Vector3 toEnemy = enemyPos - Global.Instance.objCameraRight.transform.position;
            Vector3 dir = toEnemy.normalized;
            Vector3 markPos = Global.Instance.objCameraRight.transform.position + dir * 3;

            objEnemyMark.transform.position = markPos;

            objEnemyMark.transform.LookAt(Global.Instance.objCameraRight.transform);

            // Beyond 1.5 to either side, the mark is pinned to that side at x = ±0.7 and z = 2,
            // with y clamped to ±0.7, and the right-side one is turned 180 degrees. For example,
            // local (2.1, 1.2, 1.0) becomes (0.7, 0.7, 2) and is shown. Inside ±1.5 it is hidden.
            if (objEnemyMark.transform.localPosition.x > 1.5f)
            {
                ShowEnemyMark();

                objEnemyMark.transform.localEulerAngles = new Vector3(0, 0, 0);
                objEnemyMark.transform.Rotate(0, 180, 0);

                float y = objEnemyMark.transform.localPosition.y;

                if (y > detectorLimit) { y = detectorLimit; }
                else if (y < -detectorLimit) { y = -detectorLimit; }

                objEnemyMark.transform.localPosition = new Vector3(detectorLimit, y, 2);
            }
            else if (objEnemyMark.transform.localPosition.x < -1.5f)
            {
                ShowEnemyMark();

                objEnemyMark.transform.localEulerAngles = new Vector3(0, 0, 0);
                objEnemyMark.transform.Rotate(0, 0, 0);

                float y = objEnemyMark.transform.localPosition.y;

                if (y > detectorLimit) { y = detectorLimit; }
                else if (y < -detectorLimit) { y = -detectorLimit; }

                objEnemyMark.transform.localPosition = new Vector3(-detectorLimit, y, 2);
            }
            else
            {
                HideEnemyMark();
            }


            // Only a mark hidden above can still have a negative z, because the pinned cases set z
            // to 2. Such a mark is shown on the side given by the sign of x: (0.4, -0.2, -2.5)
            // becomes (0.7, -0.2, 2) on the right, and x = 0 goes to the left.
            if (objEnemyMark.transform.localPosition.z < 0)
            {
                if (objEnemyMark.transform.localPosition.x >= -1.5f && objEnemyMark.transform.localPosition.x <= 0)
                {
                    ShowEnemyMark();

                    objEnemyMark.transform.localEulerAngles = new Vector3(0, 0, 0);
                    objEnemyMark.transform.Rotate(0, 0, 0);

                    float y = objEnemyMark.transform.localPosition.y;

                    if (y > detectorLimit) { y = detectorLimit; }
                    else if (y < -detectorLimit) { y = -detectorLimit; }

                    objEnemyMark.transform.localPosition = new Vector3(-detectorLimit, y, 2);
                }
                else if (objEnemyMark.transform.localPosition.x > 0 && objEnemyMark.transform.localPosition.x <= 1.5f)
                {
                    ShowEnemyMark();

                    objEnemyMark.transform.localEulerAngles = new Vector3(0, 0, 0);
                    objEnemyMark.transform.Rotate(0, 180, 0);

                    float y = objEnemyMark.transform.localPosition.y;

                    if (y > detectorLimit) { y = detectorLimit; }
                    else if (y < -detectorLimit) { y = -detectorLimit; }

                    objEnemyMark.transform.localPosition = new Vector3(detectorLimit, y, 2);
                }
            }
        }
    }

    /// <summary>
    /// Emarker를 수행하는 함수
    /// </summary>
    private void UpdateEmarker()
    {
        // Stages appear by elapsed time: the start marker at once, then 0.5, 1.0, 1.5 and 2
        // seconds, the last ending playback and switching the animator to Out. Because the checks
        // run as an else-if chain from the top, a frame jump from 0.4 to 1.2 shows the 1.0 stage
        // and never shows the 0.5 one.
        if (isEmarkerPlaying)
        {
            if (!emarker_start_once)
            {
                emarker_start_once = true;
                emarker_start.SetActive(true);
            }

            if (emarkerTimer >= 2)
            {
                if (!emarker_0_once)
                {
                    emarker_0_once = true;
                    emarker_0.SetActive(true);
                    isEmarkerPlaying = false;

                    animatorEnemyMark.SetBool("In", false);
                    animatorEnemyMark.SetBool("Out", true);
                }
            }
            else if (emarkerTimer >= 1.5f)
            {
                if (!emarker_1_once)
                {
                    emarker_1_once = true;
                    emarker_1.SetActive(true);

                }
            }
            else if (emarkerTimer >= 1.0f)
            {
                if (!emarker_2_once)
                {
                    emarker_2_once = true;
                    emarker_2.SetActive(true);


                }
            }
            else if (emarkerTimer >= 0.5f)
            {
                if (!emarker_3_once)
                {
                    emarker_3_once = true;
                    emarker_3.SetActive(true);
                }
            }
        }

        // Placement runs every frame, even when not playing, so stages already shown keep
        // following the enemy.
        Vector3 enemyPos = emarkerTrs.position;
        Vector3 toEnemy = enemyPos - Global.Instance.objCameraRight.transform.position;
        Vector3 dir = toEnemy.normalized;
        Vector3 markPos = Global.Instance.objCameraRight.transform.position + dir * 3;

        emarker_start.transform.position = markPos;
        emarker_3.transform.position = markPos;
        emarker_2.transform.position = markPos;
        emarker_1.transform.position = markPos;
        emarker_0.transform.position = markPos;

        Transform Target = Global.Instance.objCameraRight.transform;
        emarker_start.transform.LookAt(Target);
        emarker_3.transform.LookAt(Target);
        emarker_2.transform.LookAt(Target);
        emarker_1.transform.LookAt(Target);
        emarker_0.transform.LookAt(Target);

        // Zeroing the local angles after LookAt replaces the rotation LookAt set, leaving each
        // marker aligned with EmarkerGroup.
        emarker_start.transform.localEulerAngles = new Vector3(0, 0, 0);
        emarker_3.transform.localEulerAngles = new Vector3(0, 0, 0);
        emarker_2.transform.localEulerAngles = new Vector3(0, 0, 0);
        emarker_1.transform.localEulerAngles = new Vector3(0, 0, 0);
        emarker_0.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
}
