/*
 * Base for the UI transitions. The two flags make enabling the object run EntryTransition and
 * disabling it run ExitTransition. The virtual methods do nothing here and are filled in by
 * subclasses such as TweenUITransition.
 */
using UnityEngine;

namespace UIMotion {
    public class UITransition : MonoBehaviour
    {
        public bool CallEntryWhenEnanbled;
        public bool CallExitWhenDisable;

        void OnEnable()
        {
            if (CallEntryWhenEnanbled)
            {
                EntryTransition();
            }
        }

        void OnDisable()
        {
            if (CallExitWhenDisable)
            {
                ExitTransition();
            }
        }

        public virtual void EntryTransition()
        {
        }

        public virtual void ExitTransition()
        {

        }

        public virtual void StopTransition()
        {

        }

        public virtual void OnDestroy()
        {

        }
    }
}
