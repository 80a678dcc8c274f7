/*
 * Runs one action tree for a creature and tracks its status. Start sets Running and awakes the
 * root. Update ticks the root until it stops running, then ends and completes it, and Stop ends
 * and completes a run that is cut short. Shared variables are read here first and then from the
 * data source. Release stops the run and hands the root back to the ActionGroupPool under the
 * tree's name.
 */
using System.Collections.Generic;
using GameLogic;

namespace ActionSystem
{
    public class ActionRunner
    {
        private readonly string mName;
        private readonly ActionDataSource mDataSource;
        private readonly Dictionary<int, object> mSharedVariables = new Dictionary<int, object>();
        private Action mRoot;
        private ActionStatus mStatus = ActionStatus.Inactive;

        public ActionRunner(string name, ActionDataSource source, Action root)
        {
            mName = name;
            mDataSource = source;
            mRoot = root;
        }

        public string Name
        {
            get { return mName; }
        }

        public ActionStatus Status
        {
            get { return mStatus; }
        }

        public bool IsRunning
        {
            get { return mStatus == ActionStatus.Running; }
        }

        public void SetSharedVariable(int index, object val)
        {
            mSharedVariables[index] = val;
        }

        public T GetSharedVariable<T>(int index)
        {
            object value;
            // A value set here hides the data source's value. A value of the wrong type gives
            // default(T): an int stored at index 3 read as float returns 0.
            if (mSharedVariables.TryGetValue(index, out value) || (mDataSource != null && mDataSource.TryGetSharedVariable(index, out value)))
            {
                if (value is T)
                {
                    return (T)value;
                }
            }
            return default(T);
        }

        public void Start(Creature creature)
        {
            if (mRoot == null)
            {
                // With no root the status is Failure, and Update keeps returning it.
                mStatus = ActionStatus.Failure;
                return;
            }
            mStatus = ActionStatus.Running;
            mRoot.DOAwake(this, creature);
        }

        public ActionStatus Update()
        {
            if (mStatus != ActionStatus.Running)
            {
                return mStatus;
            }
            ActionStatus status = mRoot.DOUpdate();
            if (status == ActionStatus.Running)
            {
                return status;
            }
            // Any result other than Running or Success, Inactive included, is recorded as Failure.
            mStatus = status == ActionStatus.Success ? ActionStatus.Success : ActionStatus.Failure;
            Action.OnActionEnd(mRoot);
            Action.OnActionComplete(mRoot);
            return mStatus;
        }

        // Ends a run that is still going on: the started action ends and the tree completes.
        public void Stop()
        {
            if (mStatus != ActionStatus.Running)
            {
                return;
            }
            mStatus = ActionStatus.Inactive;
            // The end step runs only once the root has started, while completion always runs, as
            // when Update sees the tree finish.
            if (mRoot.mHasStarted)
            {
                Action.OnActionEnd(mRoot);
            }
            Action.OnActionComplete(mRoot);
        }

        // Hands the tree back to the pool it came from; the runner is not used afterwards.
        public void Release()
        {
            // Stopping first ends a live run before the tree is recycled. A second Release finds
            // mRoot null and does nothing more.
            Stop();
            if (mRoot != null)
            {
                Action root = mRoot;
                mRoot = null;
                root.OnRecycle();
                UnityCommon.Singleton<ActionGroupPool>.Instance().Free(mName, root);
            }
        }
    }
}
