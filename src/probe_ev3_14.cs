using UnityEngine;
using System.Collections;

/// <summary>
/// Door probe with no marker that plays dialogue 52 and mission 3, the same content as probe_ev2_6.
/// </summary>
public class probe_ev3_14 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 렌더러 넣어줌. 
        renderers.Add(transform.FindChild("Object038").gameObject.renderer);
        // The renderers are added before base.Start() so that the base setup includes them in the
        // outline.
        renderers.Add(transform.FindChild("Object039").gameObject.renderer);

        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev3_14");
    }
    IEnumerator CoRoutine_probe_ev3_14()
    {
		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(52);
		UIManager.Instance.OpenDialogue(52);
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

        UIManager.Instance.OpenMission(3);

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

			OutlineOff();

			UIManager.Instance.OpenMessage(0, 1);

			// A click here starts probe_ev2_7, the same next step that probe_ev2_6 uses.
			ProbeManager.Instance.StartProbe("probe_ev2_7", 0);

            UIManager.Instance.CloseMission();
		}
		else
			return;
    }
}
