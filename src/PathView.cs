/*
 * Draws a trail of arrow sprites along the iTweenPath on the same object. ShowArrow places them
 * one by one, HideArrow deactivates them one by one, and DestroyArrow removes them and closes the
 * probe move UI. Start must run first, since it allocates the fixed slots all three index. Arrows
 * left in those slots are moved and reactivated on the next show.
 */
using UnityEngine;
using System.Collections;

public class PathView : MonoBehaviour
{
	public float fMeshSize = 10;
	private float fPathLength;
	private bool bChaingSign;

	Vector3[] Point;
	GameObject Arrow;
	GameObject[] ArrowMark;
	int m_nMeshCount;
	int sign = 1;
	/// <summary>
	/// Delay between successive arrows, so a 40-arrow trail takes 2 seconds to appear or disappear.
	/// </summary>
	static float m_fWaitTime = 0.05f;
	/// <summary>
	/// The array has 40 fixed slots, so a longer path gets 40 arrows spread along it.
	/// </summary>
	static int m_nMaxMeshCount = 40;


	// Use this for initialization
	void Start()
	{
		ArrowMark = new GameObject[m_nMaxMeshCount];
	}

	public void HidePathView()
	{
		StartCoroutine(HideArrow());
	}


	public void DestroyPathView(float fTime = 0)
	{
		StartCoroutine(DestroyArrow(fTime));
	}

	IEnumerator DestroyArrow(float fTime)
	{
		yield return new WaitForSeconds(fTime);

		// Uses the count from the latest ShowArrow, so slots filled by an earlier, longer show are
		// left alone.
		for (int i = 0; i < m_nMeshCount; ++i)
		if (ArrowMark[i])
			Destroy(ArrowMark[i]);

		// Hides this object's parent before clearing the current probe name and closing the move
		// UI.
		transform.parent.gameObject.SetActive(false);


		ProbeManager.Instance.SetCurrentProbeName("");
		UIManager.Instance.CloseProbeMove();

		yield return null;
	}


	IEnumerator HideArrow()
	{
		for (int j = 0; j < m_nMeshCount; ++j)
		{
			if (ArrowMark[j])
				ArrowMark[j].gameObject.SetActive(false);
			yield return new WaitForSeconds(m_fWaitTime);
		}
		yield return null;
	}

	public void ShowPathView()
	{
		StartCoroutine(ShowArrow());
	}

	IEnumerator ShowArrow()
	{
		Point = GetComponent<iTweenPath>().nodes.ToArray();
		Arrow = Resources.Load("Arrow_New/arrow_sprite") as GameObject;



		fPathLength = iTween.PathLength(Point);
		// Truncated toward zero: a 95-unit path with size 10 gives 9 arrows, and a path shorter
		// than fMeshSize gives none; at most m_nMaxMeshCount.
		int nMeshCount = Mathf.Min((int)(fPathLength / fMeshSize), m_nMaxMeshCount);
		m_nMeshCount = nMeshCount;

		Vector3 NextPoint = new Vector3(0, 0, 0);
		Vector3 Direction = new Vector3(0, 0, 0);
		for (int i = 0; i < nMeshCount; ++i)
		{
			// Arrow i sits at fraction i/n of the path; with n = 9 the last arrow is at 8/9 and
			// faces the path end at 9/9.
			Vector3 ArrowPoint = iTween.PointOnPath(Point, (float)i / (float)nMeshCount);
			if (i < nMeshCount)
				NextPoint = iTween.PointOnPath(Point, (float)(i + 1) / (float)nMeshCount);
			
			if (ArrowMark[i])
			{
				ArrowMark[i].gameObject.SetActive(true);
				ArrowMark[i].transform.position = ArrowPoint;
			}
			else
			{
				ArrowMark[i] = Instantiate(Arrow, ArrowPoint, Quaternion.identity) as GameObject;

			}
			if (i < nMeshCount)
			{
				Direction = NextPoint - ArrowPoint;
				ArrowMark[i].transform.LookAt(NextPoint);
				// LookAt aims the forward axis at the next point; the extra 90° about x then turns
				// the sprite relative to that direction.
				ArrowMark[i].transform.rotation *= Quaternion.Euler(90, 0, 0);
			}


			yield return new WaitForSeconds(m_fWaitTime);
		}
		yield return null;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

}
