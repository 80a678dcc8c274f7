/*
 * A scene object that registers with MapManager when its index is positive and unregisters when
 * destroyed. SetObjActive(true) starts a timer, and once _removeTime elapses the object
 * deactivates, which destroys all its children.
 */
using AdvancedInspector;
using CustomShaders;
using GameLogic;
using UnityEngine;

namespace SceneMap
{        
    public class DynamicObjBase : MonoBehaviour, ISceneObj
    {
        [Inspect ]
        [Descriptor(Name     =     "移除时间")]
        public float _removeTime;
        [Inspect]
        [Descriptor(Name   =  "序号")]
        [ReadOnly]
        public int _index =  -1;
        float _passTime;
        bool _activeObj;

        protected virtual void  Awake()
        {
            // Only indices above 0 are registered, so the default -1 is skipped.
            if (_index > 0)
            {
                MapManager.Instance.AddTriggerredObj(this);
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            if (_activeObj)
            {
                _passTime += Time.deltaTime;
                if (_passTime >= _removeTime)
                {
                    SetObjActive(false);
                }
            }
        }

        protected virtual void OnDestroy()
        {
            if (_index > 0)
            {
                MapManager.Instance.RemoveTriggerredObj(_index);
            }
        }

        #region ISceneObj

        public virtual void SetObjActive(bool active)
        {
            if (_activeObj != active)
            {
                _activeObj = active;
                // Resetting the elapsed time gives each activation the full _removeTime before
                // removal.
                _passTime = 0;
                if (!active)
                {
                    DestroyObj();
                }
                else
                {
                    gameObject.SetActive(active);
                }
            }
        }

        public virtual bool IsObjActive()
        {
            // Reports the GameObject's own active state, not _activeObj, and deactivating here
            // does not disable the GameObject.
            return gameObject.activeSelf;
        }

		/// <summary>
		/// 清空其特性-- 自己留个容器，方便操作也行，不然回收了也可能会使用
		/// </summary>
        public virtual void DestroyObj()
        {
			//如果想保留结构，化成默认对象，就这么操作吧
			Transform trans = transform;
			for (int i = 0; i < trans.childCount; i++)
			{
				// Destroy takes effect at the end of the frame, so childCount stays fixed during
				// the loop and every child is removed.
				Destroy(trans.GetChild(i).gameObject);
			}



        }

        #endregion
    }
}
