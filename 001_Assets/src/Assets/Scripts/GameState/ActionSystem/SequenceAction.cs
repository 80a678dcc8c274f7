/*
 * Action node that runs its children one after another. All children are awoken together with the
 * sequence. Each update continues from the current child: Running returns at once, success moves
 * on within the same frame, and any other result fails the sequence. Starts, ends and stops are
 * logged, and completion, recycling and removal are passed to every child.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActionSystem
{
    public class SequenceAction : Action
    {
        private readonly List<Action> mChildren = new List<Action>();
        private int mCurrent;

        public override ActionType typeid
        {
            get { return ActionType.Sequence; }
        }

        public override void Append(Action action)
        {
            mChildren.Add(action);
        }

        public override void OnAwake()
        {
            // Resetting the index here lets a reused tree begin again at the first child.
            mCurrent = 0;
            for (int i = 0; i < mChildren.Count; i++)
            {
                mChildren[i].DOAwake(mActionRunner, mCreature);
            }
        }

        public override void OnStart()
        {
        }

        // A child that succeeds ends and the next one starts in the same frame; one that fails ends the sequence.
        public override ActionStatus OnUpdate()
        {
            while (mCurrent < mChildren.Count)
            {
                Action child = mChildren[mCurrent];
                if (!child.mHasStarted)
                {
                    Log(child, "starts");
                }
                ActionStatus status = child.DOUpdate();
                if (status == ActionStatus.Running)
                {
                    return status;
                }
                // The index moves past the child before it ends, so a later OnEnd does not end
                // that child a second time.
                ++mCurrent;
                OnActionEnd(child);
                Log(child, status == ActionStatus.Success ? "ends" : "fails");
                // Any result other than Success, Inactive included, fails the sequence, and the
                // later children never run.
                if (status != ActionStatus.Success)
                {
                    return ActionStatus.Failure;
                }
            }
            // An empty sequence succeeds on its first update.
            return ActionStatus.Success;
        }

        // The tree ends: when it was stopped, the child that was running ends too.
        public override void OnEnd()
        {
            if (mCurrent < mChildren.Count && mChildren[mCurrent].mHasStarted)
            {
                Action child = mChildren[mCurrent];
                // Moving the index past the end first makes a second OnEnd do nothing.
                mCurrent = mChildren.Count;
                OnActionEnd(child);
                Log(child, "stops");
            }
        }

        // Each node's start and end, with the frame and the time scale it happens at.
        private void Log(Action child, string what)
        {
            Debug.LogFormat("Action {0} of {1}: {2} {3} (frame {4}, time scale {5})", mActionRunner.Name, mCreature != null ? mCreature.name : "nobody",
                child.typeid, what, Time.frameCount, Time.timeScale);
        }

        public override void OnActionRunnerComplete()
        {
            // Every child completes, whether it ran or not.
            for (int i = 0; i < mChildren.Count; i++)
            {
                OnActionComplete(mChildren[i]);
            }
        }

        public override void OnRecycle()
        {
            // Children are reset before the sequence itself but stay in the list, so a pooled tree
            // keeps its shape.
            for (int i = 0; i < mChildren.Count; i++)
            {
                mChildren[i].OnRecycle();
            }
            base.OnRecycle();
        }

        public override void KillSelf()
        {
            for (int i = 0; i < mChildren.Count; i++)
            {
                mChildren[i].KillSelf();
            }
            // Unlike OnRecycle, KillSelf empties the list after each child has been killed.
            mChildren.Clear();
            base.KillSelf();
        }
    }
}
