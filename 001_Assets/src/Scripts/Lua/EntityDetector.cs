using UnityCommon;
using UnityEngine;

namespace Lua
{
    // Finds entities around the player for Lua scripts; registered with the game mode when it exists.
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
