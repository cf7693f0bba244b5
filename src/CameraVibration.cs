using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera rig: its local position swings around where it stood for the given time, then
/// goes back there. A new shake restarts from the same resting place.
/// </summary>
public class CameraVibration : MonoBehaviour
{
    private Vector3 restPosition;
    private bool isShaking = false;

    private float duration;
    private float speed;
    private float magnitude;

    public void PlayShake(float _duration, float _speed, float _magnitude)
    {
        if (!isShaking)
        {
            restPosition = transform.localPosition;
        }

        duration = _duration;
        speed = _speed;
        magnitude = _magnitude;

        StopCoroutine("CoRoutine_Shake");
        StartCoroutine("CoRoutine_Shake");
    }

    IEnumerator CoRoutine_Shake()
    {
        isShaking = true;

        for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
        {
            // The swing fades out over the duration.
            float damper = 1.0f - elapsed / duration;
            float x = Mathf.Sin(elapsed * speed * 2.0f * Mathf.PI) * magnitude * damper;
            float y = Mathf.Cos(elapsed * speed * 3.0f * Mathf.PI) * magnitude * damper;

            transform.localPosition = restPosition + new Vector3(x, y, 0f);

            yield return null;
        }

        transform.localPosition = restPosition;
        isShaking = false;
    }
}
