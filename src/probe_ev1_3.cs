/*
 * Runs a probe lead-in that waits 3 s, then plays dialogues 10 and 11, opens mission 2, and shows
 * tutorial 0, each wait ending at its interval or on skip. After that it calls StartProcess().
 * Once processing is on, a clicked hit clears isProcess, plays the sequence1 camera and the
 * walk_probe animation, and calls DestroyProbe(4.0f).
 */
using UnityEngine;
using System.Collections;

public class probe_ev1_3 : Probe
{
    private float mDialogueTimer;
    private float mDialogueDelay;

	// Use this for initialization
	void Start ()
    {
		// 공통 설정 실질적인 Start()
		base.Start();
	}
	
	// 프로브가 갖는 개별적 루틴.
	public override void ExecuteCoroutine()
	{
		StartCoroutine("CoRoutine_probe_ev1_3");
	}
	IEnumerator CoRoutine_probe_ev1_3()
	{
		// Start

		yield return new WaitForSeconds(3.0f);

		mDialogueTimer = 0f;
		// The same timer fields are reused for every wait. IsSkipped zeroes both, and 0 < 0 ends
		// the loop.
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(10);
		UIManager.Instance.OpenDialogue(10);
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
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(11);
		UIManager.Instance.OpenDialogue(11);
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

		// Fixed waits total 7.0 s (3.0 + 0.5 + 0.5 + 2.5 + 0.5), plus both dialogue intervals and
		// the tutorial interval.
		UIManager.Instance.OpenMission(2);

		yield return new WaitForSeconds(2.5f);

		// 설명 시작!!
		mDialogueTimer = 0f;
		// The tutorial wait reuses the dialogue timer fields. Its length comes from
		// GetTutoInterval rather than GetDialogueInterval, but it follows the same skip rule.
		mDialogueDelay = UIManager.Instance.GetTutoInterval(0);
		UIManager.Instance.OpenTuto(0);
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

        // Clearing isProcess before anything else means a repeated click takes the else path.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

			// 씬 1 이동 카메라 실행
			this.sequence1.PlayCamera();
			
			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(4.0f);
        }
        else
            return;
    }
}
