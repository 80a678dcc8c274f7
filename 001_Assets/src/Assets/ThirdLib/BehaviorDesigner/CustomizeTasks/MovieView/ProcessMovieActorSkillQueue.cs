/*
 * Behavior tree action that asks the ActorFakeSkillStage component on its GameObject to process
 * the queue with the shared QueueID. It succeeds in the same update, so the behavior tree moves on
 * without waiting for that queue to finish.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Framework;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("MovieActor")]
    [TaskDescription("播放动作\n" +
        "可以设置打断当前动作\n" +
        "ActionID:动作id\nBreakCurrentAction:是否打断当前动作\nActionWaitUtilEnd:是否等待动作完成")]
    [TaskIcon("Assets/Icons/ProcessMovieActorSkillQueue.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class ProcessMovieActorSkillQueue : Action
    {
        public SharedInt QueueID;

        public override TaskStatus OnUpdate()
        {
            ActorFakeSkillStage a = GetComponent<ActorFakeSkillStage>();
            a.ProcessQueue(QueueID.Value);

            return TaskStatus.Success;
        }
    }

}
