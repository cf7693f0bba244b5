using UnityEngine;
using System.Collections;

/// <summary>
/// First object of the first event: it has no dialogue and becomes clickable 3.5 seconds after it
/// starts.
/// </summary>
public class probe_ev1_1 : Probe
{
	// Use this for initialization
	void Start ()
    {
		// 공통 설정 실질적인 Start()
		base.Start();
	}
	
	// 프로브가 갖는 개별적 루틴.
	public override void ExecuteCoroutine()
	{
		StartCoroutine("CoRoutine_probe_ev1_1");
	}
	IEnumerator CoRoutine_probe_ev1_1()
	{
		// Start

		yield return new WaitForSeconds(3.5f);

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

			// 씬 1 이동 카메라 실행
			this.sequence1.PlayCamera();
			
			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            // The six second delay keeps the probe alive while the sequence1 camera move and the
            // walk play.
            this.DestroyProbe(6.0f);
        }
        else
            return;
    }
}
