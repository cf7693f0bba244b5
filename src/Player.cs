using UnityEngine;

/// <summary>
/// The player on the object tagged Player. Each frame it casts a ray from the right eye camera
/// along its forward; a press of A or the left mouse button shoots what the ray hits while
/// shootable, and clicks a probe otherwise. Enemies hurt it through their attack events.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Hit points an enemy loses per shot.
    /// </summary>
    public int damage = 10;

    /// <summary>
    /// Seconds between FPS readings on the debug text.
    /// </summary>
    public float updateInterval = 0.5f;

    public bool isDebugText = false;
    public bool isDialogueSkip = false;

    public int hp = 10;

    public NormalBullet normalBullet;

    private bool isShootable = false;
    public bool IsShootable
    {
        get { return isShootable; }
        set { isShootable = value; }
    }

    private RaycastHit hitInfo;
    private bool isGameOver = false;

    public RaycastHit GetHitInfo()
    {
        return hitInfo;
    }

    void Update()
    {
        Camera cam = null;
        Global.Instance.compOVRCameraController.GetCamera(ref cam);

        if (!Physics.Raycast(cam.transform.position, cam.transform.forward, out hitInfo))
            return;

        bool isClicked = Input.GetButtonDown("A") || Input.GetMouseButtonDown(0);
        GameObject hitObject = hitInfo.collider.gameObject;

        if (isShootable)
        {
            if (isClicked)
            {
                hitObject.SendMessageUpwards("OnRayFireHit", hitObject, SendMessageOptions.DontRequireReceiver);

                // The bullet flies from the camera along the aim and stops at the hit.
                normalBullet.gameObject.SetActive(true);
                normalBullet.transform.position = cam.transform.position;
                normalBullet.transform.rotation = cam.transform.rotation;
                normalBullet.Reset(hitInfo.distance, Vector3.forward);
            }
        }
        else if (hitObject.tag == "Probe")
        {
            hitObject.SendMessage("OnRayProbeHit", isClicked, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Every attack shakes the camera; a threat does 0 damage. The game over screen loads once,
    /// when the hit points are gone.
    /// </summary>
    public void Hurt(int _damage)
    {
        Global.Instance.objOVRCamera.GetComponent<CameraVibration>().PlayShake(0.3f, 10.0f, 0.3f);

        hp -= _damage;

        if (hp <= 0 && !isGameOver)
        {
            isGameOver = true;
            AutoFade.LoadLevel("6_Gameover", 0.5f, 0.5f, Color.black);
        }
    }
}
