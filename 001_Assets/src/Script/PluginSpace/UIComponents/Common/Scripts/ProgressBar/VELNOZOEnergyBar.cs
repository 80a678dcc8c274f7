/*
 * Shows an energy value as a mask RectTransform whose width is the _value / Max share of the width
 * Awake recorded, and moves a pointer right from its Awake position by that same width. Because
 * Awake captures the full size, the mask must be at full width when Awake runs. AnimateDuation
 * reveals the bar, hides the overlayer, shows the pointer only when start is not above end, then
 * hands off to the base animation. OnProgressFinish pops the overlayer and OnFadeComplete hides
 * the whole bar.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using AdvancedInspector;
using UnityEngine.Events;
using Priveza;


namespace VELNOZO
{
	public class VELNOZOEnergyBar : VELNOZOProgressbarBase
	{
		[Group("energy")]
		public RectTransform progressMask;
		
		[Group("energy")]
		public RectTransform pointer;
		
		[Group("energy")]
		public RectTransform overlayer;

        private Image pointerImage;

		private Vector2 MaskSize;
        private Vector2 PointerStart;


        protected override void Awake()
		{
			base.Awake();
			MaskSize = progressMask.sizeDelta;
            PointerStart = pointer.anchoredPosition;
            pointerImage=pointer.GetComponent<Image>();
		}

		protected void Start()
		{
			UpdateProgressbar();
		}
		
		protected override void OnDestroy()
		{
			DG.Tweening.ShortcutExtensions.DOKill(overlayer, false);
			base.OnDestroy();
		}
		
		public override void AnimateDuation(int start, int end, float duration)
		{
			base.gameObject.SetActive(true);
			overlayer.gameObject.SetActive(false);
            if (start > end)
                pointer.gameObject.SetActive(false);
            else
                pointer.gameObject.SetActive(true);

            base.AnimateDuation(start, end, duration);
		}
		
		// Update the width of the bar without animations
		public override void UpdateProgressbar()
		{
			float percent = _value / (float)Max;
			
			Vector2 newSize = progressMask.sizeDelta;

			// For example, _value 30 of Max 120 with a 400-wide mask gives a width of 100, so the
			// pointer sits 100 units right of its start.
			newSize.x = (_value / (float)Max) * MaskSize.x;
			progressMask.sizeDelta = newSize;
			
			Vector2 pointerPosition = pointer.anchoredPosition;
            pointerPosition.x = PointerStart.x + newSize.x;
			pointer.anchoredPosition = pointerPosition;



            if (OnValueChanged != null)
			{
				OnValueChanged.Invoke(progressText, percent, ProgressTextValue);
			}
		}
		
		public override void OnProgressFinish()
		{
			overlayer.gameObject.SetActive(true);
			overlayer.localScale = new Vector3(1.05f, 1.5f, 1.1f);
			ShortcutExtensions.DOKill(overlayer, false);
			ShortcutExtensions.DOScale(overlayer.transform, 1.0f, 0.1f);
		}
		
		public override void OnFadeComplete()
		{
			gameObject.SetActive(false);
		}
	}
}
