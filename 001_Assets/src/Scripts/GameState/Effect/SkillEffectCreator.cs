/*
 * Turns a skill action's configured effect lists into spawned visual effects and hit reactions for
 * a caster and its targets. The two public entry points look up the skillaction and skillconfig by
 * ID, return early for culled or effect-disabled casters, and route to PlaySkillActionEffect_Impl.
 * That method either places a stationary effect through the NonMovement path or spawns an effect
 * object and attaches a movement built by EffectMoveCreator, whose collision and timeout callbacks
 * play hit or arrival effects through PlayerCollideEffect. Hit actions (flash, punch) and hit
 * effects on targets go through PlayHitEffect_Impl, optionally delayed by travel time.
 * PlaySkillActionEffectWithHitEffect records targets in SceneHistory, and PlaySkillActionEffect
 * reads them back to replay hit effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ConfigData;
using UnityCommon;
using Framework;
using AssetBundleBuilder;
using GameEffects;
using GameLogic;

namespace GameState.Effect
{
    /// <summary>
    /// Holds no fields; calls share state only through the GameEffectMgr, SkillModel and
    /// SceneHistory singletons, the passed EntityLookup, and the skillaction object whose
    /// effid_arrive PlaySkillActionEffect changes for the length of one call.
    /// </summary>
    static public class SkillEffectCreator
    {
        /// <summary>
        /// Read from the first element of a hit effect list that has two or more entries; selects
        /// how PlayerCollideEffect places the spawned effect, with eNone and unmatched values
        /// falling to plain placement at the given position.
        /// </summary>
        public enum eHitEffectPositionType
        {
            eNone,
            eGround,
            eFollowGroundNoRotation,
            eFaceToCaseter
        }
        /// <summary>
        /// Read from effid[1]; eFaceToCaseter turns the effect to point from the target toward the
        /// caster, eFaceToTarget from the caster toward the target, anything else leaves the
        /// rotation alone.
        /// </summary>
        public enum eEffectFaceType
        {
            eNone,
            eFaceToCaseter,
            eFaceToTarget,
        }
        /// <summary>
        /// Each int in hitact is cast to SkillHitAction; values other than eFlash and ePunch are
        /// ignored, and a duplicated value plays its action once per occurrence.
        /// </summary>
        private static void PlayHitAct_Impl(List<int> hitact, Creature cc, CreaturePtr caster)
        {
            // The flash is shown unless the caster is invalid or a player hits a player or carried
            // entity; a monster hitting a player flashes, a player hitting a player does not.
            bool iCasterNeedShow = true;
            if (caster.IsVaild)
            {
                if (cc.EntityType == eEntityType.ePlayer || cc.EntityType == eEntityType.eBeCarry)
                {
                    if (caster.EntityType == eEntityType.ePlayer)
                    {
                        iCasterNeedShow = false;
                    }
                }
            }
            else
            {
                iCasterNeedShow = false;
            }
            for (int index = 0; index < hitact.Count; ++index)
            {
                SkillHitAction act = (SkillHitAction)hitact[index];
                switch (act)
                {
                    case SkillHitAction.eFlash:
                        if (iCasterNeedShow)
                        {
                            cc.stateEffect.EnableHitFlashEffect();
                        }
                        break;
                    case SkillHitAction.ePunch:
                        // Punch needs a live caster because the tween is driven from the caster
                        // object.
                        if (caster.IsVaild)
                        {
                            cc.TweenPunch(caster.Object);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Plays only the hit actions and hit effects on each target, with no travelling effect;
        /// target handles that the lookup cannot resolve are skipped.
        /// </summary>
        private static void PlayHitEffectOnly(Creature src, skillaction action, List<long> targets, EntityLookup lookup)
        {
            if (action.hiteff == null && action.hitact == null)
            {
                return;
            }
            CreaturePtr srcPtr = src.ThisWeakPtr;
            for (int i = 0; i < targets.Count; ++i)
			{
                Creature target = null;
                if (lookup.FindEntity(targets[i], out target))
                {
                    // The target's hit mass center is the spawn point for the hit effect and is
                    // fixed now, even when playback is delayed later.
                    Vector3 hitCenter = target.GetHitMassCenter();

                    PlayHitEffectOnly_Impl(target, action, hitCenter, lookup, srcPtr);
                }
			}
        }
        /// <summary>
        /// Records the skill use before the culling check, so SceneHistory keeps the target list
        /// even when nothing is drawn; PlaySkillActionEffect later reads that list back.
        /// </summary>
        public static void PlaySkillActionEffectWithHitEffect(Creature src, int skillID, int actionID, float x, float z, List<long> targets, EntityLookup lookup)
        {
            SceneHistory.Instance.RecordSkillUse(src.Handle, skillID, actionID, targets);
            if (src.IsCulled || src.disableEffect)
            {
                return;
            }
            skillaction action = SkillModel.Instance().GetSkillAction(actionID);
            // An action without a main effect id still gets its hit actions and hit effects on the
            // targets.
            if (action.effid == null)
            {
                PlayHitEffectOnly(src, action, targets, lookup);
                return;
            }
            skillconfig sconfig = SkillModel.Instance().GetSkill(skillID);
            CreaturePtr srcPtr = src.ThisWeakPtr;
            // With no skill config nothing is drawn, although the use was already recorded.
            if (sconfig != null)
            {
                // Reversed actions swap roles: each target becomes the source and the caster the
                // destination, so the effect starts at the target and aims at the caster.
                if (action.effact_reverse)
                {
                    for (int i = 0; i < targets.Count; ++i)
                    {
                        Creature ent;
                        if (lookup.FindEntity(targets[i], out ent))
                        {
                            ent.SetLastSkillUseOnMe(src.Handle, skillID, actionID, x, z);
                            PlaySkillActionEffect_Impl(ent.ThisWeakPtr, srcPtr, sconfig, action, x, z, false, lookup, i, targets.Count);
                        }
                    }
                }
                else
                {
                    // Position-centred range types aim at (x, z) and return here; other types,
                    // such as eTarget, fall through to the per-target handling below.
                    eSkillRangeCenter rangeCenter = (eSkillRangeCenter)action.rangeCenter;
                    switch (rangeCenter)
                    {
                        case eSkillRangeCenter.ePos:
                        case eSkillRangeCenter.eTargetPos:
                            {
                                // Hit effects on all targets are played only when the Impl call
                                // reports that an effect was created.
                                if (action.ballistics_count == 0)
                                {
                                    if (PlaySkillActionEffect_Impl(srcPtr, null, sconfig, action, x, z, true, lookup))
                                    {
                                        PlayHitEffectOnly(src, action, targets, lookup);
                                    }
                                }
                                else
                                {
                                    // One effect per projectile, indexed 0 to count-1; with
                                    // ballistics_count 3 up to three effects start and the
                                    // targets' hit effects play once for each that succeeds.
                                    for (int j = 0; j < action.ballistics_count; ++j)
                                    {
                                        if (PlaySkillActionEffect_Impl(srcPtr, null, sconfig, action, x, z, true, lookup, j, action.ballistics_count))
                                        {
                                            PlayHitEffectOnly(src, action, targets, lookup);
                                        }
                                    }
                                }
                            }
                            return;
                        case eSkillRangeCenter.eSelfPos:
                            {
                                // A negative x means no position was supplied, so the caster's
                                // current position is used instead.
                                if (x < 0)
                                {
                                    x = src.ThisTransform.position.x;
                                    z = src.ThisTransform.position.z;
                                }
                                if (PlaySkillActionEffect_Impl(srcPtr, null, sconfig, action, x, z, true, lookup))
                                {
                                    PlayHitEffectOnly(src, action, targets, lookup);
                                }
                            }
                            return;

                    }
                    // With no targets and runActionWhenNoTarget set, the effect aims at a point
                    // action.distance * 0.01 ahead along the caster's forward; distance 500 gives
                    // 5 units ahead.
                    if (targets.Count == 0)
                    {
                        if (sconfig.runActionWhenNoTarget > 0)
                        {
                            Vector3 dir = src.ThisTransform.forward * action.distance * 0.01f;
                            Vector3 forwardPos = src.ThisTransform.position;
                            x = dir.x + forwardPos.x;
                            z = dir.z + forwardPos.z;
                            PlaySkillActionEffect_Impl(srcPtr, null, sconfig, action, x, z, true, lookup);
                        }
                    }
                    else
                    {
                        // Each found target gets the last-use record and its own effect from
                        // caster to target; hit effects here come from the movement's collision
                        // callback inside the Impl call, not from PlayHitEffectOnly.
                        for (int i = 0; i < targets.Count; ++i)
                        {
                            Creature ent;
                            if (lookup.FindEntity(targets[i], out ent))
                            {
                                ent.SetLastSkillUseOnMe(src.Handle, skillID, actionID, x, z);
                                PlaySkillActionEffect_Impl(srcPtr, ent.ThisWeakPtr, sconfig, action, x, z, false, lookup, i, targets.Count);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the effect toward (x, z) without recording history; hit effects are then played on
        /// whatever targets SceneHistory holds for the same caster, skill and action.
        /// </summary>
        public static void PlaySkillActionEffect(Creature src, int skillID, int actionID, float x, float z, EntityLookup lookup)
        {
            if (src.IsCulled || src.disableEffect)
            {
                return;
            }
            skillaction action = SkillModel.Instance().GetSkillAction(actionID);
            // Set only when the skill config exists and the action has a moving effect (effact or
            // ballistics); stationary effects never trigger the history-based hit effects.
            bool hasHitTargetEffect = false;
            if (action.effid == null || action.effid.Count == 0)
            {
                return;
            }
            skillconfig sconfig = SkillModel.Instance().GetSkill(skillID);
            if (sconfig != null)
            {
                hasHitTargetEffect = action.effact != null || action.ballistics != null;
                if (action.ballistics_count == 0)
                {
                    PlaySkillActionEffect_Impl(src.ThisWeakPtr, null, sconfig, action, x, z, true, lookup);
                }
                else
                {
                    CreaturePtr srcPtr = src.ThisWeakPtr;
                    // Projectiles at index ballistics_arrive_count or higher run with effid_arrive
                    // cleared, so only the first ones play an arrival effect; with count 5 and
                    // arrive count 2, projectiles 0 and 1 do.
                    List<int> hitlist = action.effid_arrive;
                    for (int i = 0; i < action.ballistics_count; ++i)
                    {
                        if (i >= action.ballistics_arrive_count)
                        {
                            action.effid_arrive = null;
                        }
                        PlaySkillActionEffect_Impl(srcPtr, null, sconfig, action, x, z, true, lookup, i, action.ballistics_count);
                    }
                    // Restores the list so the temporary clearing does not outlive this call on
                    // the action object.
                    action.effid_arrive = hitlist;
                }
            }
            if (hasHitTargetEffect)
			{
                if (action.hitact != null || action.hiteff != null)
                {

                    // Null when no use of this skill action by this caster has been recorded, in
                    // which case no hit effect plays.
                    List<long> targets = SceneHistory.Instance.GetSkillUseHistoryTargets(src.Handle, skillID, actionID);
                    if (targets != null)
                    {
                        CreaturePtr srcPtr = src.ThisWeakPtr;
                        for (int i = 0; i < targets.Count; ++i)
                        {
                            Creature target = null;
                            if (lookup.FindEntity(targets[i], out target))
                            {
                                Vector3 hitCenter = target.GetHitMassCenter();

                                PlayHitEffect_Impl(target, action.hitact, action.hiteff, hitCenter, target.EffectLODLevel, action.id, srcPtr, lookup);
                            }
                        }
                    }
                }
			}
        }

        /// <summary>
        /// Plays hit actions and hit effects on one target, either now or after the projectile's
        /// travel time when the action has a positive flySpeed.
        /// </summary>
        private static void PlayHitEffectOnly_Impl(Creature ent, skillaction action, Vector3 pos, EntityLookup lookup, CreaturePtr srcPtr)
        {
            var hitact = action.hitact;
            var hiteff = action.hiteff;
            if (hitact != null || hiteff != null)
            {
                if (action.flySpeed > 0)
                {
                    float dist = (srcPtr.ThisTransform.position - ent.ThisTransform.position).magnitude;
                    // Travel time is the caster-to-target distance divided by flySpeed, then
                    // scaled by 0.01.
                    float duration = dist / action.flySpeed * 0.01f;
                    CreaturePtr entPtr = ent.ThisWeakPtr;
                    lookup.AddDelayCallback(duration, new Action(() =>
                        {
                            // The target is re-resolved through its weak pointer when the delay
                            // ends and skipped if it is gone; the position used is the one
                            // captured before the delay.
                            if (entPtr.IsVaild)
                            {
                                Creature ent2 = entPtr.Object;
                                PlayHitEffect_Impl(ent2, hitact, hiteff, pos, ent2.EffectLODLevel, action.id, srcPtr, lookup);
                            }
                        }));
                }
                else
                {
                    PlayHitEffect_Impl(ent, hitact, hiteff, pos, ent.EffectLODLevel, action.id, srcPtr, lookup);
                }
            }
		}

        /// <summary>
        /// Hit actions run before the hit effect; either list may be null and is then skipped.
        /// </summary>
        private static void PlayHitEffect_Impl(Creature ent, List<int> hitact, List<int> hiteff, Vector3 pos, byte EffectLODLevel, int actionid, CreaturePtr casterPtr, EntityLookup lookup)
        {
            if (hitact != null)
            {
                PlayHitAct_Impl(hitact, ent, casterPtr);
            }
            if (hiteff != null)
            {
                PlayerCollideEffect(hiteff, pos, EffectLODLevel, ent.ThisWeakPtr, lookup, casterPtr);
            }
        }
        /// <summary>
        /// Spawns one hit effect from a list: a single element is the effect id, two are [position
        /// type, id], and more are a position type followed by candidate ids picked at random.
        /// </summary>
        private static void PlayerCollideEffect(List<int> param, Vector3 pos, byte effectLODLevel, CreaturePtr entPtr, EntityLookup lookup, CreaturePtr casterPtr)
        {
            if (param == null)
            {
                return;
            }
            // Only a valid entity with collide effects disabled blocks the effect; an empty or
            // dead entity pointer does not.
            if (entPtr.IsVaild && !entPtr.IsEnableCollideEffect)
            {
                return;
            }
            eHitEffectPositionType posType = eHitEffectPositionType.eNone;
            int effectID = 0;

            // Example: [7] plays effect 7 with plain placement; [1, 7] plays effect 7 on the
            // ground.
            if (param.Count < 2)
            {
                effectID = param[0];
            }
            else
            {
                posType = (eHitEffectPositionType)param[0];
                if (param.Count > 2)
                {
                    // Random.Range with ints excludes the upper bound, so any index from 1 to
                    // Count-1 can be picked; [1, 101, 0, 102] picks 101, 0 or 102 with equal odds,
                    // and 0 means no effect.
                    effectID = param[UnityEngine.Random.Range(1, param.Count)];
                    if (effectID == 0)
                    {
                        return;
                    }
                }
                else
                {
                    effectID = param[1];
                }
            }
            switch (posType)
            {
                case eHitEffectPositionType.eGround:
                    {
                        GameEffectMgr effectMgr = GameEffectMgr.Instance;
                        EffectObjectBase eob = effectMgr.PlayEffect(effectID, effectLODLevel,
                            0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                        if (eob == null)
                        {
                            return;
                        }
                        RaycastHit hit;
                        // The effect is snapped to the ground height under (x, z); when the
                        // raycast misses, the passed y is kept.
                        if (lookup.DetectGroundRaycastHit(pos.x, pos.z, out hit))
                        {
                            Vector3 vHit = hit.point;
                            pos.y = vHit.y;
                        }
                        eob.transform.position = pos;
                    }
                    break;
                case eHitEffectPositionType.eFollowGroundNoRotation:
                    {
                        // Following needs a live entity, because the effect attaches to it and
                        // traces it without copying its rotation.
                        if (!entPtr.IsVaild)
                        {
                            return;
                        }
                        GameEffectMgr effectMgr = GameEffectMgr.Instance;
                        EffectObject eob = effectMgr.PlayEffect(effectID, effectLODLevel,
                            0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                        if (eob == null)
                        {
                            return;
                        }
                        EffectMoveBase movement = eob.AddAttachMovement(EffectMoveType.eEffectMoveAttach);
                        movement.SupportRotation = false;
                        movement.SetTracing(entPtr);
                        movement.Run();
                    }
                    break;
                case eHitEffectPositionType.eFaceToCaseter:
                    {
                        GameEffectMgr effectMgr = GameEffectMgr.Instance;
                        EffectObjectBase eob = effectMgr.PlayEffect(effectID, effectLODLevel,
                            0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                        if (eob == null)
                        {
                            return;
                        }
                        eob.transform.position = pos;
                        // The look target is flattened to the effect's height so the effect only
                        // turns around the vertical axis toward the caster.
                        if (casterPtr.IsVaild)
                        {
                            Vector3 target = casterPtr.ThisTransform.position;
                            target.y = pos.y;
                            eob.transform.LookAt(target);
                        }
                    }
                    break;
                default:
                    {
                        GameEffectMgr effectMgr = GameEffectMgr.Instance;
                        EffectObjectBase eob = effectMgr.PlayEffect(effectID, effectLODLevel,
                            0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                        if (eob == null)
                        {
                            return;
                        }
                        eob.transform.position = pos;
                    }
                    break;
            }
        }

        /// <summary>
        /// Places one effect with no movement and reports whether GameEffectMgr created it.
        /// </summary>
        private static bool PlaySkillActionEffect_NonMovement_Impl(Creature src, CreaturePtr dstPtr, skillaction action, float x, float z, EntityLookup lookup)
        {
            List<int> effpos = action.effpos;
            Vector3 res;
            // Position-based centres use (x, z) on the ground, or y 0 when the raycast misses;
            // eTarget uses the destination and falls back to the caster; every other centre uses
            // the caster.
            switch ((eSkillRangeCenter)action.rangeCenter)
            {
                case eSkillRangeCenter.ePos:
                case eSkillRangeCenter.eTargetPos:
                case eSkillRangeCenter.eSelfPos:
                    {
                        float y = 0f;
                        RaycastHit hit;
                        if (lookup.DetectGroundRaycastHit(x, z, out hit))
                        {
                            y = hit.point.y;
                        }
                        res = new Vector3(x, y, z);
                    }
                    break;
                case eSkillRangeCenter.eTarget:
                    if (dstPtr != null && dstPtr.IsVaild)
                    {
                        res = dstPtr.ThisTransform.position;
                    }
                    else
                    {
                        res = src.ThisTransform.position;
                    }
                    break;
                default:
                    {
                        res = src.ThisTransform.position;
                    }
                    break;
            }
            // A non-null effpos only gates the offset; the offset itself is action.startPos turned
            // by the caster's facing.
            if (effpos != null)
            {
                // Example: startPos (0, 1, 2) with the caster facing +X becomes (2, 1, 0).
                Vector3 pos = Quaternion.LookRotation(src.ThisTransform.forward) * action.startPos;
                res = res + pos;
            }
            // When effid is empty neither branch plays, and the method still returns true.
            bool effectCreated = true;
            if (action.effid.Count == 1)
            {
                effectCreated = GameEffectMgr.Instance.PlayEffect(action.effid[0], src.EffectLODLevel, res, lookup.gameObject.layer, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid) != null;
            }
            else if (action.effid.Count >= 2)
            {
                // Facing needs a valid destination; without one the type is forced to eNone and
                // the effect plays without a rotation.
                eEffectFaceType type = (eEffectFaceType)action.effid[1];
                Vector3 casterPos = src.ThisTransform.position;
                Vector3 targetPos = casterPos;
                if (Common.WeakPtr<Creature>.IsValid<Creature>(dstPtr))
                {
                    targetPos = dstPtr.ThisTransform.position;
                }
                else
                {
                    type = eEffectFaceType.eNone;
                }
                switch (type)
                {
                    case eEffectFaceType.eFaceToCaseter:
                        {
                            Quaternion rot = Quaternion.LookRotation((casterPos - targetPos).normalized);
                            effectCreated = GameEffectMgr.Instance.PlayEffect(action.effid[0], src.EffectLODLevel, res, rot, lookup.gameObject.layer, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid) != null;
                        }
                        break;
                    case eEffectFaceType.eFaceToTarget:
                        {
                            Quaternion rot = Quaternion.LookRotation((targetPos - casterPos).normalized);
                            effectCreated = GameEffectMgr.Instance.PlayEffect(action.effid[0], src.EffectLODLevel, res, rot, lookup.gameObject.layer, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid) != null;
                        }
                        break;
                    default:
                        effectCreated = GameEffectMgr.Instance.PlayEffect(action.effid[0], src.EffectLODLevel, res, lookup.gameObject.layer, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid) != null;
                        break;
                }
            }
            return effectCreated;
        }

        /// <summary>
        /// Spawns or reuses a travelling effect from the caster, plus an optional offset, toward a
        /// ground point or a destination creature, wires its callbacks and starts it; returns false
        /// when no effect object could be found or started.
        /// </summary>
        private static bool PlaySkillActionEffect_Impl(CreaturePtr srcPtr, CreaturePtr dstPtr, skillconfig config, skillaction action, float x, float z, bool positionOnly, EntityLookup lookup, int hitindex = 0, int hitcount = 0)
        {
            List<int> effact = action.effact;
            // Actions with neither effact nor ballistics have no movement and take the stationary
            // path.
            if (effact == null && action.ballistics == null)
            {
                return PlaySkillActionEffect_NonMovement_Impl(srcPtr.Object, dstPtr, action, x, z, lookup);
            }
            List<int> effpos = action.effpos;
            bool needTargetButNotTarget = false;
            Creature src = srcPtr.Object;
            Creature dst = null;
            Vector3 startPos = src.ThisTransform.position;
            if (dstPtr != null)
			{
                dst = dstPtr.Object;
			}
            Vector3 targetPos;
            if (effpos != null)
            {
                Vector3 pos = Quaternion.LookRotation(src.ThisTransform.forward) * action.startPos;
                startPos = startPos + pos;
            }
            // A missing destination forces position-only aiming; if the skill runs without targets
            // and its range centre is eTarget, the target height comes from the start position
            // instead of the ground.
            if (dstPtr == null)
            {
                positionOnly = true;
                if (config.runActionWhenNoTarget > 0)
                {
                    eSkillRangeCenter rangeCenter = (eSkillRangeCenter)action.rangeCenter;
                    if (rangeCenter == eSkillRangeCenter.eTarget)
					{
                        needTargetButNotTarget = true;
					}
                }
            }
            if (positionOnly)
			{
				float y = 0f;
                if (needTargetButNotTarget)
				{
                    y = startPos.y;
				}
				else
				{
					RaycastHit hit;
					if (lookup.DetectGroundRaycastHit(x, z, out hit))
					{
						y = hit.point.y;
					}
				}
                targetPos = new Vector3(x, y, z);
			}
			else
			{
				targetPos = dst.ThisTransform.position;
			}
            EffectObject eob = null;
            GameEffectMgr effectMgr = GameEffectMgr.Instance;
            // A get_effect_guid takes over an effect marked earlier for this caster, GUID and hit
            // index; its old movement is detached before the new one attaches.
            if (!string.IsNullOrEmpty(action.get_effect_guid))
            {
                EffectObjectBase search;
                if (!effectMgr.FindEffectByGUID(src, action.get_effect_guid, hitindex, out search))
                {
                    return false;
                }
                eob = search as EffectObject;
                eob.DettachMovement();
            }
            else
            {
                int effectID = action.effid[0];
                EffectInfo eff = effectMgr.AllocEffectObject(effectID, true, out eob);
                if (eff == null)
                {
                    return false;
                }
                GameEffectMgr.Instance.PlayEffect(eob, eff, src.EffectLODLevel, lookup.gameObject.layer, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                // An effect that is dead right after PlayEffect did not start, and the call
                // reports failure.
                if (eob.IsDead)
                {
                    return false;
                }
                // Marking the effect with set_effect_guid lets a later action find it through
                // get_effect_guid at the same hit index.
                if (!string.IsNullOrEmpty(action.set_effect_guid))
                {
                    eob.userID = GameEffectMgr.MarkGUID(src, action.set_effect_guid, hitindex);
                }
            }
            eob.transform.position = startPos;
            // Facing uses effid[1]; with a destination, the destination's current position
            // replaces the aim point.
            if (action.effid.Count > 1)
            {
                eEffectFaceType type = (eEffectFaceType)action.effid[1];
                Vector3 casterPos = src.ThisTransform.position;
                Vector3 targetPos2 = targetPos;
                if (dstPtr != null)
				{
                    targetPos2 = dst.ThisTransform.position;
				}
                switch (type)
                {
                    case eEffectFaceType.eFaceToCaseter:
                        {
                            eob.transform.rotation = Quaternion.LookRotation(casterPos - targetPos2);
                        }
                        break;
                    case eEffectFaceType.eFaceToTarget:
                        {
                            eob.transform.rotation = Quaternion.LookRotation(targetPos2 - casterPos);
                        }
                        break;
                    // Other facing values change no rotation; the position set again is the same
                    // start position.
                    default:
                        eob.transform.position = startPos;
                        break;
                }
            }
			
            // flySpeed is stored scaled by 100; a value of 500 gives 5.
            float speed = action.flySpeed * 0.01f;
            EffectMoveBase movement = null;
            // Without ballistics the effact list drives the movement type; with ballistics the
            // whole action and both creature pointers go to the other Create overload.
            if (action.ballistics == null)
            {
                movement = EffectMoveCreator.Create(eob, effact, startPos, targetPos, dst, hitindex, hitcount, speed);
            }
            else
            {
                movement = EffectMoveCreator.Create(eob, action, startPos, targetPos, srcPtr, dstPtr, hitindex, hitcount, speed);
            }
            // The callbacks capture these locals, not the action fields, so a caller that clears
            // or restores action.effid_arrive after this call does not change what this effect
            // plays.
            EffectPtr effptr = eob.ThisWeakPtr;
            long srchandle = src.Handle;
            List<int> hiteff = action.hiteff;
            List<int> effid_arrive = action.effid_arrive;
            // When reversed, the source is the hit creature, so its hit effect plays at once at
            // its hit center and is cleared to keep the collision from repeating it; only
            // projectile 0 keeps the arrival effect.
            if (action.effact_reverse)
            {
                PlayerCollideEffect(hiteff, src.GetHitMassCenter(), src.EffectLODLevel, srcPtr, lookup, CreaturePtr.emptyptr);
                hiteff = null;

                if (hitindex > 0)
                {
                    effid_arrive = null;
                }
            }
            if (dstPtr != null)
            {
                byte effectLODLevel = dst.EffectLODLevel;
                // On collision the effect is put to sleep, a delayFly action reports the hit for a
                // live destination, and the hit effect is preferred over the arrival effect at the
                // collision point.
                if (movement.HasCollisionEvent)
                {
                    movement.onCollision = (pos) =>
                    {
                        effptr.RequestSleep(true);
                        if (dstPtr.IsVaild)
                        {
                            if (action.delayFly > 0)
                            {
                                lookup.HandleFlyHit(srchandle, dstPtr.Object, (uint)config.id);
                            }
                        }
                        if (hiteff != null)
                        {
                            PlayerCollideEffect(hiteff, pos, effectLODLevel, dstPtr, lookup, CreaturePtr.emptyptr);
                        }
                        else if (effid_arrive != null)
                        {
                            PlayerCollideEffect(effid_arrive, pos, effectLODLevel, dstPtr, lookup, CreaturePtr.emptyptr);
                        }
                    };
                }
            }
            // On timeout the effect sleeps and plays the arrival effect at its end point, or, for
            // an eTarget skill run without a target, the hit effect there.
            if (movement.HasTimeoutEvent)
            {
                byte effectLODLevel = src.EffectLODLevel;
                movement.onTimeout = (pos) =>
                {
                    effptr.RequestSleep(true);
                    if (effid_arrive != null)
                    {
                        PlayerCollideEffect(effid_arrive, pos, effectLODLevel, CreaturePtr.emptyptr, lookup, CreaturePtr.emptyptr);
                    }
                    else if (needTargetButNotTarget)
					{
						PlayerCollideEffect(hiteff, pos, effectLODLevel, CreaturePtr.emptyptr, lookup, CreaturePtr.emptyptr);
					}
                };
            }
            // Started only after both callbacks are assigned, so events raised by the movement
            // find their handlers in place.
            movement.Run();
            return true;
        }
    }
}
