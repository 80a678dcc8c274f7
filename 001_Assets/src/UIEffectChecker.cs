/*
 * Each frame scans this object's child particle controllers, inactive ones included, and passes
 * each controller's object to UIEffectController.CreateAction once. It recognises controllers
 * already handled by their instance ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ActorSystem
{
    public class UIEffectChecker : MonoBehaviour
    {
        private List<int> checkedControllerIds = new List<int>();

        private void Update()
        {
            UpdateCheckEffect();
        }

        private void OnDestroy()
        {
            checkedControllerIds = null;
        }

        private void UpdateCheckEffect()
        {
            GameEffects.ParticleSystemController[] controllers = gameObject.GetComponentsInChildren<GameEffects.ParticleSystemController>(true);
            if (null != controllers)
            {
                for (int i = 0; i < controllers.Length; i++)
                {
                    int instanceID = controllers[i].GetInstanceID();
                    // IDs are never removed while the object lives, so a controller is handled
                    // once even if it is disabled and re-enabled. The list and its linear lookup
                    // grow with every new controller.
                    if (checkedControllerIds.Contains(instanceID))
                    {
                        continue;
                    }
                    checkedControllerIds.Add(instanceID);
                    UIEffectController.Instance.CreateAction(controllers[i].gameObject);
                }
            }
        }
    }
}
