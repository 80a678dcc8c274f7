/*
 * Alarm region controllers time out thirty seconds after each enable and then remove themselves
 * from the manager's list.
 */
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;
using System.Collections;

namespace GameState.Effect
{
    public class AlarmRegionController : MonoBehaviour
    {
        void OnEnable()
        {
            // Each enable starts its own 30-second coroutine.
            StartCoroutine(TimeoutRemove(30.0f));
        }

        IEnumerator TimeoutRemove(float Lifetime)
        {
            yield return new WaitForSeconds(Lifetime);
            DoSleep();
        }

        void DoSleep()
        {
            AlarmRegionManager.Instance().Remove(this);
        }

        void Sleep()
        {

        }
    }

    public class AlarmRegionManager : Singleton<AlarmRegionManager>
    {
        List<AlarmRegionController> mControllers = new List<AlarmRegionController>();

        /// <summary>
        /// Removes only the first entry that is the same object; if the controller is absent, the
        /// list is left unchanged.
        /// </summary>
        public void Remove(AlarmRegionController cc)
        {
            for (int i = 0; i < mControllers.Count; i++)
            {
                if (mControllers[i] == cc)
                {
                    mControllers.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
