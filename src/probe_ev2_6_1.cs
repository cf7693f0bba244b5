/*
 * Drives a probe that has no marker. Two child renderers are registered, then after 3 s dialogue
 * 14 plays, mission 3 opens, and StartProcess() is called 2 s later. A clicked hit while
 * processing turns the outline off, stops the sequence1 camera, shows message (1, 0), starts
 * probe_ev2_8, sets idle_probe, plays door_00_open on probe_ev2_6, closes the mission and disables
 * this object's collider.
 */
using UnityEngine;
using System.Collections;

public class probe_ev2_6_1 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        // Both children must exist, because .gameObject on a missing child fails. They are added
        // before base.Start() runs the shared setup.
        renderers.Add(transform.FindChild("Object038").gameObject.renderer);
        renderers.Add(transform.FindChild("Object039").gameObject.renderer);

        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev2_6_1");
    }
    IEnumerator CoRoutine_probe_ev2_6_1()
    {
        // Fixed waits total 5.5 s (3 + 0.5 + 2), plus dialogue 14's interval.
        yield return new WaitForSeconds(3f);

		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(14);
		UIManager.Instance.OpenDialogue(14);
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

			this.sequence1.StopCamera(0f);

			UIManager.Instance.OpenMessage(1, 0);

            ProbeManager.Instance.StartProbe("probe_ev2_8", 0);

			PlayerManager.Instance.PlayYuheiAnimation("idle_probe");

			ObjectManager.Instance.PlayObjectAnimation("probe_ev2_6", "door_00_open");

            UIManager.Instance.CloseMission();

            // Disabling the collider keeps it out of physics queries such as raycasts from then
            // on.
            BoxCollider boxProbe = collider as BoxCollider;
            boxProbe.enabled = false;
        }
        else
            return;
    }
}
