/*
 * Invokes a button's onClick handlers when the base timeout fires, creating the timeout event if
 * the inspector left it null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOButtonTimeoutController : VELNOZOTimeoutController
    {
        public Button m_target;

        protected override void Awake()
        {
            if (m_onTimeout == null)
                m_onTimeout = new OnTimeout();

            // Added before base.Awake, so the listener is in place before the base class begins
            // its own setup.
            m_onTimeout.AddListener(OnButtonClick);

            base.Awake();
        }

        private void OnButtonClick()
        {
            m_target.onClick.Invoke();
        }
    }
}
