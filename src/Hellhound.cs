/*
 * Drives a hellhound enemy on top of the Enemy base, with the same death cycle as Ghost but no aim
 * tracking or hit tilt. The HP display is parented to a locator on the head bone, and that locator
 * is also the marker point. The hit that brings hp to zero or below plays the explosion, releases
 * every rigidbody and pushes it away from the camera. About 2.1 seconds later, the hound leaves
 * ActorManager's list and its parent is destroyed, or hidden for extras.
 */
using UnityEngine;

public class Hellhound : Enemy {
    Rigidbody[]                 rigidbodys; // for dead

    Transform                   objLocHP;
    float                       alpha = 2.0f;
    bool                        onceCorpse = false;
    bool                        isDestroy = false;
    bool                        OnceInit = false;
    void Start () {
        this.tag = "Hellhound";

        // Enemy
        base.Start();
        SetEmarker();

        // Head State UI
        objLocHP = transform.Find("root/top/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Spine3/Bip001 Neck/Bip001 Head/loc_hp");
        // Parenting to the head locator makes the HP display follow the head. Translate then lifts
        // it 5 units along its own up axis, since Translate defaults to local space.
        objEnemyState.transform.parent = objLocHP;
        objEnemyState.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        objEnemyState.transform.Translate(0.0f, 5.0f, 0.0f);

        // for enemy emarker
        emarkerTrs = objLocHP;

        // Bodies stay kinematic until death, so they follow the animation.
        rigidbodys = GetComponentsInChildren<Rigidbody>();
        foreach (var obj in rigidbodys) {
            obj.isKinematic = true;
        }
	}

    void OnRayFireHit (GameObject _col)
    {
        // Enemy
        base.OnRayFireHit(_col);


        // Ragdoll 처리
        if (!isDead && hp <= 0) {
            // Unlike Ghost, no joint is broken here and the hit part gets no extra force.
            isDead = true;
            Dead(true);
            SoundBank.Instance.PlaySoundOneShot("enemy", "dog_dwn");
            animation.Stop();

            ParticleManager.Instance.PlayHitExp(_col.transform.position);

            // add force for a shooter
            Camera cam = null;
            Global.Instance.compOVRCameraController.GetCamera(ref cam);
            Transform camTrs = cam.transform;
            foreach (var obj in rigidbodys) {
                obj.isKinematic = false;
                obj.AddForce(camTrs.forward * 200.0f, ForceMode.Force);
                obj.AddForce(camTrs.up * 300.0f, ForceMode.Force);
            }
        }
    }

    void Update () {
        // Enemy
        base.Update();

        enemyMarkVec = new Vector3(objLocHP.transform.position.x, objLocHP.transform.position.y, objLocHP.transform.position.z);

        // dead
        if (isDead) {
            // Same countdown as Ghost: from 2.0 at 0.5 per second down to 0.95, about 2.1 seconds.
            alpha -= Time.deltaTime / 2;

            if(alpha <= 0.95f && !isDestroy && !onceCorpse) {
                onceCorpse = true;
                ParticleManager.Instance.PlayCorpse(objLocHP.position);
                SoundBank.Instance.PlaySoundOneShot("140916", "enemy_corpout");
                // delete from list object
                ActorManager.Instance.RemoveObject(transform.root.gameObject);

                // Destroy Object
                if (!IsExtra) {
                    Destroy(transform.parent.gameObject);
                }
                else {
                    transform.parent.gameObject.SetActive(false);
                }

                isDestroy = true;
            }
        }
    }

    void play_dog_app()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "dog_app");
    }

    void play_dog_atk()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "dog_atk");
    }

    void play_dog_dwn()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "dog_dwn");
    }

    void play_dog_grw()
    {
        // Random.Range with ints excludes the upper bound, so rand is 1 or 2, and the growl plays
        // on about half of the calls.
        int rand = Random.Range(1, 3);

        switch(rand)
        {
            case 1:
                break;
            case 2:
                SoundBank.Instance.PlaySoundOneShot("enemy", "dog_grw");
                break;
            case 3:
                break;
        }
    }

    void play_dog_mov()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "dog_mov");
    }
}
