/*
 * Satisfies IGridContact with its own transform and an inspector-set radius that defaults to 0.5.
 */
using UnityEngine;

namespace TriggerSystem
{
    public class TriggerContact : MonoBehaviour, IGridContact
    {
        public float mContactRadius = 0.5f;

        public Transform ContactTransform
        {
            get { return transform; }
        }

        public float ContactRadius
        {
            get { return mContactRadius; }
        }
    }
}
