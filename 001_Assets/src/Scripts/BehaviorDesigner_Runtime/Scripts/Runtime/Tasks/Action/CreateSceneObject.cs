/*
 * A behavior-tree action that spawns a model by ID and then shows and animates a DynamicObjBase
 * found under its own object. OnStart fails at once if no DynamicObjBase exists. Otherwise it
 * creates a "Model" object with a new Actor, optionally under parentTrans, and asks the Actor to
 * load modelID. The load callback applies the pose and animation IDs, activates the dynamic object
 * and plays its Animation. The task reports Running until then, or Failure if the load returns no
 * slot.
 */
using UnityEngine;
using SceneMap;
using ActorSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("根据模型ID创建模型对象")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("场景交互")]
    [TaskIcon("Assets/Icons/SetCameraParams.png")]
    public class CreateSceneObject : Action
    {
        [Tooltip("模型ID")]
        public int modelID;
        [Tooltip("动作ID")]
        public int animationID;
        [Tooltip("PoseID")]
        public int poseID;

        [Tooltip("父节点")]
        public Transform parentTrans;

        protected TaskStatus executionStatus;

        private DynamicObjBase _dynamicObj;

        private Actor _actor;

        public override void OnStart()
        {
            // This is checked before anything is created, so the load callback can use _dynamicObj
            // without a null check.
            _dynamicObj = gameObject.GetComponentInChildren<DynamicObjBase>();
            if (_dynamicObj == null)
            {
                executionStatus = TaskStatus.Failure;
                return;
            }

            executionStatus = TaskStatus.Running;
            GameObject g = new GameObject("Model");
            // Without parentTrans the new object stays at the scene root. Passing false keeps its
            // local values relative to the parent.
            if (parentTrans != null)
            {
                g.transform.SetParent(parentTrans, false);
            }
            _actor = g.gameObject.AddComponent<Actor>();
            // The callback is set before LoadMainAsset is called, so it is already in place
            // whenever the body finishes loading.
            _actor.SetBodyLoadCallback(OnModelLoadFinish);
            _actor.LoadMainAsset(modelID);
        }

        public override TaskStatus OnUpdate()
        {
            return executionStatus;
        }

        protected void OnModelLoadFinish(AttachmentSlot slot, bool changeSkeleton)
        {
            // A null slot means the model did not load. The task fails and the pose, animator and
            // dynamic object are left as they were.
            if (slot == null)
            {
                executionStatus = TaskStatus.Failure;
                return;
            }

            executionStatus = TaskStatus.Success;

            // The pose is applied before the animator, in that order, on the freshly loaded body.
            _actor.SetAnimationPose(poseID);

            _actor.SetAnimator(animationID);

            _dynamicObj.SetObjActive(true);

            // An Animation component is expected on the same object as the DynamicObjBase.
            Animation _animation = _dynamicObj.GetComponent<Animation>();

            _animation.Play();
        }
    }

}
