/*
 * Cling is an extra enemy with an emarker and no HP bar, so its death is not counted by
 * EnemyManager. A lethal ray hit stops its animation and destroys its parent group at once.
 */
using UnityEngine;

public class Cling : Enemy
{
    private GameObject moveEffect;

    void Start()
    {
        tag = "Cling";
        base.Start();

        // SetEmarker has to follow base.Start, which clears isEmarker.
        SetEmarker(); // Emarker 설정

        isHPBarShow = false; // Cling does not have an HP bar.
        isExtra = true; // Cling is not a general enemy.

        moveEffect = Resources.Load("Enemy/cling_move_effect") as GameObject;
    }

    void OnRayFireHit(GameObject _col)
    {
        base.OnRayFireHit(_col);

        if ( isDead == false &&
             hp <= 0 )
        {
            isDead = true;
            Dead(true);

            SoundBank.Instance.PlaySoundOneShot("enemy", "cling_dwn");
            
            animation.Stop();

            ParticleManager.Instance.PlayHitExp_s(_col.transform.position);
            
            Destroy(transform.parent.gameObject);
        }
    }
}
