/*
 * Runs a probe's scripted lead-in and its click response. ExecuteCoroutine starts a coroutine that
 * waits 1.5 s, shows dialogues 26, 27 and 28 in turn (each held for its interval or until
 * skipped), opens mission 13, and after 2 s calls StartProcess(). The two timer fields are shared
 * by all three waits and reset before each one. While isProcess is true, a clicked ray hit clears
 * it, plays the sequence2 camera and the walk_probe animation, and calls DestroyProbe(1.0f).
 */
using UnityEngine;
using System.Collections;

public class probe_bt7_20 : Probe
{
    /// <summary>
    /// Counts seconds since the current dialogue opened. It is reset to 0 before each of the three
    /// dialogue waits, so the stages never overlap.
    /// </summary>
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
        // The coroutine is started by name, so this string must match the method name below
        // exactly. Renaming only one of them leaves nothing running.
        StartCoroutine("CoRoutine_probe_bt7_20");
    }
    IEnumerator CoRoutine_probe_bt7_20()
    {
        // Start

        yield return new WaitForSeconds(1.5f);

        mDialogueTimer = 0f;
        // The loop below waits this many seconds, adding one frame's deltaTime per pass. For
        // example, with an interval of 3.0 at about 0.0167 s per frame, the timer passes 3.0 after
        // roughly 180 frames. An interval of 0 or less skips the loop without yielding.
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(26);
        UIManager.Instance.OpenDialogue(26);
        while (mDialogueTimer < mDialogueDelay)
        {
            mDialogueTimer += Time.deltaTime;

            // 다이얼로그 스킵
            if (UIManager.Instance.IsSkipped)
            {
                // Zeroing both values makes the check 0 < 0 false, so the loop ends after the
                // yield below. A skip therefore still costs one frame.
                mDialogueTimer = 0f;
                mDialogueDelay = 0f;
            }

            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        mDialogueTimer = 0f;
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(27);
        UIManager.Instance.OpenDialogue(27);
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
        mDialogueDelay = UIManager.Instance.GetDialogueInterval(28);
        UIManager.Instance.OpenDialogue(28);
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

        // The fixed waits before StartProcess add up to 5.0 s (1.5 + 0.5 × 3 + 2.0), on top of the
        // three dialogue intervals.
        UIManager.Instance.OpenMission(13);

        yield return new WaitForSeconds( 2.0f );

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

        // isProcess is cleared first, so a later hit fails this check and takes the else path
        // unless something sets the flag again.
        if (isProcess && isClicked)
        {
            // 실행시만 호출될 수 있게.
            isProcess = false;

            // 씬 1 이동 카메라 실행
            this.sequence2.PlayCamera();

            PlayerManager.Instance.PlayYuheiAnimation("walk_probe");

            this.DestroyProbe(1.0f);
        }
        else
            return;
    }
}
