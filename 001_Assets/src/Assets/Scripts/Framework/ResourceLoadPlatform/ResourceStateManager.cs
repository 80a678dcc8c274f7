/*
 * Singleton that listens to both game-state and game-mode changes; of its hooks, only
 * QuitApplication does any work, and it shuts down the logger. The other hooks are empty, and
 * because IsDataReady returns true it never holds up a game mode's readiness check.
 */
using UnityEngine;

namespace GameState
{
    class ResourceStateManager : UnityCommon.Singleton<ResourceStateManager>, UnityCommon.IGameStateListener, UnityCommon.IGameModeListener
    {
        public void StartupApplication()
        {
        }

        public void EnterGameState()
        {            
        }

        public void LeaveGameState()
        {
        }

        public void QuitApplication()
        {
            UnityCommon.GameLogger.Fini();
        }

        public void EnterMode(UnityCommon.IGameMode oldMode)
        {
        }

        public void LeaveMode(UnityCommon.IGameMode newMode)
        {
        }

        public bool IsDataReady()
        {            
            return true;
        }

        //场景有关的
        // begin...
        public void EnterSceneMap(object param)
        {
        }

        public void LeaveSceneMap(object param)
        {
        }

        public void OnSceneLoadStart()
        {
        }

        public void OnSceneLoadFinish()
        {
        }
        // end...

    }
}
