using UnityEngine;

/// <summary>
/// Moves straight along its local forward at 100 units per second, using the aim set at spawn.
/// </summary>
public class GhostBullet : MonoBehaviour {
    // Update is called once per frame

    void Update () {
        transform.Translate (0, 0, Time.deltaTime * 100.0f);
    }
}
