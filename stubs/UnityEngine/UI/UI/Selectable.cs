// Stand-in for Unity's UnityEngine.UI.Selectable and Button (engine not available here): called members only.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        protected Selectable()
        {
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                // No colour, sprite or animation transition follows here, unlike Unity, which
                // updates the look of the selection state when interactable changes.
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }

        // Interactable unless a CanvasGroup above says otherwise (up to one that ignores its parents).
        public virtual bool IsInteractable()
        {
            bool groupsAllowInteraction = true;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup[] groups = t.GetComponents<CanvasGroup>();
                bool stop = false;
                for (int i = 0; i < groups.Length; i++)
                {
                    if (!groups[i].enabled)
                    {
                        continue;
                    }
                    if (!groups[i].interactable)
                    {
                        groupsAllowInteraction = false;
                        stop = true;
                    }
                    if (groups[i].ignoreParentGroups)
                    {
                        stop = true;
                    }
                }
                if (stop)
                {
                    break;
                }
            }
            return groupsAllowInteraction && m_Interactable;
        }

        public virtual void Select()
        {
            // Unity also returns when the event system is already in the middle of a selection;
            // this stub has no such check.
            if (EventSystem.current == null)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // Selects even when navigation is off, unlike Unity, which skips selection for
            // navigation mode None; no pressed state or transition is kept here either.
            if (IsInteractable() && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
        }

        /// <summary>
        /// These handlers do nothing here; in Unity they track pointer and selection state to drive
        /// visual transitions.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button()
        {
        }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }
}
