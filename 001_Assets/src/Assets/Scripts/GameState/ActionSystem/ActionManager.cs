/*
 * Owns one ActionRunner for this GameObject and drives it each frame. SetCurrentAction builds a
 * tree from the ActionGroupPool singleton and replaces the runner. Shared variables set while no
 * runner exists are held and then copied into the next one. EnableAction starts or resumes the
 * tree with this object's Creature, and DisableAction pauses or stops it. Update advances the tree
 * unless it is paused, and destruction hands the tree back to the pool.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using UnityEngine;

namespace ActionSystem
{
    public class ActionManager : MonoBehaviour
    {
        public int CommandTag;

        private ActionRunner mRunner;
        /// <summary>
        /// Cleared only after a successful SetCurrentAction, so a failed call keeps these values
        /// for the next attempt.
        /// </summary>
        private readonly Dictionary<int, object> mPendingVariables = new Dictionary<int, object>();
        private bool mPaused;
        private float mEnableTime = -1f;

        public ActionRunner CurrentActionRunner
        {
            get { return mRunner; }
        }

        public ActionStatus CurrentActionStatus
        {
            get { return mRunner == null ? ActionStatus.Inactive : mRunner.Status; }
        }

        // Time.time of the last EnableAction (-1 before the first).
        public float EnableTime
        {
            get { return mEnableTime; }
        }

        // Makes the named tree of the ActionGroupPool the one to run next; the tree that was there stops.
        public bool SetCurrentAction(string name)
        {
            // The old tree is released first, so an unknown or failing name leaves the manager
            // with no runner rather than the previous one.
            ReleaseRunner();
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            ActionGroupPool pool = UnityCommon.Singleton<ActionGroupPool>.Instance();
            ActionDataSource source = pool.GetActionDataSource(name);
            if (source == null)
            {
                Debug.LogErrorFormat("ActionManager {0}: no action tree named {1}", gameObject.name, name);
                return false;
            }

            Action root;
            try
            {
                // An exception while the tree is built is logged and reported as false.
                root = pool.Alloc(name);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("ActionManager {0}: action tree {1} could not be built: {2}", gameObject.name, name, e.Message);
                return false;
            }

            mRunner = new ActionRunner(name, source, root);
            foreach (var pair in mPendingVariables)
            {
                mRunner.SetSharedVariable(pair.Key, pair.Value);
            }
            mPendingVariables.Clear();
            return true;
        }

        public void SetSharedVariable(int index, object value)
        {
            if (mRunner != null)
            {
                mRunner.SetSharedVariable(index, value);
            }
            else
            {
                // A later value for the same index overwrites the earlier one.
                mPendingVariables[index] = value;
            }
        }

        // Runs the current tree: resumes it when paused, else starts it (again, when it had stopped or finished).
        public void EnableAction()
        {
            if (mRunner == null)
            {
                return;
            }
            mEnableTime = Time.time;
            // A pause taken while the tree was running resumes where it was. Only a tree that is
            // no longer running is restarted.
            if (mPaused)
            {
                mPaused = false;
                if (mRunner.IsRunning)
                {
                    return;
                }
            }
            // Stop acts only on a live run, so Start always begins from the root after any running
            // tree has ended.
            mRunner.Stop();
            mRunner.Start(GetComponent<Creature>());
        }

        public void DisableAction(bool pause)
        {
            if (mRunner == null)
            {
                return;
            }
            if (pause)
            {
                // Pausing a tree that is not running sets no pause, so the next EnableAction
                // restarts it.
                mPaused = mRunner.IsRunning;
                return;
            }
            mPaused = false;
            mRunner.Stop();
        }

        void Update()
        {
            // While paused, the runner gets no updates, so its status stays Running.
            if (mRunner != null && !mPaused)
            {
                mRunner.Update();
            }
        }

        void OnDestroy()
        {
            ReleaseRunner();
        }

        private void ReleaseRunner()
        {
            mPaused = false;
            if (mRunner != null)
            {
                // The field is cleared before Release, so this manager holds no runner even if
                // Release throws.
                ActionRunner runner = mRunner;
                mRunner = null;
                runner.Release();
            }
        }
    }
}
