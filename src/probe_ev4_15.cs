/*
 * Runs a probe lead-in that waits 1.5 s, plays dialogues 20 and 21, opens mission 6 and calls
 * StartProcess(). The two timer fields are shared by both waits and reset before each. A clicked
 * hit while processing clears isProcess, plays the sequence2 camera and walk_probe, and calls
 * DestroyProbe(4.5f).
 */
using UnityEngine;
using System.Collections;

public class probe_ev4_15 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;
    private bool Once_Probe = false;

    // Use this for initialization
    void Start()
    {
        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev4_15");
    }
    IEnumerator CoRoutine_probe_ev4_15()
    {
        yield return new WaitForSeconds(1.5f);

		mDialogueTimer = 0f;
		// Each dialogue wait ends when the summed deltaTime reaches this interval, or one frame
		// after a skip zeroes both fields.
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(20);
		UIManager.Instance.OpenDialogue(20);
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
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(21);
		UIManager.Instance.OpenDialogue(21);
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

        // Fixed waits total 4.5 s (1.5 + 0.5 + 0.5 + 2), plus the intervals of dialogues 20 and
        // 21.
        UIManager.Instance.OpenMission(6);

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

        // Clearing isProcess here means any later click takes the else path.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

            // 씬 2 이동 카메라 실행
            this.sequence2.PlayCamera();

            PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(4.5f);
        }
        else
            return;
    }
}
