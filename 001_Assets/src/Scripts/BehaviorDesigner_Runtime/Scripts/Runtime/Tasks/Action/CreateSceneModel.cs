/*
 * A behavior-tree action that loads a model asset from _abUrl and places it under _parentRoot. The
 * model gets the inspector's local offset, rotation and scale. OnStart starts the load and sets
 * the status to Running. The load callback does the placement and switches the status to Success,
 * so OnUpdate keeps the tree waiting until then. The loader is disposed when the behavior
 * completes.
 */
using UnityEngine;
using Loaders;
using ActorSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("创建客户端模型")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("场景交互")]
    [TaskIcon("Assets/Icons/SetCameraParams.png")]
    public class CreateSceneModel : Action
    {
        [Tooltip("模型Asset路径")]
        public string _abUrl;
        [Tooltip("偏移")]
        public Vector3 _offset = Vector3.zero;
        [Tooltip("旋转")]
        public Quaternion _offRotation = Quaternion.Euler(Vector3.zero);
        [Tooltip("父节点")]
        public GameObject _parentRoot;
        [Tooltip("缩放")]
        public Vector3 _scale = Vector3.zero;
        protected TaskStatus executionStatus;
        protected AssetRefGameObjectLoader m_loader = new AssetRefGameObjectLoader();

        public override void OnStart()
        {
            // Running is set before the load starts, so OnUpdate waits even if the callback
            // arrives on a later frame.
            executionStatus = TaskStatus.Running;
            m_loader.LoadAsset(_abUrl, null, OnLoadStageFinish, null, true);
        }

        public override TaskStatus OnUpdate()
        {
            return executionStatus;
        }

        public override void OnBehaviorComplete()
        {
            // Disposing the loader here ties its lifetime to the behavior run.
            m_loader.Dispose();

            base.OnBehaviorComplete();
        }

        void OnLoadStageFinish(object[] args, GameObject go)
        {
            Transform tf = go.transform;
            // Passing false keeps the local values, so the offset, rotation and scale that follow
            // are relative to _parentRoot.
            tf.SetParent(_parentRoot.transform, false);
            tf.localPosition = _offset;
            tf.localRotation = _offRotation;
            tf.localScale = _scale;

            executionStatus = TaskStatus.Success;
        }
    }
}
