/*
 * Runs the last probe of its group. After 3 s it plays dialogues 15 and 16, opens mission 5 and
 * calls StartProcess(). A clicked hit while processing clears isProcess, plays the sequence1
 * camera and walk_probe, calls DestroyProbe(5.0f), and then asks SequenceManager to move on.
 */
using UnityEngine;
using System.Collections;

public class probe_ev2_8 : Probe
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
        StartCoroutine("CoRoutine_probe_ev2_8");
    }
    IEnumerator CoRoutine_probe_ev2_8()
    {
        // Fixed waits total 6.0 s (3 + 0.5 + 0.5 + 2), plus the intervals of dialogues 15 and 16.
        yield return new WaitForSeconds(3f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(15);
		UIManager.Instance.OpenDialogue(15);
		while (mDialogueTimer < mDialogueDelay)
		{
            mDialogueTimer += Time.deltaTime;

			// 다이얼로그 스킵
            if (UIManager.Instance.IsSkipped)
			{
				// Zeroing both values ends the wait after this frame's yield, since 0 < 0 is
				// false.
				mDialogueTimer = 0f;
				mDialogueDelay = 0f;
			}
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(16);
		UIManager.Instance.OpenDialogue(16);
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

        UIManager.Instance.OpenMission(5);

        yield return new WaitForSeconds(2f);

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

        // isProcess is cleared first, so only the first clicked hit runs the steps below.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

			// 씬 2로 이동 카메라 실행
			this.sequence1.PlayCamera();

			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(5.0f);

            // GoNextSequence runs in the same call, right after DestroyProbe(5.0f) returns.
            SequenceManager.Instance.GoNextSequence();
        }
        else
            return;
    }
}
