using UnityEngine;
using System.Collections;

/// <summary>
/// Plays dialogue 60 and mission 12, then moves the camera on a click.
/// </summary>
public class probe_ev4_19 : Probe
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
        StartCoroutine("CoRoutine_probe_ev4_19");
    }
    IEnumerator CoRoutine_probe_ev4_19()
    {
        // The 3.5 second wait lets the previous door and camera beat finish before the dialogue
        // opens.
        yield return new WaitForSeconds(3.5f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(60);
		UIManager.Instance.OpenDialogue(60);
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
        
        UIManager.Instance.OpenMission(12);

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

        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

            // 씬 2 이동 카메라 실행
            this.sequence2.PlayCamera();

			PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            // The three second delay keeps the probe alive while the camera move and the walk
            // begin.
            this.DestroyProbe(3.0f);
        }
        else
            return;
    }
}
