/*
 * Drives a three-part effect from an Animator. When the animator enters the states hashed from
 * "start", "loop" or "end", the matching child controller is activated and woken, and entering
 * "end" also sleeps EffectToStopWhenEndStart if it is active. DOWakeup clears the bEnd parameter,
 * hides the children and hooks OnStateEnter and OnStateLeave into the EffectStateMachineBehaviour
 * on the animator. Sleeping raises bEnd and starts a coroutine that, after SleepDelay seconds,
 * hides the children and hands the object to the base sleep path. InitHash must run first, since
 * the static hashes stay zero until it does.
 */
using System.Collections;
using UnityEngine;

namespace GameEffects
{
	public class ParticleSystemAnimatorController : ParticleSystemController
	{
		[AdvancedInspector.Group("播放")]
		[AdvancedInspector.Descriptor("Animator")]
		[SerializeField]
		public Animator mAnimator;

		[AdvancedInspector.Group("播放")]
		[AdvancedInspector.Descriptor("进入开始需播放的特效")]
		[SerializeField]
		public ParticleSystemController StartEffect;

		[AdvancedInspector.Group("播放")]
		 [AdvancedInspector.Descriptor("进入循环动画时的特效")]
		[SerializeField]
		public ParticleSystemController LoopEffect;

		[AdvancedInspector.Group("播放")]
		[AdvancedInspector.Descriptor("进入结束需播放的特效")]
		[SerializeField]
		public ParticleSystemController EndEffect;


		[AdvancedInspector.Group("播放")]
		[AdvancedInspector.Descriptor("使用动画的根节点")]
		[SerializeField]
		public Transform mAnimatorRoot;

		[AdvancedInspector.Group("停止")]
		[AdvancedInspector.Descriptor("进入结束需停止的特效")]
		[SerializeField]
		public ParticleSystemController EffectToStopWhenEndStart;

		/// <summary>
		/// Makes InitHash compute the four hashes once; they are static and shared by every
		/// instance.
		/// </summary>
		private static bool initHash = false;

		private const string EndIDKeyForHash = "bEnd";
		/// <summary>
		/// Pending delayed sleep; DOWakeup and DOSleep stop it, so a re-wake or a repeated sleep
		/// cancels the earlier countdown.
		/// </summary>
		protected Coroutine DelaySleepCoroutine;

		[HideInInspector]
		public static int EndIDHash;
		[HideInInspector]
		public static int StartHash; //start
		[HideInInspector]
		public static int LoopHash; //loop
		[HideInInspector]
		public static int EndDHash;//end

		public static void InitHash()
		{
			if (initHash)
			{
				return;
			}
			initHash = true;
			EndIDHash = Animator.StringToHash(EndIDKeyForHash);
			StartHash = Animator.StringToHash("start");
			LoopHash = Animator.StringToHash("loop");
			EndDHash = Animator.StringToHash("end");
		}

		public override void InitEditor()
		{
		}

		public override void DOWakeup(bool isRespawn = false)
		{
			if (DelaySleepCoroutine != null)
			{
				StopCoroutine(DelaySleepCoroutine);
				DelaySleepCoroutine = null;
			}
			// Clears the flag that DOSleep raised, so the previous sleep's value doesn't carry
			// into the new run.
			mAnimator.SetBool(EndIDHash, false);

			if (StartEffect != null && StartEffect.gameObject.activeSelf)
			{
				StartEffect.gameObject.SetActive(false);
			}

			if (LoopEffect != null && LoopEffect.gameObject.activeSelf)
			{
				LoopEffect.gameObject.SetActive(false);
			}

			if (EndEffect != null && EndEffect.gameObject.activeSelf)
			{
				EndEffect.gameObject.SetActive(false);
			}

			// GetBehaviour returns the first EffectStateMachineBehaviour on the animator, and its
			// callbacks are reassigned on every wake, replacing whatever was hooked before.
			var behavior = mAnimator.GetBehaviour<EffectStateMachineBehaviour>();
			behavior.mOnStateEnter = this.OnStateEnter;
			behavior.mOnStateLeave = this.OnStateLeave;
		}

		private void SleepEffect(ParticleSystemController p)
		{
			p.gameObject.SetActive(false);
		}

		/// <summary>
		/// Children that finish sleeping are only deactivated and stay under this object, instead
		/// of going through the base destroy or despawn path.
		/// </summary>
		protected override void Awake()
		{
			if (StartEffect != null)
			{
				StartEffect.SleepHandler = this.SleepEffect;
			}

			if (LoopEffect != null)
			{
				LoopEffect.SleepHandler = this.SleepEffect;
			}

			if (EndEffect != null)
			{
				EndEffect.SleepHandler = this.SleepEffect;
			}
		}

		public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Only one branch runs per entry, and a child that is already active is left alone, so
			// re-entering a state doesn't restart it. Children are woken through DOWakeup
			// directly, which skips the base Wakeup state checks.
			if (StartEffect != null && stateInfo.shortNameHash == StartHash)
			{
				if (!StartEffect.gameObject.activeSelf)
				{
					StartEffect.gameObject.SetActive(true);
					StartEffect.DOWakeup();
				}
			}
			else if (LoopEffect != null && stateInfo.shortNameHash == LoopHash)
			{
				if (!LoopEffect.gameObject.activeSelf)
				{
					LoopEffect.gameObject.SetActive(true);
					LoopEffect.DOWakeup();
				}
			}
			else if (stateInfo.shortNameHash == EndDHash)
			{
				Debug.Log("ParticleSystemAnimatorController end Enter");
				if (EffectToStopWhenEndStart != null && EffectToStopWhenEndStart.gameObject.activeSelf)
				{
					EffectToStopWhenEndStart.Sleep();
				}

				if (EndEffect != null && !EndEffect.gameObject.activeSelf)
				{
					EndEffect.gameObject.SetActive(true);
					EndEffect.DOWakeup();
				}
			}
		}

		public void OnStateLeave(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (stateInfo.shortNameHash == StartHash)
			{
				Debug.Log("ParticleSystemAnimatorController start Exit");
			}
			else if (stateInfo.shortNameHash == LoopHash)
			{
				Debug.Log("ParticleSystemAnimatorController loop Exit");
			}
			else if (stateInfo.shortNameHash == EndDHash)
			{
				Debug.Log("ParticleSystemAnimatorController end Exit");
			}
		}

		protected override void DOSleep()
		{
			if (DelaySleepCoroutine != null)
			{
				StopCoroutine(DelaySleepCoroutine);
			}

			// After SleepDelay seconds, DoDelaySleep clears the handle and calls DOSleepSelf; with
			// SleepDelay 0.5, the children are hidden half a second after Sleep.
			DelaySleepCoroutine = StartCoroutine(DoDelaySleep(SleepDelay));
			mAnimator.SetBool(EndIDHash, true);
		}

		private IEnumerator DoDelaySleep(float t)
		{
			yield return new WaitForSeconds(t);
			DelaySleepCoroutine = null;
			DOSleepSelf();
		}

		public override void DOSleepSelf()
		{
			// Children are reset only when a sleep handler is set; without one, the base call
			// disposes of the whole object through EffectObjectBase, the pool or destruction.
			if (m_SleepHandler != null)
			{
				mAnimator.SetBool(EndIDHash, false);
				if (StartEffect != null && StartEffect.gameObject.activeSelf)
				{
					StartEffect.gameObject.SetActive(false);
				}

				if (LoopEffect != null && LoopEffect.gameObject.activeSelf)
				{
					LoopEffect.gameObject.SetActive(false);
				}

				if (EndEffect != null && EndEffect.gameObject.activeSelf)
				{
					EndEffect.gameObject.SetActive(false);
				}
			}

			base.DOSleepSelf();
		}
	}
}
