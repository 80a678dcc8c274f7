/*
 * Stops the effect whose handle is stored in EffectHandle and then zeroes the handle, so a
 * repeated stop returns early. It acts on start and, when RemoveWhenComplete is set, again on
 * behavior completion.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using GameEffects;
using UnityCommon;
namespace BehaviorDesigner.Runtime.Tasks
{
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
	[TaskIcon("Assets/Icons/StopEffect.png")]
	[TaskCategory("特效")]
	[TaskDescription("停止特效")]
	public class StopEffect : Action
	{
		[Tooltip("当前特效")]
		public SharedInt EffectHandle;
		public bool StopMoveEffect = false;
		[Tooltip("BehaviorTree完成时,同时销毁特效对象")]
		public bool RemoveWhenComplete = true;

		public override void OnStart()
		{
			StopRunningEffect();
		}

		private void StopRunningEffect()
		{
			int handle = EffectHandle.Value;
			// Zero stands for no effect, so the manager is not queried.
			if (handle == 0)
			{
				return;
			}
			EffectObjectBase targetEffect = null;
			if (SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(handle, out targetEffect))
			{
				if (StopMoveEffect)
				{
					// With StopMoveEffect set, the effect is expected to carry an EffectMoveBase,
					// which is stopped before the effect sleeps.
					EffectMoveBase baseEff = targetEffect.GetComponent<EffectMoveBase>();
					baseEff.Stop();
				}
				targetEffect.RequestSleep(true);
			}
			// The handle is cleared even when no effect was found, so a lost handle doesn't
			// linger.
			EffectHandle.Value = 0;
		}

		public override void OnBehaviorComplete()
		{
			if (RemoveWhenComplete)
			{
				StopRunningEffect();
			}
			base.OnBehaviorComplete();
		}

		public override void OnReset()
		{
			EffectHandle.Value = 0;
		}
	}
}
