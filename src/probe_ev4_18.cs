using UnityEngine;
using System.Collections;

/// <summary>
/// A door opened by a single mesh, with no marker, through a collider added here and centred on the
/// object.
/// </summary>
public class probe_ev4_18 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        renderers.Add(transform.FindChild("Object037").gameObject.renderer);

        // 프로브 컴포넌트. 없으면 프로브 매니저에서 만들어줌...
        boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0f, 0f, 0f);
		boxCollider.size = new Vector3(9.99f, 14.27f, 11.26f);

        // 처음에는 프로브 실행하지 않도록 disable.
        boxCollider.enabled = false;		

        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev4_18");
    }
    IEnumerator CoRoutine_probe_ev4_18()
    {
		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(25);
		UIManager.Instance.OpenDialogue(25);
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

        UIManager.Instance.OpenMission(11);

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

			UIManager.Instance.OpenMessage(1, 0);

            OutlineOff();

            // The camera is stopped before the door opens.
            this.sequence2.StopCamera(0f);

            ProbeManager.Instance.StartProbe("probe_ev4_19", 0);

			// The door animation is played on the object named probe_ev4_16, which means that
			// object has to still be in the scene.
			ObjectManager.Instance.PlayObjectAnimation("probe_ev4_16", "door_02_open");

            UIManager.Instance.CloseMission();

            // The collider is turned off so the door can't be clicked again while this script
            // stays in the scene.
            BoxCollider boxProbe = collider as BoxCollider;
            boxProbe.enabled = false;
           
        }
        else
            return;
    }
}
