/*
 * Behavior tree action that raises an event on the behavior tree that owns it, attaching up to
 * three shared-variable values, and succeeds in the same update.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom")]
    [TaskDescription("Sends an event to the behavior tree, returns success after sending the event.")]
	[TaskIcon("{SkinColor}SendEventIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=121")]
    public class SendEventSelf : Action
    {
        [Tooltip("The event to send")]
        public SharedString eventName;
        [Tooltip("The group of the behavior tree that the event should be sent to")]
        [SharedRequired]
        public SharedVariable argument1;
        [Tooltip("Optionally specify a second argument to send")]
        [SharedRequired]
        public SharedVariable argument2;
        [Tooltip("Optionally specify a third argument to send")]
        [SharedRequired]
        public SharedVariable argument3;

        public override void OnStart()
        {

        }
        public override TaskStatus OnUpdate()
        {
            // Arguments are taken in order, and the first null or None one ends the list. For
            // example, with argument1 and argument3 set but argument2 None, only argument1 is
            // sent. Each value is sent typed as object.
            if (argument1 == null || argument1.IsNone) {
                Owner.SendEvent(eventName.Value);
            } else if (argument2 == null || argument2.IsNone) {
                Owner.SendEvent<object>(eventName.Value, argument1.GetValue());
            } else if (argument3 == null || argument3.IsNone) {
                Owner.SendEvent<object, object>(eventName.Value, argument1.GetValue(), argument2.GetValue());
            } else {
                Owner.SendEvent<object, object, object>(eventName.Value, argument1.GetValue(), argument2.GetValue(), argument3.GetValue());
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Resets only the event name; the argument slots keep whatever they referenced.
            eventName = string.Empty;
        }
    }
}
