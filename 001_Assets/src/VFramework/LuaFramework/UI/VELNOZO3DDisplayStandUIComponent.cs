/*
 * Shows one model on a stand. Each SetTarget destroys the previous actor object and builds a new
 * one under this transform, then starts loading its body. When the body-load callback fires, it
 * attaches the component ids, starts the animation and idle, marks the body loaded, and casts any
 * skill that UseSkill queued in the meantime. UseSkill therefore works both before and after the
 * load. ClearCommonComponents uses PartOf to find the point where each component actually went, so
 * that it removes the right attachments.
 */
using ActorSystem;
using Framework;
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZO3DDisplayStandUIComponent : MonoBehaviour
    {
        // The parts that the stand's component ids dress: the weapon (on the hand its attachment config names), the wing, the hair.
        static readonly eBodyParts[] ComponentParts = { eBodyParts.HP_LH, eBodyParts.HP_BACK, eBodyParts.HP_HAIR };

        /// <summary>
        /// The actor made by the latest SetTarget; null until the first call.
        /// </summary>
        MovieActor mActor;
        /// <summary>
        /// False from SetTarget until the load callback runs; while it is false, UseSkill only
        /// queues the skill.
        /// </summary>
        bool mBodyLoaded;
        /// <summary>
        /// Skill waiting for the body to load; 0 means none is waiting.
        /// </summary>
        int mSkillID;
        /// <summary>
        /// Component ids of the current target, indexed like ComponentParts and set alongside
        /// mActor.
        /// </summary>
        int[] mComponents;


        // Shows model standID on the stand, dressed with its component ids (0: none), as MovieStage builds its actors.
        public void SetTarget(int standID, int component0, int component1, int component2, float size, Vector3 position, Vector3 rotation, int animId, Vector3 offset, float idle = 0f)
        {
            if (mActor != null)
            {
                // Unity defers Destroy to the end of the frame, so the old actor can sit beside
                // the new one for the rest of this frame.
                Destroy(mActor.gameObject);
            }
            // Reset so that a skill queued for the old actor is not cast by the new one.
            mBodyLoaded = false;
            mSkillID = 0;

            GameObject go = new GameObject("actor" + standID);
            go.transform.SetParent(transform, false);
            // The offset is added to the position, so position (0,1,0) with offset (0,0.5,0) puts
            // the actor at (0,1.5,0).
            go.transform.localPosition = position + offset;
            go.transform.localEulerAngles = rotation;
            go.transform.localScale = Vector3.one * size;

            MovieActor movieActor = go.AddComponent<MovieActor>();
            Actor actor = go.AddComponent<Actor>();
            movieActor.entityWorld = go.AddComponent<EntityLookup>();
            movieActor.InitActor(actor);
            mActor = movieActor;

            // The callback captures the local array, so it attaches the ids passed to this call.
            int[] components = mComponents = new int[] { component0, component1, component2 };
            actor.SetBodyLoadCallback((slot, changeSkeleton) =>
            {
                for (int i = 0; i < components.Length; i++)
                {
                    // An id of 0 or less leaves that part bare.
                    if (components[i] > 0)
                    {
                        actor.LoadAttachment(PartOf(i, components[i]), components[i]);
                    }
                }
                actor.RunAnimator(animId);
                actor.SetActorIdleId(idle);
                mBodyLoaded = true;
                // Casts the skill that UseSkill queued before the body existed.
                if (mSkillID > 0)
                {
                    UseSkill(mSkillID);
                }
            }, null);
            actor.LoadMainAsset(standID, false);
        }

        // The stand's actor casts skillID (once its body has loaded).
        public void UseSkill(int skillID)
        {
            // Stored first, so a call made before the body loads is replayed by the load callback.
            mSkillID = skillID;
            if (mActor == null || !mBodyLoaded)
            {
                return;
            }
            // Cleared before casting, so the same skill is not cast again later.
            mSkillID = 0;
            mActor.UseSkill(0, skillID, false, Vector3.zero, null);
        }

        // Takes the components off the stand's actor, and the skill it was to cast.
        public void ClearCommonComponents()
        {
            mSkillID = 0;
            if (mActor == null)
            {
                return;
            }
            for (int i = 0; i < ComponentParts.Length; i++)
            {
                mActor.actor.RemoveAttachment(ActorModelBuilder.GetPartName(ComponentParts[i]));
                // The weapon may sit on the point its config names rather than on HP_LH, so that
                // point is cleared as well.
                if (mComponents[i] > 0 && PartOf(i, mComponents[i]) != ComponentParts[i])
                {
                    mActor.actor.RemoveAttachment(ActorModelBuilder.GetPartName(PartOf(i, mComponents[i])));
                }
            }
        }

        /// <summary>
        /// Finds the part a component at index goes on. The HP_LH slot uses the point named by the
        /// weapon's attachment config for id, and falls back to HP_LH when there is no config.
        /// Other slots use their ComponentParts entry.
        /// </summary>
        static eBodyParts PartOf(int index, int id)
        {
            if (ComponentParts[index] == eBodyParts.HP_LH)
            {
                ConfigData.attachmentInfo weapon = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), id);
                return weapon != null ? ActorModelBuilder.GetPartEnum(weapon.GetHPName()) : eBodyParts.HP_LH;
            }
            return ComponentParts[index];
        }
    }
}
