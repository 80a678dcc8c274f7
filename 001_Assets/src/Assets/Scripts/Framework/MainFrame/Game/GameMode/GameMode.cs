/*
 * Base game mode that keeps a list of listeners and passes mode changes on to them; subclasses
 * override the virtual hooks for init, teardown and level loading. EnterMode and LeaveMode notify
 * every listener in the order it was added, and IsDataReady reports ready only when all listeners
 * do.
 */
using Common;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class GameMode : Common.Scheduler, IGameMode
    {
        [SerializeField]
        public bool SupportEntity;

        [SerializeField]
        public string GameModeName = string.Empty;
        public string gameModeName
        {
            get
            {
                return GameModeName;
            }
        }
        /// <summary>
        /// Filled only through AddGameModeListener, which does not check for duplicates, so a
        /// listener added twice is notified twice.
        /// </summary>
        protected List<IGameModeListener> mGameModeListeners = new List<IGameModeListener>();

        internal void AddGameModeListener(IGameModeListener o)
        {
            mGameModeListeners.Add(o);
        }

        internal virtual void Init()
        { }

        internal virtual void Fini()
        { }

        public virtual void EnterMode(IGameMode OldMode)
        {
            for (int i = 0; i < mGameModeListeners.Count; ++i)
            {
                mGameModeListeners[i].EnterMode(OldMode);
            }
        }

        public virtual void LeaveMode(IGameMode NewMode)
        {
            for (int i = 0; i < mGameModeListeners.Count; ++i)
            {
                mGameModeListeners[i].LeaveMode(NewMode);
            }
        }

        internal virtual void OnLevelLoadStart()
        { }

        internal virtual void OnLevelLoadFinish()
        {
        }

        /// <summary>
        /// Stops at the first listener that reports false; with no listeners it returns true.
        /// </summary>
        internal virtual bool IsDataReady()
        {
            for (int i = 0; i < mGameModeListeners.Count; ++i)
            {
                bool bDataReady = mGameModeListeners[i].IsDataReady();
                if (!bDataReady)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Explicit interface member that returns the base class's name rather than GameModeName.
        /// </summary>
        string IGameMode.name
        {
            get
            {
                return base.name;
            }
        }
    }
}
