using UnityEngine;
using System.Collections;

/// <summary>
/// Probe with no marker: the outline falls on two child meshes, and the box collider added here is
/// what receives the click.
/// </summary>
public class probe_ev3_12 : Probe
{
    private float mDialogueTimer;
    private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        renderers.Add(transform.FindChild("Object031").gameObject.renderer);
        renderers.Add(transform.FindChild("Object032").gameObject.renderer);

        // 프로브 컴포넌트. 없으면 프로브 매니저에서 만들어줌...
        boxCollider = gameObject.AddComponent<BoxCollider>();
		// The box is centred on the object and is only three units deep.
		boxCollider.center = new Vector3(0f, 0f, 0f);
		boxCollider.size = new Vector3(33.4f, 31.8f, 3f);

        // 처음에는 프로브 실행하지 않도록 disable.
        boxCollider.enabled = false;		

        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev3_12");
    }
    IEnumerator CoRoutine_probe_ev3_12()
    {
		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(55);
		UIManager.Instance.OpenDialogue(55);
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

			UIManager.Instance.OpenMessage(2, 1);

            UIManager.Instance.CloseMission();
            
            // 씬 1 이동 카메라 실행
            this.sequence2.PlayCamera();
        }
        else
            return;
    }
}
