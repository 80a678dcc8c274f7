/*
 * Connects a MonoBehaviour to the EventSystem's begin, drag and end drag callbacks. OnBeginDrag
 * sets the protected IsDragged flag, and the virtual OnDrag and OnEndDrag return at once unless
 * that flag is set, so overrides share one begin-drag gate. One public
 * UnityAction<PointerEventData> field is exposed for each drag phase.
 */
namespace VELNOZO
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class VELNOZODragListeners : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		#region IBeginDragHandler implementation
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			IsDragged = true;
		}
		#endregion

		#region IDragHandler implementation
		public virtual void OnDrag(PointerEventData eventData)
		{
			if( !this.IsDragged )
			{
				return;
			}
		}
		#endregion

		#region IEndDragHandler implementation
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if( !this.IsDragged )
			{
				return;
			}
		}
		#endregion
		public UnityAction<PointerEventData> OnBeginDragAction;
		public UnityAction<PointerEventData> OnDragAction;
		public UnityAction<PointerEventData> OnEndDragAction;
		protected bool IsDragged;
	}
}
