/*
 * Runs a probe lead-in that waits 3 s, plays dialogues 17 and 18, opens mission 7, and calls
 * StartProcess() after a further 3.5 s. A clicked hit while processing clears isProcess, plays the
 * sequence2 camera and walk_probe, calls DestroyProbe(6.0f), and closes the mission.
 */
using UnityEngine;
using System.Collections;

public class probe_ev3_13 : Probe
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
        StartCoroutine("CoRoutine_probe_ev3_13");
    }
    IEnumerator CoRoutine_probe_ev3_13()
    {
        yield return new WaitForSeconds(3f);

		mDialogueTimer = 0f;
		// The loop adds deltaTime each frame until it reaches this interval. For example, an
		// interval of 2.0 at 30 fps ends after about 60 frames. An interval of 0 or less skips the
		// loop with no frame waited.
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(17);
		UIManager.Instance.OpenDialogue(17);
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

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(18);
		UIManager.Instance.OpenDialogue(18);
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

        UIManager.Instance.OpenMission(7);

        // Fixed waits total 7.5 s (3 + 0.5 + 0.5 + 3.5), plus both dialogue intervals.
        yield return new WaitForSeconds(3.5f);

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

        // Clearing isProcess at once stops repeated clicks from replaying the camera and the
        // destroy.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

            // 씬 2 이동 카메라 실행
            this.sequence2.PlayCamera();

			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(6.0f);

            UIManager.Instance.CloseMission();
        }
        else
            return;
    }
}
