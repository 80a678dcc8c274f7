/*
 * A creature used by staged scenes that can play a skill and walk along a tween. UseSkill reads
 * the skill's config and plays the given animation. When the skill has a behavior, it also makes
 * sure an ActionManager exists, installs the skill's actions, sets the shared aim and move
 * variables, and then enables them. Move replaces any walk in progress with a linear speed-based
 * DOTween move that ends in idle.
 */
using ActionSystem;
using DG.Tweening;
using UnityEngine;

namespace Framework
{
    public class MovieActor : GameLogic.Creature
    {
        /// <summary>
        /// Holds the config of the last skill passed to UseSkill, or null when GetSkill found none.
        /// </summary>
        internal ConfigData.skillconfig _mConfig;

        private Tweener mMoveTweener;

        // Whether ground queries go to the real scene map (its world is the EntityLookup beside it).
        public bool IsRealWorld
        {
            // This reads false when entityWorld is not an EntityLookup, and in that case the
            // setter does nothing.
            get
            {
                EntityLookup world = entityWorld as EntityLookup;
                return world != null && world.IsRealWorld;
            }
            set
            {
                EntityLookup world = entityWorld as EntityLookup;
                if (world != null)
                {
                    world.IsRealWorld = value;
                }
            }
        }

        // complex: the playback's extra data (damage type and value); the stage reports it itself.
        public void UseSkill(int animatorID, int skillID, bool isMoving, Vector3 moveTo, GameObject target, object[] complex = null)
        {
            _mConfig = GameState.SkillModel.Instance().GetSkill(skillID, true);
            // The animation plays even when the skill turns out to be unknown or has no behavior.
            if (animatorID > 0)
            {
                RunAnimator(animatorID, false, 1.0f);
            }
            if (_mConfig == null || _mConfig.behaviorid == 0)
            {
                return;
            }

            ActionManager manager = GetComponent<ActionManager>();
            if (manager == null)
            {
                manager = gameObject.AddComponent<ActionManager>();
            }
            // When the skill's actions cannot be set up, the method returns without setting
            // variables or enabling anything.
            if (!UnityCommon.Singleton<ActionSystemConfig>.Instance().SetupSkill(manager, skillID, _mConfig.behaviorid))
            {
                return;
            }

            // The aim is moveTo while moving, otherwise the target's position, and otherwise the
            // actor's own position: with isMoving false and target null, the actor aims at itself.
            Vector3 aim = isMoving ? moveTo : (target != null ? target.transform.position : transform.position);
            manager.SetSharedVariable(Globals.SHARED_TARGET_POSITION, aim);
            manager.SetSharedVariable((int)ActionSharedVariables.B_Move, isMoving);
            manager.SetSharedVariable(Globals.SHARED_IS_MISSILE, false);
            manager.EnableAction();
        }

        // Walks to pos at speed (units per second) playing animationID, then idles and calls onArrive.
        public void Move(Vector3 pos, int animationID, float speed, System.Action onArrive)
        {
            if (mMoveTweener != null)
            {
                // Kill without completing does not run the old tween's OnComplete, so the previous
                // onArrive is never called.
                mMoveTweener.Kill();
            }
            RunAnimator(animationID, false, 1.0f);
            // With SetSpeedBased the second argument becomes a speed: a distance of 10 at speed 5
            // takes 2 seconds.
            mMoveTweener = transform.DOMove(pos, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {
                mMoveTweener = null;
                RunAnimatorIdle();
                if (onArrive != null)
                {
                    onArrive();
                }
            });
        }
    }
}
