using UnityEngine;
using System.Collections;

/// <summary>
/// Door probe of the fourth event: dialogue 59 plays, and a click shows message 3 and hands off to
/// probe_ev4_17.
/// </summary>
public class probe_ev4_16 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;

    // Use this for initialization
    void Start()
    {
        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        renderers.Add(transform.FindChild("Object027").gameObject.renderer);
        renderers.Add(transform.FindChild("Object028").gameObject.renderer);

        // 프로브 컴포넌트. 없으면 프로브 매니저에서 만들어줌...
        boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(1.11f, -1.18f, -0.04f);
		boxCollider.size = new Vector3(2f, 33.64f, 32.21f);

        // 처음에는 프로브 실행하지 않도록 disable.
        boxCollider.enabled = false;		

        // 공통 설정 실질적인 Start()
        base.Start();

		// The hero is put into the idle pose when this object starts, before any dialogue plays.
		PlayerManager.Instance.PlayYuheiAnimation("idle_probe");
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev4_16");
    }
    IEnumerator CoRoutine_probe_ev4_16()
    {
		mDialogueTimer = 0f;
		mDialogueDelay = UIManager.Instance.GetDialogueInterval(59);
		UIManager.Instance.OpenDialogue(59);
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

        UIManager.Instance.OpenMission(9);
        
        yield return new WaitForSeconds(2.5f);
        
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

			UIManager.Instance.OpenMessage(3, 1);

            UIManager.Instance.CloseMission();

            ProbeManager.Instance.StartProbe("probe_ev4_17", 0);
        }
        else
            return;
    }
}
