/*
 * Wraps a Creature in a WeakPtr, so its transform, entity type and collide-effect flag read as
 * null, eNone or false once the creature is missing or destroyed.
 */
using UnityEngine;
using Common;
using GameLogic;

public class CreaturePtr : WeakPtr<Creature>
{
    public static CreaturePtr emptyptr = new CreaturePtr(null);

    public CreaturePtr(Creature creature) : base(creature)
    {
    }

    public Transform ThisTransform
    {
        get { return IsVaild ? mObject.ThisTransform : null; }
    }

    public ConfigData.eEntityType EntityType
    {
        get { return IsVaild ? mObject.EntityType : ConfigData.eEntityType.eNone; }
    }

    public bool IsEnableCollideEffect
    {
        get { return IsVaild && mObject.IsEnableCollideEffect; }
    }
}
