/*
 * Crosshair that, each frame, turns toward the player if its name contains "battle" and measures
 * the distance from the player to the player's ray hit point. It plays the target UI when the ray
 * moves onto an enemy whose root differs from that of the previously hit object.
 */
using UnityEngine;

public class CrossHair : MonoBehaviour
{
    GameObject objPlayer;
    Player PlayerScript;

    Vector3 vecBeforePos;

    Transform beforeHitObject;

    float fDist;
    float fAbsDist;
    float yAngle;

    bool bTargeting;

    bool bBattle;

    public float fMinDist = 19.0f;

    public float fMaxDist = 100.0f;

	// Use this for initialization
	void Start ()
    {
        objPlayer = Global.Instance.objPlayer;
        PlayerScript = Global.Instance.objPlayer.GetComponent<Player>();

        if (transform.name.IndexOf("battle") != -1)
        {
            bBattle = true;
        }
        else
        {
            bBattle = false;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {   
        DrawCrossHair();
        Rotation();
        Dist();
        adjustCrosshair();
	}

    void Dist()
    {
        fDist = Vector3.Distance(PlayerScript.GetHitInfo().point, objPlayer.transform.position);

        if (fDist < 0.0f)
        {
            fAbsDist = -fDist;
        }
        else
        {
            fAbsDist = fDist;
        }
    }

    void DrawCrossHair()
    {
        if (bBattle)
        {
            transform.LookAt(objPlayer.transform);
        }
    }

    void Rotation()
    {
        // Moving from a wall onto enemy A, or from A onto enemy B, plays the UI; moving within A
        // does not, because the roots match. While nothing has been recorded yet and the ray is on
        // an enemy, the method returns before recording the hit.
        if (PlayerScript.GetHitInfo().transform.root.tag == "Enemy")
        {
            if (beforeHitObject == null)
                return;

            if (beforeHitObject.root != PlayerScript.GetHitInfo().transform.root)
            {
                bTargeting = true;
            }
        }
        
                
        beforeHitObject = PlayerScript.GetHitInfo().transform;

        if (bTargeting)
        {
            UIManager.Instance.PlayTargetUI();
            bTargeting = false;
        }

    }

    void adjustCrosshair()
    {

    }
    
}
