/*
 * Stores action rows in a two-level dictionary, keyed first by mesh name and then by action name.
 * One lookup with both keys returns the row for an animation clip, its attack timing and its
 * visual and sound effect settings. Rows are only added through AddActionTable and read back with
 * GetActionTable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionTableManager {

    Dictionary<string, Dictionary<string, ActionTable>> dic_ATB;

    public ActionTableManager()
    {
        dic_ATB = new Dictionary<string, Dictionary<string, ActionTable>>();
    }

    public void AddActionTable(string MeshName,string ActionName,int AttackStyle,string AnimationClip,bool bAttack,float AttackFrame,int maxVisualEffect,string VEffectName,Vector3 effectPosition,float VeffectFrame,int maxSoundEffect,
                               string SEffectName, float SeffectFrame)
    {
        ActionTable at = new ActionTable();
        Dictionary<string, ActionTable> dic_in_Action = new Dictionary<string, ActionTable>();

        at.strMeshName = MeshName;
        at.ActionDesc.AttackStyle = AttackStyle;
        at.ActionDesc.strAnimationClip = AnimationClip;
        at.ActionDesc.bAttack = bAttack;
        at.ActionDesc.fAttackFrame = AttackFrame;

        at.VEffectDesc.nMaxCount = maxVisualEffect;
        at.VEffectDesc.strEffectName = VEffectName;
        at.VEffectDesc.vecPosition = effectPosition;
        at.VEffectDesc.fVeffect = VeffectFrame;
        
        at.SEffectDesc.nMaxCount = maxSoundEffect;
        at.SEffectDesc.strSoundEffectName = SEffectName;
        at.SEffectDesc.fSeffect = SeffectFrame;

        dic_in_Action.Add(ActionName, at);

        // The inner dictionary made above is stored only when the mesh is new. For a known mesh,
        // the row goes into its existing map, and an action name already there makes Add throw
        // ArgumentException.
        if (dic_ATB.ContainsKey(MeshName))
        {
            dic_ATB[MeshName].Add(ActionName, at);
        }
        else
        {
            dic_ATB.Add(MeshName, dic_in_Action);
        }
    }

    public ActionTable GetActionTable(string MeshName, string ActionName)
    {
        if(MeshName.Equals("ghost"))
        {
            
        }
        // Both keys are matched case-sensitively, and a missing mesh or action throws
        // KeyNotFoundException rather than returning null.
        return dic_ATB[MeshName][ActionName];
    }
}
