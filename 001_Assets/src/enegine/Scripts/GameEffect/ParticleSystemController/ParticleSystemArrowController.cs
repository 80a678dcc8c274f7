/*
 * Adds an arrow object to the looping controller's lifecycle. Waking shows the arrow, and sleeping
 * hides it either at once or after mDelayHideArrowTime seconds, through a coroutine that the
 * inherited coroutine cleanup also cancels.
 */
using UnityEngine;
using System.Collections;

namespace GameEffects
{
	public class ParticleSystemArrowController : ParticleSystemLoopController
	{
		[AdvancedInspector.Group("弓箭")]
		[AdvancedInspector.Descriptor("弓箭对象")]
		[SerializeField]
		public GameObject mArrow;

		[AdvancedInspector.Group("弓箭")]
		[AdvancedInspector.Descriptor("弓箭延时隐藏")]
		[SerializeField]
		public float mDelayHideArrowTime;

		protected Coroutine DelayHideArrowCoroutine;

		[HideInInspector]
		protected override void DOSleep()
		{
			base.DOSleep();
			//有箭的 立即暗藏
			if (mArrow != null)
			{
				if (mDelayHideArrowTime > 0)
				{
					DelayHideArrowCoroutine = StartCoroutine(DoDelayHideArrow(mDelayHideArrowTime));
				}
				else
				{
					mArrow.SetActive(false);
				}
			}
		}

		protected override void KillAllCoroutines()
		{
			base.KillAllCoroutines();
			if (DelayHideArrowCoroutine != null)
			{
				StopCoroutine(DelayHideArrowCoroutine);
				DelayHideArrowCoroutine = null;
			}
		}

		public override void DOWakeup(bool flag)
		{
			// base.DOWakeup runs KillAllCoroutines, which stops any hide still pending from the
			// last sleep before the arrow is shown again.
			base.DOWakeup(flag);
			if (mArrow != null)
			{
				mArrow.SetActive(true);
			}
		}
		private IEnumerator DoDelayHideArrow(float t)
		{
			yield return new WaitForSeconds(t);
			DelayHideArrowCoroutine = null;
			mArrow.SetActive(false);
		}
	}
}
