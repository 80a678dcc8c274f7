/*
 * Game mode for action play that exposes itself through the static Instance only while it is
 * active. EnterMode notifies listeners first, then sets Instance and starts the entity and avatar
 * subsystems. LeaveMode tears those subsystems down and clears Instance, and the base class
 * notifies listeners last.
 */
using GameLogic;
using GameState.Command;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class ARPGMode : GameMode
    {
        private static ARPGMode _mInstance;

        public ARPGMode()
        {
        }
        
        public static ARPGMode Instance
        {
            get
            {
                return _mInstance;
            }
        }

        internal override void Init()
        {
            base.Init();
        }

        public override void EnterMode(IGameMode OldMode)
        {
            base.EnterMode(OldMode);
            // Set after the base listeners have run, so a listener that reads Instance inside
            // EnterMode does not yet see this mode.
            _mInstance = this;
            EntityManager.Instance.EnterMode(OldMode);
            PlayerAvatarControl.EnterMode();
        }

        public override void LeaveMode(IGameMode NewMode)
        {
            Framework.SceneHistory.Instance.CleanupHistory();
            PlayerAvatarControl.Reset();
            PlayerAvatarControl.LeaveMode();
            GameLogic.EntityManager.Instance.LeaveMode(NewMode);
            GameModeManager.Instance.DisableRealTimeShadow();
            CleanupScheduler();
            Singleton<SceneModel>.Instance().Cleannup();
            DestroyEasyTouch();
            CommandPool.Clear();
            StopAllCoroutines();
            // Cleared before listeners are told about the switch, so during LeaveMode they see
            // Instance as null.
            _mInstance = null;
            if (VELNOZO.CSGUIHUDTextCanvas.Instance != null)
            {
                VELNOZO.CSGUIHUDTextCanvas.Instance.ClearBuffer();
            }
            base.LeaveMode(NewMode);
        }

        /// <summary>
        /// Always ready, without asking any listener.
        /// </summary>
        internal override bool IsDataReady()
        {
            return true;
        }

        private void CreareEasyTouch()
        {
        }

        private void DestroyEasyTouch()
        {
        }
    }
}
