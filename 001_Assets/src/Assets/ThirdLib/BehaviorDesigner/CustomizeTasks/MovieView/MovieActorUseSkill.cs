/*
 * Behavior tree action that makes the MovieActor on InputGameObject, or on the task's own object,
 * use a skill. It passes the animator ID, skill ID, moving flag, move target and target object.
 * The task succeeds in the same update and does not wait for the skill to finish.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Framework;
using ConfigData;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("MovieActor")]
    [TaskDescription("播放使用技能")]
    [TaskIcon("Assets/Icons/MovieActorUseSkill.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class MovieActorUseSkill : Action
    {
        public SharedInt SkillID;
        public int AnimatorID;
        public SharedBool IsMoving;
        public SharedVector3 MoveTo;
        public SharedGameObject InputGameObject;
        public SharedGameObject TargetGameObject;

        public override TaskStatus OnUpdate()
        {
            var owner = GetDefaultGameObject(InputGameObject.Value);
            MovieActor mc = owner.GetComponent<MovieActor>();
            mc.UseSkill(AnimatorID, SkillID.Value, IsMoving.Value, MoveTo.Value, TargetGameObject.Value);

            skillconfig _config = mc._mConfig;
            float skilltime = _config.behaviorTime * 0.001f;

            return TaskStatus.Success;
        }
    }
}
