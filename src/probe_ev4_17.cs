/*
 * Runs a probe lead-in that waits 4 s, plays dialogues 22 and 23, opens mission 10, and after 2.5
 * s calls StartProcess(). A clicked hit while processing clears isProcess, plays the sequence2
 * camera and walk_probe, and calls DestroyProbe(7.0f).
 */
using UnityEngine;
using System.Collections;

public class probe_ev4_17 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev4_17");
    }
    IEnumerator CoRoutine_probe_ev4_17()
    {
        // Fixed waits total 7.5 s (4.0 + 0.5 + 0.5 + 2.5), plus both dialogue intervals.
        yield return new WaitForSeconds(4.0f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(22);
		UIManager.Instance.OpenDialogue(22);
		while (mDialogueTimer < mDialogueDelay)
		{
			mDialogueTimer += Time.deltaTime;

			// 다이얼로그 스킵
			if (UIManager.Instance.IsSkipped)
			{
				mDialogueTimer = 0f;
				// With both values at 0, the check 0 < 0 fails, so a skip ends the wait after this
				// frame.
				mDialogueDelay = 0f;
			}
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(23);
		UIManager.Instance.OpenDialogue(23);
		while (mDialogueTimer < mDialogueDelay)
		{
			mDialogueTimer += Time.deltaTime;
			
			// 다이얼로그 스킵
			if (UIManager.Instance.IsSkipped)
			{
				mDialogueTimer = 0f;
				mDialogueDelay = 0f;
			}
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        UIManager.Instance.OpenMission(10);

        yield return new WaitForSeconds(2.5f);

        // 프로브 실행.
        this.StartProcess();

        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (isProcess)
        {

        }
    }

    private void OnRayProbeHit(bool isClicked)
    {
        base.OnRayProbeHit(isClicked);

        // isProcess is cleared before the camera starts, so a second click cannot restart it.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

			// 씬 1 이동 카메라 실행
			this.sequence2.PlayCamera();

			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(7.0f);
        }
        else
            return;
    }
}
