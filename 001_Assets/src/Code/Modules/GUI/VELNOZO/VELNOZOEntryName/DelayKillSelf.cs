/*
 * Destroys its game object DelayTime seconds after Start; a negative delay keeps it alive.
 */
using UnityEngine;

namespace VELNOZO
{
    public class DelayKillSelf : MonoBehaviour
    {
        public float DelayTime = 3f;

        protected virtual void Start()
        {
            if (DelayTime >= 0f)
            {
                Destroy(gameObject, DelayTime);
            }
        }
    }
}
