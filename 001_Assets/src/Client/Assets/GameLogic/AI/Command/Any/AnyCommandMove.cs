/*
 * Moves a creature in a straight line on the ground plane toward a target point, snapping its
 * height to the detected ground every frame. Init fixes the target and caches the transform, and
 * OnAwake marks the creature as moving. The overridden Update starts the run animation on its
 * first tick, then advances by speed times frame time until the target is within reach. Animator
 * speed follows the creature's move speed relative to its default, both through a registered
 * speed-change callback and by polling each tick. Stop and end notify the creature and clear its
 * moving flag.
 */
using GameLogic;
using UnityEngine;

namespace GameState.Command
{
    public class AnyCommandMove : AnyCommand
    {
        public AnyCommandMove()
        {
            mType = eCommandType.eAnyCommandMove;
        }

        public static new AnyCommandMove Create()
        {
            return CommandPool.Spawn<AnyCommandMove>(eCommandType.eAnyCommandMove);
        }

        /// <summary>
        /// Atom 范围
        /// </summary>
        public override int CommandLayer
        {
            get
            {
                return 1;
            }
        }


        protected Vector3 mTargetPosition;

        /// <summary>
        /// A TurnSpeed of 0 is passed to FaceToXZ in OnStart.
        /// </summary>
        protected float TurnSpeed = 0;
        protected float MoveSpeed = 1;
        protected float MinAnimtorSpeed = 0.01f;
        protected float MaxAnimtorSpeed = 2.0f;
        protected float AnimtorSpeed = 1;

        void OnSpeedChanged(float speed)
        {
            MoveSpeed = mCreature.MoveSpeed;
            // Unlike OnStart, only the upper limit applies here, e.g. a speed of 9 over a default
            // of 3 gives 3, which is capped to 2.
            AnimtorSpeed = Mathf.Min(mCreature.MoveSpeed / mCreature.DefaultMoveSpeed, MaxAnimtorSpeed);

            mCreature.SetAnimatorSpeed(AnimtorSpeed);
        }

        protected int mFinalDir = -1;

        protected Vector2 mTarget2D;

        protected Transform this_transform;

        /// <summary>
        /// Must be used instead of the inherited Init, because Update reads the transform cached
        /// here; the target's z is stored as the y of the 2D target.
        /// </summary>
        public void Init(Creature cc, int id, int p, Vector3 tp, int ExtraID = 0, int dir = -1)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            mTargetPosition = tp;
            mExtraID = ExtraID;
            mFinalDir = dir;
            this_transform = mCreature.ThisTransform;
            mTarget2D.x = mTargetPosition.x;
            mTarget2D.y = mTargetPosition.z;
        }

        public override void OnAwake()
        {
            // This replaces the base OnAwake, so no action manager is fetched and movement runs
            // entirely in Update.
            mCreature.IsMoving = true;
            MoveSpeed = mCreature.MoveSpeed;
        }

        public override void OnStart()
        {
            int animId = 1;
            // The speed callback and run animation are set up only when the creature is not
            // already playing animation 1; facing and the start notification happen either way.
            if (animId >= 0 && animId != mCreature.CurrentAnimationID)
            {
                mCreature.SetMoveSpeedChangeCallback(OnSpeedChanged);
                // The ratio is clamped to the range 0.01 to 2, e.g. a move speed of 1.5 over a
                // default of 3 plays at 0.5.
                AnimtorSpeed = Mathf.Clamp(mCreature.MoveSpeed / mCreature.DefaultMoveSpeed, MinAnimtorSpeed, MaxAnimtorSpeed);
                mCreature.RunAnimator(animId, false, AnimtorSpeed);
            }

            mCreature.FaceToXZ(mTargetPosition.x, mTargetPosition.z, TurnSpeed);
            mCreature.OnMoveCommandStart(mType, mTargetPosition);
        }

        public override eCommandState Update()
        {
            // Update is overridden rather than OnUpdate, so the first-tick call to OnStart is made
            // here.
            if (!mIsStarted)
            {
                mIsStarted = true;
                OnStart();
            }

            // Polling catches speed changes even when OnStart did not register the callback.
            if (MoveSpeed != mCreature.MoveSpeed)
            {
                MoveSpeed = mCreature.MoveSpeed;
                AnimtorSpeed = Mathf.Min(mCreature.MoveSpeed / mCreature.DefaultMoveSpeed, MaxAnimtorSpeed);

                mCreature.SetAnimatorSpeed(AnimtorSpeed);
            }

            // Example: a speed of 5 and a 0.02 s frame give a 0.1 step; MoveTowards never
            // overshoots, so a target 0.05 away is reached exactly on this frame.
            float MoveDistance = MoveSpeed * Time.deltaTime;

            Vector2 CurrentPosition = new Vector2(this_transform.position.x, this_transform.position.z);

            Vector2 NewPosition = Vector2.MoveTowards(CurrentPosition, mTarget2D, MoveDistance);


            // A squared distance under 0.0001 means within 0.01 units; the creature is then placed
            // exactly on the target x/z at ground height and the command succeeds.
            if ((mTarget2D - NewPosition).sqrMagnitude < 0.0001f)
            {
                float _Height;
                mCreature.DetectGround(mTargetPosition.x, mTargetPosition.z, out _Height);

                this_transform.position = new Vector3(mTargetPosition.x, _Height, mTargetPosition.z);

                return eCommandState.eSuccess;
            }
            else
            {
                float _Height;
                mCreature.DetectGround(NewPosition.x, NewPosition.y, out _Height);

                this_transform.position = new Vector3(NewPosition.x, _Height, NewPosition.y);

                return eCommandState.eRunning;
            }
        }

        public override bool OnStop(Command NextCommand)
        {
            mCreature.IsMoving = false;

            // Passing the next command's type, or eInvalid when there is none, lets the creature
            // tell a handover apart from a plain stop.
            mCreature.OnMoveCommandStop(mType, NextCommand == null ? eCommandType.eInvalid : NextCommand.CommandType);
            return true;
        }

        public override void OnEnd()
        {
            mCreature.IsMoving = false;

            // Switches back to animation 0 at normal speed.
            mCreature.RunAnimator(0, false, 1f);

            mCreature.OnMoveCommandEnd(mType);
        }

        public override void OnComplete()
        {
            // Unregisters the speed callback before the base clears the inherited callbacks.
            mCreature.SetMoveSpeedChangeCallback(null);
            base.OnComplete();
        }
    }
}
