/*
 * Delays the final DOSleepSelf by SleepDelay seconds through a coroutine, and cancels that
 * coroutine when the effect wakes again; subclasses add their own coroutines to KillAllCoroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace GameEffects
{
    public class ParticleSystemLoopController : ParticleSystemLifeController
    {
		protected Coroutine DelaySleepCoroutine;

		[HideInInspector]
		protected override void DOSleep()
		{
			// The life controller leaves this component disabled when Loop is set, so a looping
			// effect takes this immediate branch.
			if (!isActiveAndEnabled)
			{
				DOSleepSelf();
			}
			else
			{
                KillAllCoroutines();
                DelaySleepCoroutine = StartCoroutine(DoDelaySleep(SleepDelay));
			}
		}

		public override void DOWakeup(bool isRespawn)
		{
			if (!gameObject.activeSelf)
			{
				Debug.LogWarning("DoWakeup should be called when activeSelf == true");
				return;
			}
			base.DOWakeup(isRespawn);
			KillAllCoroutines();
		}

		public override void DOSleepSelf()
		{
			base.DOSleepSelf();
		}
		protected virtual void KillAllCoroutines()
		{
			if (DelaySleepCoroutine != null)
			{
				StopCoroutine(DelaySleepCoroutine);
				DelaySleepCoroutine = null;
			}
		}

		private IEnumerator DoDelaySleep(float t)
		{
			yield return new WaitForSeconds(t);
			DelaySleepCoroutine = null;
			DOSleepSelf();
		}
    }
}
