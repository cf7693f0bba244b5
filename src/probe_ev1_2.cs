using UnityEngine;
using System.Collections;

/// <summary>
/// Object that becomes clickable half a second after it starts, and hands off to probe_ev1_3 once
/// it is clicked.
/// </summary>
public class probe_ev1_2 : Probe
{
	// Use this for initialization
	void Start ()
    {
        // 디폴트로 지정된 renderer 추가.
		renderers.Add(this.renderer);		
		// 공통 설정 실질적인 Start()
		base.Start();

		// The marker is raised three units after the base setup, because base.Start() is where the
		// marker is placed.
		objProbeMarker.transform.Translate(0, 3f, 0);
	}
	
	// 프로브가 갖는 개별적 루틴.
	public override void ExecuteCoroutine()
	{
		StartCoroutine("CoRoutine_probe_ev1_2");
	}
	IEnumerator CoRoutine_probe_ev1_2()
	{
		// Start

		yield return new WaitForSeconds(0.5f);

		// 프로브 실행.
		this.StartProcess();

		yield return null;
	}
	
	// Update is called once per frame
	void Update ()
    {
        base.Update();

        if (isProcess)
        {
			
        }
	}

    private void OnRayProbeHit(bool isClicked)
    {
        base.OnRayProbeHit(isClicked);

        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

			// The camera is stopped at once so that the next probe's scene begins from a still
			// view.
			sequence1.StopCamera(0f);
			ProbeManager.Instance.StartProbe("probe_ev1_3", 0);

			// Destroy takes effect at the end of the frame, so the calls below still run in this
			// call.
			Destroy(this.gameObject);

			UIManager.Instance.OpenVisualMessage(0);

			UIManager.Instance.CloseMission();

			StopCoroutine("CoRoutine_Lab_Event1_Probe2");
        }
        else
            return;
    }
}
