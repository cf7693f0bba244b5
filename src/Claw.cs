/*
 * Claw enemy that hangs its HP state object on a bone named "loc_hp" and keeps the enemy marker
 * five units below that bone. A lethal ray hit marks it dead once, plays a death clip chosen by
 * clawType and destroys the parent group after 0.8 seconds.
 */
using UnityEngine;

public class Claw : Enemy {

    private Transform locHPBoneTrs;

    public enum ClawType
    {
        A, B, C, Other
    };
    
    public Claw.ClawType clawType = Claw.ClawType.Other;

    protected override void Start()
	{
		tag = "Claw";
		base.Start();
        
        locHPBoneTrs = FindLocHPBone();
        // base.Start must already have created objEnemyState before it is moved onto the bone.
        objEnemyState.transform.parent = locHPBoneTrs;
        objEnemyState.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

    private Transform FindLocHPBone()
    {
        Transform trs = transform.Find("root");

        // Follows the first child from "root" 77 times in all, so the hierarchy must be at least
        // that deep or GetChild throws.
        for (int i = 0; i < 76; ++i )
        {
            trs = trs.GetChild(0);
        }
        trs = trs.GetChild(0);
        trs = trs.Find("loc_hp");

        return trs;
    }
    
    protected override void OnRayFireHit(GameObject _col)
    {
        base.OnRayFireHit(_col);

        if ( isDead == false &&
             hp <= 0 )
        {
            isDead = true;
            Dead(true);

            SoundBank.Instance.PlaySoundOneShot("enemy", "claw_dwn");

            ParticleManager.Instance.PlayHitExp(_col.transform.position);

            // ClawType.Other plays no death clip.
            switch (clawType)
            {
                case ClawType.A:
                    animation.Play("A_dwn_d");
                    break;

                case ClawType.B:
                    animation.Play("B_dwn_d");
                    break;

                case ClawType.C:
                    animation.Play("C_dwn_d");
                    break;
            }

            Destroy(transform.parent.gameObject, 0.8f);
        }
    }
    protected override void Update()
    {
        base.Update();
        // Set after base.Update and read by Enemy.LateUpdate in the same frame, replacing the
        // position snapshot that Enemy.Start took.
        enemyMarkVec = new Vector3(locHPBoneTrs.position.x, locHPBoneTrs.position.y - 5, locHPBoneTrs.position.z);
    }

    #region Play Sound Events
    void play_claw_grw()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "claw_grw");
    }
    void play_claw_mov()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "claw_mov");
    }
    void play_claw_atk()
    {
        SoundBank.Instance.PlaySoundOneShot("enemy", "claw_atk");
    }
    #endregion
}
