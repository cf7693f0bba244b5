/*
 * Drives a ghost enemy on top of the Enemy base. It finds skeleton bones by path, keeps the
 * ragdoll bodies kinematic while alive, and turns its aim bone toward the player each frame. A hit
 * tilts the aim bone for a moment, and the hit that brings hp to zero or below releases the
 * ragdoll and pushes it away from the camera. About 2.1 seconds later, the ghost leaves
 * ActorManager's list and its parent object is destroyed, or hidden for extras. PlayFakeSpit fires
 * a bullet angled 5 to 8 degrees off the camera in both pitch and yaw.
 */
using UnityEngine;

public class Ghost : Enemy {

    /// <summary>
    /// Every rigidbody in the hierarchy, gathered once in Start; kinematic while alive and released
    /// on death.
    /// </summary>
    Rigidbody[]                 rigidbodys; // for dead
    Transform                   rootAimObject;
    public bool                 isAimBlending = true;
    public Transform            aimObject;
    Transform                   headObject;
    Transform                   neckObject;
    Transform                   spineObject;
    Transform                   locSpitObject;
    /// <summary>
    /// Seconds since the last hit; aim tracking resumes once this reaches 0.1.
    /// </summary>
    float                       hitRotateDelay = 0;
    float                       hitRotate;
    GameObject                  bullet;
    GameObject                  spitEffect;
    /// <summary>
    /// Death countdown that starts at 2.0 and falls by 0.5 per second once dead. Cleanup runs when
    /// it reaches 0.95, after (2.0 - 0.95) / 0.5 = 2.1 seconds.
    /// </summary>
    float                       alpha = 2.0f;
    /// <summary>
    /// onceCorpse and isDestroy both stop the cleanup in Update from running a second time.
    /// </summary>
    bool                        onceCorpse = false;
    bool                        isDestroy = false;
    bool                        OnceInit = false;
    void Start () {
        this.tag = "Ghost";

        // Enemy
        base.Start();
        SetEmarker();

        // flags
        onceCorpse = false;

        // Head State UI
        objEnemyState.transform.localPosition = new Vector3(0.0f, 20.0f, 0.0f);// for Enemy HP Billboard

        // These paths must match the model's bone hierarchy exactly, since Transform.Find returns
        // null for a wrong path.
        rootAimObject = transform.Find("root/top/Bip001/root_aim");
        aimObject = transform.Find("root/top/Bip001/root_aim/aim");
        headObject = transform.Find("root/top/Bip001/root_aim/aim/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Head");
        neckObject = transform.Find ("root/top/Bip001/root_aim/aim/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck");
        spineObject = transform.Find("root/top/Bip001/root_aim/aim/Bip001 Spine");
        locSpitObject = headObject.FindChild("loc_spit");

        // for enemy emarker
        emarkerTrs = spineObject.transform;

        // Kinematic bodies follow the animation instead of falling, until OnRayFireHit releases
        // them.
        rigidbodys = GetComponentsInChildren<Rigidbody>();
        foreach (var obj in rigidbodys) {
            obj.isKinematic = true;
        }

        // -- spit
        bullet = Resources.Load("Enemy/ghost_bullet") as GameObject;
        spitEffect = Resources.Load("Enemy/ghost_muzzle") as GameObject;
	}

    GameObject FindRagdollCoreParent(GameObject obj)
    {
        if(obj.transform.parent != null) 
        {

        }
        return null;
    }
    /// <summary>
    /// Walks up the parents until one is named as a thigh or clavicle bone and returns it, or
    /// returns null at the root. The starting object itself is never tested, only its ancestors.
    /// </summary>
    GameObject FindCoreParent (GameObject obj)
    {
        if (obj.transform.parent != null) {
            if(obj.transform.parent.name == "Bip001 L Thigh") return obj.transform.parent.gameObject;
            if(obj.transform.parent.name == "Bip001 R Thigh") return obj.transform.parent.gameObject;
            if(obj.transform.parent.name == "Bip001 L Clavicle") return obj.transform.parent.gameObject;
            if(obj.transform.parent.name == "Bip001 R Clavicle") return obj.transform.parent.gameObject;

            return FindCoreParent(obj.transform.parent.gameObject);
        }
        return null;
    }
    /// <summary>
    /// Rotates the aim bone by hitRotate degrees, depending on where the hit part sits. With no
    /// matching core bone it pitches only; a core bone at local z of -0.1 or below rotates by (h,
    /// -h, -h), one at 0.1 or above by (h, h, h), and one in between gets no rotation. With
    /// hitRotate at -5 and z of 0.2, the bone turns by (-5, -5, -5).
    /// </summary>
    void SetHitRotateEffect (GameObject gameObj)
    {
        // Core에 해당 하는 오브젝트 찾치
        GameObject targetObj = FindCoreParent(gameObj);

        if(targetObj == null){
            aimObject.Rotate(hitRotate, 0, 0);
        }
        else if (targetObj.transform.localPosition.z <= -0.1f) {
            aimObject.Rotate(hitRotate, -hitRotate, -hitRotate);
        }
        else if (targetObj.transform.localPosition.z >= 0.1f) {
            aimObject.Rotate(hitRotate, hitRotate, hitRotate);
        }
    }
    void OnRayFireHit (GameObject _col)
    {
        // Enemy
        base.OnRayFireHit(_col);

		hitRotate = -5.0f;
        // hitRotate is set first because SetHitRotateEffect reads the field. The delay reset after
        // it pauses aim tracking for 0.1 seconds, so the tilt is not overwritten at once.
        SetHitRotateEffect(_col);

        // After Hit
        hitRotateDelay = 0;

        // Ragdoll 처리
        if (!isDead && hp <= 0) {
            // isDead is set first, so later hits skip this block and the ragdoll is released only
            // once.
            isDead = true;
            Dead(true);
            SoundBank.Instance.PlaySoundOneShot("enemy", "gst_dwn");
            // Stopping the legacy animation leaves the bones to the rigidbodies released below.
            animation.Stop();

            // breakpoint
            CharacterJoint joint = _col.GetComponent<CharacterJoint>();
            if (joint != null) {
                // Near-zero break limits let the joint on the hit part break under the forces
                // added below.
                joint.breakForce = 0.1f;
                joint.breakTorque = 0.1f;
            }

            // add force for a shooter
            Camera cam = null;
            Global.Instance.compOVRCameraController.GetCamera(ref cam);
            Transform camTrs = cam.transform;
            // Each body gets 200 forward and 300 up along the camera's axes, pushing the ragdoll
            // away from the shooter; the hit part then gets an extra 250 forward and 500 up.
            foreach (var obj in rigidbodys) {
                obj.isKinematic = false;
                obj.AddForce(camTrs.forward * 200.0f, ForceMode.Force);
                obj.AddForce(camTrs.up * 300.0f, ForceMode.Force);
            }

            // last one
            
            _col.rigidbody.AddForce(camTrs.forward * 250.0f, ForceMode.Force);
            _col.rigidbody.AddForce(camTrs.up * 500.0f, ForceMode.Force);

            // PE - Exp
            ParticleManager.Instance.PlayHitExp(_col.transform.position);
        }


    }

    void Update () {

        // Enemy
        base.Update();

        // The marker point sits 15 units above the object's origin.
        enemyMarkVec = new Vector3(transform.position.x, transform.position.y + 15.0f, transform.position.z);

        // normal
        // add rotation
        if(!isDead){

            hitRotateDelay += Time.deltaTime;

            // aim rotation blending
            // 목표물 바라보기
            if(isAimBlending) UpdateAimBlending();
        }
        // dead
        else { 
            alpha -= Time.deltaTime / 2;

            // The object is removed from ActorManager before Destroy or deactivation acts on the
            // parent. RemoveObject is given the root, so the entry only goes if the root was the
            // object registered with AddObject.
            if(alpha <= 0.95f && !isDestroy && !onceCorpse) {
                onceCorpse = true;
                ParticleManager.Instance.PlayCorpse(spineObject.transform.position);
                SoundBank.Instance.PlaySoundOneShot("140916", "enemy_corpout");
                // delete from list object
                ActorManager.Instance.RemoveObject(transform.root.gameObject);

                // Destroy Object
                if (!IsExtra) {
                    Destroy(transform.parent.gameObject);
                }
                else {
                    // Extras are only deactivated, so the object stays in the scene.
                    transform.parent.gameObject.SetActive(false);
                }

                isDestroy = true;
            }
        }
    }
    /// <summary>
    /// Turns the aim bone toward the player, then keeps only the yaw, so the ghost turns about the
    /// vertical axis without tilting. It waits until 0.1 seconds after the last hit so the hit tilt
    /// stays visible.
    /// </summary>
    void UpdateAimBlending ()
    {
        // Look Target
        Vector3 lookTarget = Global.Instance.objPlayer.transform.position;

        // aim angle
        if(hitRotateDelay >= 0.1f) {
            aimObject.LookAt(lookTarget);

            aimObject.eulerAngles = new Vector3(0, aimObject.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Spawns a bullet at the spit locator aimed at the right camera, then adds 5 to 8 degrees of
    /// pitch and of yaw, each with a random sign, so its heading never lines up with the camera.
    /// Roll is random. For example, pickX 2 with minusX -6.3 adds -6.3 to the x angle.
    /// </summary>
    void PlayFakeSpit ()
    {
        PlaySpitEffect();

        GameObject bulletObject = (GameObject) Instantiate( bullet, locSpitObject.position, Quaternion.identity);
        bulletObject.transform.LookAt (Global.Instance.objCameraRight.transform.position);  
        
        float plusX = Random.Range (5.0f, 8.0f);
        float minusX = Random.Range (-8.0f, -5.0f);
        // Random.Range with ints excludes the upper bound, so pickX and pickY are 1 or 2, picking
        // the positive or negative offset evenly.
        int pickX = Random.Range(1,3);
        
        float plusY = Random.Range (5.0f, 8.0f);
        float minusY = Random.Range (-8.0f, -5.0f);
        int pickY = Random.Range(1,3);

        float offsetX=0f;
        float offsetY=0f;


        if(pickX==1)
            offsetX = plusX;
        else
            offsetX = minusX;

        if(pickY==1)
            offsetY = plusY;
        else
            offsetY = minusY;

        float roll = Random.Range (-360.0f, 360.0f);

        bulletObject.transform.localEulerAngles = new Vector3 (bulletObject.transform.localEulerAngles.x + offsetX, bulletObject.transform.localEulerAngles.y + offsetY, roll);
        // A bullet still alive after 5 seconds is destroyed.
        Destroy (bulletObject, 5);
    }

    void PlaySpitEffect ()
    {
        GameObject eff = (GameObject)Instantiate( spitEffect, new Vector3(0, 0, 0), Quaternion.identity);
        // Parenting to the spit locator and zeroing the local position keeps the muzzle effect on
        // the head as it moves; the effect is destroyed after 3 seconds.
        eff.transform.parent = locSpitObject;
        eff.transform.localPosition = new Vector3(0, 0, 0);
        Destroy (eff, 3);
    }

    /// <summary>
    /// Plays "gst_atk1" from the "enemy" bank; play_gst_atk2 does the same for "gst_atk2".
    /// </summary>
    void play_gst_atk1()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "gst_atk1");
    }

    void play_gst_atk2()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "gst_atk2");
    }
}
