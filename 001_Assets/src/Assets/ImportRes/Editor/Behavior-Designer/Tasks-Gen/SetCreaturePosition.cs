/*
 * Behavior tree action that moves the creature on the tree's own object to the X and Z of a target
 * point, optionally snapping it to the ground, and succeeds immediately.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using System;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("SetCreaturePosition")]
	[TaskDescription("SetCreaturePosition")]
	[TaskIcon("Assets/Icons/SetCreaturePosition.png")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
	public class SetCreaturePosition : Action
	{
		public SharedVector3 TargetPoint;
		public SharedBool IsDetectGroud;
		protected Creature mCreature;

		public override void OnAwake()
		{
			base.OnAwake();
			mCreature = gameObject.GetComponent<Creature>();
		}
		public override void OnStart()
		{
			// Movement is stopped first. The target's Y is ignored, so height stays unchanged
			// unless ground detection is on.
			mCreature.StopMove(true);
			mCreature.SetLocationXZ(TargetPoint.Value.x, TargetPoint.Value.z);
			if (IsDetectGroud.Value)
			{
				mCreature.DetectGround();
			}
		}
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
	}
}
