/*
 * Makes the finish of the progress bar animation invoke a button's onClick handlers.
 * m_button_click_goes_first decides whether this listener is registered before or after the base
 * class's forwarding listener, and that order decides which runs first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOButtonProgressbarController : VELNOZOProgressbarController
    {
        public Button m_button_target;
        public bool m_button_click_goes_first;

        protected override void Awake()
        {
            // Registered before base.Awake, so the click runs before the OnAnimateFinish
            // forwarding added there.
            if (m_button_click_goes_first)
                m_target.OnAnimateFinish.AddListener(OnButtonClick);

            base.Awake();
            if (!m_button_click_goes_first)
                m_target.OnAnimateFinish.AddListener(OnButtonClick);
        }

        protected void OnButtonClick()
        {
            m_button_target.onClick.Invoke();
        }
    }
}
