/*
 * Component that holds a slot index; Unity requires a CSUISkillSlot on the same GameObject, and
 * its Awake does nothing.
 */
using WeldaNix;
using Helpers;
using Network;
using UnityEngine;
using UnityEngine.Events;
using Lua;
using VELNOZO;
using Framework;
using CSG;
using ConfigData;

[RequireComponent(typeof(CSUISkillSlot))]
public class SkillSlotCollector : MonoBehaviour
{

    //当前数据Index
    public int slotIndex;

    void Awake()
    {
        
    }
}
