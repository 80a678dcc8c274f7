/*
 * Marks the GameObject carrying this component to survive scene loads, in Awake.
 */
using UnityEngine;
using Common.TypeData;

namespace GameLogic
{
    public class NetworkDisplayer : MonoBehaviour
    {
        public NetworkDisplayer()
        {
        }
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
