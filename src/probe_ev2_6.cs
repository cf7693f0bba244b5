using UnityEngine;
using System.Collections;

/// <summary>
/// A door probe with no marker: the outline falls on its two child meshes, and the added box
/// collider is what receives the click.
/// </summary>
public class probe_ev2_6 : Probe
{
	private float mDialogueTimer;
	private float mDialogueDelay;
    // Use this for initialization
    void Start()
    {
        // 마커 렌더러가 없다는 설정..
        isNoMarker = true;

        // FindChild gives null if a child is renamed, and then Start fails at this line.
        renderers.Add(transform.FindChild("Object038").gameObject.renderer);
        renderers.Add(transform.FindChild("Object039").gameObject.renderer);

        // 프로브 컴포넌트. 없으면 프로브 매니저에서 만들어줌...
        boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(1.11f, 1.2f, -0.57f);
        boxCollider.size = new Vector3(2f, 27.8f, 25.86f);

        // 처음에는 프로브 실행하지 않도록 disable.
        boxCollider.enabled = false;		

        // 공통 설정 실질적인 Start()
        base.Start();
    }

    // 프로브가 갖는 개별적 루틴.
    public override void ExecuteCoroutine()
    {
        StartCoroutine("CoRoutine_probe_ev2_6");
    }
    /// <summary>
    /// This routine has no opening wait, unlike the probes that come in after a camera move.
    /// </summary>
    IEnumerator CoRoutine_probe_ev2_6()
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

            // Clicking this hands over to probe_ev2_7 and leaves this object in the scene without
            // destroying it.
            ProbeManager.Instance.StartProbe("probe_ev2_7", 0);

            UIManager.Instance.CloseMission();
        }
        else
            return;
    }
}
