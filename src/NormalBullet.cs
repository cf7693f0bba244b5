/*
 * Moves a bullet along a direction with a coroutine and deactivates it once it has covered its
 * life distance.
 */
using UnityEngine;
using System.Collections;

public class NormalBullet : MonoBehaviour
{
	public float fSpeed = 1.0f;
	public float fCurrentDistance = 0.0f;

    public float fLifeDistanceValue
    {
        get { return fLifeDistance; }
        set { fLifeDistance = value; }
    }

	private float fLifeDistance = 100.0f;
	
	private Vector3 dir;

	private bool process = false;

	public void Reset(float _LifeDistance, Vector3 _dir)
	{
		dir = _dir;
		fCurrentDistance = 0.0f;
		fLifeDistance = _LifeDistance;
		process = true;

		// Stopping first keeps a single coroutine moving the bullet. Distance is counted as speed
		// times time, so speed 1 and life 100 end the bullet after about 100 seconds.
		StopCoroutine("CoRoutine_Bullet");
		StartCoroutine("CoRoutine_Bullet");
	}

	IEnumerator CoRoutine_Bullet()
	{
		while(process)
		{
			if(fCurrentDistance > fLifeDistanceValue)
			{
				gameObject.SetActive(false);
				process = false;
			}
			else
			{
				transform.Translate (dir*fSpeed*Time.deltaTime);
				fCurrentDistance += (fSpeed*Time.deltaTime);
			}
			yield return null;
		}
		
		
		yield return null;
	}
}
