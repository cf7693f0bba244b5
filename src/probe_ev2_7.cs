/*
 * Drives a probe on a three-part model. Start registers the body, head and IDcard renderers and
 * lifts the marker. The coroutine waits 3 s, plays dialogues 12 and 13, opens mission 4 and calls
 * StartProcess(). A clicked hit while processing turns the outline off, shows visual message 1,
 * drops the three renderers, starts probe_ev2_6 with 1, destroys the marker and the IDcard child,
 * and closes the mission.
 */
using UnityEngine;
using System.Collections;

public class probe_ev2_7 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 렌더러 넣어줌. 
        renderers.Add(transform.FindChild("NPC_researcher01_Body").gameObject.renderer);
        // The order body, head, IDcard matters. RemoveRange(0, 3) in OnRayProbeHit takes the first
        // three entries, and these are exactly these three only if the list held nothing before
        // them.
        renderers.Add(transform.FindChild("NPC_researcher01_Head").gameObject.renderer);
        renderers.Add(transform.FindChild("IDcard").gameObject.renderer);

        // 공통 설정 실질적인 Start()
        base.Start();

		// This runs after base.Start(). Translate with no space argument moves the marker 5 units
		// along its own local up axis.
		objProbeMarker.transform.Translate(0, 5f, 0);
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev2_7");
    }
    IEnumerator CoRoutine_probe_ev2_7()
    {
        yield return new WaitForSeconds(3f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(12);
		UIManager.Instance.OpenDialogue(12);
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
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(13);
        UIManager.Instance.OpenDialogue(13);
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

        UIManager.Instance.OpenMission(4);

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

			UIManager.Instance.OpenVisualMessage(1);

            // The renderers are dropped before the IDcard object is destroyed, so the list does
            // not keep a renderer of a destroyed object.
            renderers.RemoveRange(0, 3);

            ProbeManager.Instance.StartProbe("probe_ev2_6", 1);

            Destroy(objProbeMarker);
            // This must come after RemoveRange, because it destroys one of the three objects whose
            // renderers were just removed.
            Destroy(transform.FindChild("IDcard").gameObject);

            UIManager.Instance.CloseMission();            
        }
        else
            return;
    }
}
