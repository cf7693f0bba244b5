using UnityEngine;

/// <summary>
/// One action of a mesh: the clip it plays, how it attacks, and the visual and sound effects that go
/// with it. ActionTableManager fills it and Actor reads the clip name.
/// </summary>
public class ActionTable
{
    public struct ActionDescription
    {
        public int AttackStyle;
        public string strAnimationClip;
        public bool bAttack;
        public float fAttackFrame;
    }

    public struct VisualEffectDescription
    {
        public int nMaxCount;
        public string strEffectName;
        public Vector3 vecPosition;
        public float fVeffect;
    }

    public struct SoundEffectDescription
    {
        public int nMaxCount;
        public string strSoundEffectName;
        public float fSeffect;
    }

    public string strMeshName;

    public ActionDescription ActionDesc;
    public VisualEffectDescription VEffectDesc;
    public SoundEffectDescription SEffectDesc;
}
