/*
 * Scene component that publishes itself as the static Instance on Awake and implements the game
 * state listener callbacks.
 */
using UnityCommon;
using UnityEngine;

namespace Lua
{
    public class EntityDetector : MonoBehaviour, IGameStateListener
    {
        public static EntityDetector Instance
        {
            get;
            private set;
        }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            // A later Awake replaces Instance, so destroying an older detector leaves the newer
            // one in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }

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
        }
    }
}
