/*
 * Decorator that keeps rerunning its child until a time window, opened when the task starts, has
 * elapsed, and can optionally stop early when the child fails. OnStart records the start time and
 * takes a copy of waitTime. The tree polls CanExecute before each child run. OnChildExecuted
 * stores the latest child status, which CanExecute then reads.
 */
using BehaviorDesigner.Runtime;
using Debugger;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks {
	[TaskDescription("The repeater task will repeat execution of its child task until the child task has been run a specified number of times. It has the option of continuing to execute the child task even if the child task returns "
		+ "a failure.")]
	[TaskIcon("{SkinColor}RepeaterUntilTimeout.png")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=37")]
	public class RepeaterUntilTimeout : Decorator {
		[Tooltip("The amount of time to wait")]
		public BehaviorDesigner.Runtime.SharedFloat waitTime  = 1f;
		[Tooltip("Should the task return if the child task returns a failure")]
		public BehaviorDesigner.Runtime.SharedBool endOnFailure;

		private TaskStatus executionStatus;

		private float startTime;

		private float waitDuration;

		public override void OnStart()
		{
			base.OnStart();
			startTime = Time.time;
			waitDuration = waitTime.Value;
		}

		public override bool CanExecute() {
			// With waitTime 2 started at 10.0, runs are allowed until Time.time passes 12.0.
			if (startTime + waitDuration < Time.time) {
				return false;
			}

			// When endOnFailure is set, this reduces to "the last child status is not Failure".
			// OnEnd sets the status back to Inactive so that a restart begins clean.
			return !endOnFailure.Value || (endOnFailure.Value && executionStatus != TaskStatus.Failure);;
		}

		public override void OnChildExecuted(TaskStatus childStatus)
		{
			executionStatus = childStatus;
		}

		public override void OnEnd()
		{
			executionStatus = TaskStatus.Inactive;
		}

		public override void OnReset()
		{
			waitTime = 1f;
		}
	}
}
