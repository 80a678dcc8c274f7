/*
 * Walks the player to a dropped object given as the first Enter argument. Once within CollectRange
 * and lootable, it requests the pickup and returns to idle. While the state is active it disables
 * the creature's DropObjectCollector and restores its earlier enabled flag on Leave. Updates wait
 * for PICKUP_TICK_INTERVAL and for the collect cooldown.
 */
using Framework;
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStateSeekAndCollect : AIStatePlayerBase
	{
		public static float PICKUP_TICK_INTERVAL = 0.1f;

		private CreaturePtr mTargetDropObject;

		private Vector3 targetPosition;

		private bool mWasCollectorEnabled;

		private DropObjectCollector mCollector;

		public AIStateSeekAndCollect()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			return true;
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			Creature item = (Creature)args[0];
			this.mTargetDropObject = item.ThisWeakPtr;
			eWalkCommandResult eWalkCommandResult = this.mCreature.CommandWalk(item.ThisTransform.position, 1);
			this.mNextTick = 0f;
			this.mCollector = this.mCreature.GetComponent<DropObjectCollector>();
			// The earlier flag is saved so Leave restores it rather than forcing the collector on.
			this.mWasCollectorEnabled = this.mCollector.enabled;
			this.mCollector.enabled = false;
		}

		public override void Leave(AIState newstate)
		{
			this.mCollector.enabled = this.mWasCollectorEnabled;
		}

		public override void SelfUpdate()
		{
			if (!base.IsNextTick(AIStateSeekAndCollect.PICKUP_TICK_INTERVAL))
			{
				return;
			}
			if (DropObjectInterface.IsCollectCD())
			{
				return;
			}
			// A vanished object sends the player back to idle without a pickup.
			if (!this.mTargetDropObject.IsVaild)
			{
				this.mOwner.ChangeState("idle", new object[0]);
				return;
			}
			// Squared lengths avoid a square root. For example, with CollectRange 2 any
			// sqrMagnitude up to 4 counts as in range.
			float single = (this.mCreature.ThisTransform.position - this.mTargetDropObject.ThisTransform.position).sqrMagnitude;
			// IsCanLoot returns an int, and only positive values allow the pickup request.
			if (single <= DropObjectInterface.CollectRange * DropObjectInterface.CollectRange && (this.mTargetDropObject.Object as DropObject).IsCanLoot() > 0)
			{
				DropObjectInterface.Request_PickupDropObject(this.mTargetDropObject.Object);
				this.mOwner.ChangeState("idle", new object[0]);
				return;
			}
		}
	}
}
