/*
 * Restarts an object from a list by index. An active object is turned off and then on again, so
 * its components go through disable and enable; an inactive object is just turned on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActorAnimator
{
    public class ActorParticleControl : MonoBehaviour
    {
        public List<GameObject> ActiveControllers = new List<GameObject>();

        public void ResetActiveObjcet(int index)
        {
            GameObject target = ActiveControllers[index];
            if (target.activeSelf)
            {
                target.SetActive(false);
            }
            target.SetActive(true);
        }
    }
}
