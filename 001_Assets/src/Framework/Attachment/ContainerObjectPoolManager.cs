/*
 * Scene singleton that exposes the entity and effect pools set in the inspector and keeps a plain
 * object cache keyed by exact runtime type. Alloc<T> returns a queued instance of T when one
 * exists, otherwise a new T, and runs the optional callback on either one. Free calls OnRecycle on
 * the object and queues it under its runtime type for later Alloc calls. Awake copies the
 * inspector cull offset into the static field, so that value is read once at startup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AdvancedInspector;
using AssetBundleBuilder;
using UnityEngine;

using RenderSettingsModule;
using GameLogic;
using UpdateSystem;
using DataContract;
using GameCommon;
using GameState;
using GameData;
using ConfigData;
using Loaders;
using Framework.Data;
using Framework.Sound;

namespace PoolSystem
{
    public class ContainerObjectPoolManager : MonoBehaviour
    {
        [Descriptor(Name = "实体对象池")]
        [SerializeField]
        protected EntityPool EntityPool;
        [Descriptor(Name = "特效容器对象池")]
        [SerializeField]
        protected TransformIntKeyPool EffectObjectPool;
        [HideInInspector]
        public static ContainerObjectPoolManager Instance;

        [Descriptor(Name = "被引用后的池得消减时间最大叠加")]
        public float MaxCullLongWaitOffset = 10.0f;
        internal static float MAX_CULLTRANSFORM_WAIT_OFFSET = 10.0f;


        // 对象. 
        private readonly Dictionary<Type, Queue<object>> freeCache = new Dictionary<Type, Queue<object>>();

        private void Awake()
        {
            Instance = this;
            MAX_CULLTRANSFORM_WAIT_OFFSET = MaxCullLongWaitOffset;
        }

        public static EntityPool GetEntityPool()
        {
            return Instance.EntityPool;
        }

        public static TransformIntKeyPool GetEffectObjectPool()
        {
            return Instance.EffectObjectPool;
        }

        #region 对象池管理功能
        [Inspect]
        public string CacheInfo
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var va_0 in freeCache)
                {
                    sb.Append(va_0.Key);
                    sb.Append(":");
                    sb.Append(va_0.Value.Count.ToString());
                    sb.Append("\n");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 申请一个对象, 如果没有的话就创建一个.
        /// 如果对象实现了IPoolAbleObject接口的话, 就可以通过
        /// Free 方法把对象释放会缓存池中
        /// </summary>
        public T Alloc<T>(Action<T> onAllocFinish = null) where T : new()
        {
            Queue<object> queue;
            if (!freeCache.TryGetValue(typeof(T), out queue))
            {
                T v = new T();
                if (onAllocFinish != null)
                    onAllocFinish(v);
                return v;
            }
            // An empty queue left behind by earlier Allocs is handled the same way as a missing
            // one.
            if (queue.Count <= 0)
            {
                T v = new T();
                if (onAllocFinish != null)
                    onAllocFinish(v);
                return v;
            }
            // Objects are queued under GetType() but looked up by typeof(T), so an object freed as
            // a derived type only comes back from Alloc of that exact type.
            T t = (T)queue.Dequeue();
            if (onAllocFinish != null)
                onAllocFinish(t);
            return t;
        }

        /// <summary>
        /// 回收一个对象到池中
        /// </summary>
        public void Free(IPoolAbleObject obj)
        {
            // OnRecycle runs before queuing, so its handling is done before any later Alloc can
            // hand the object out.
            obj.OnRecycle();
            _Free(obj);
        }

        private void _Free(object obj)
        {
            Queue<object> queue;
            if (freeCache.TryGetValue(obj.GetType(), out queue))
            {
                queue.Enqueue(obj);
            }
            else
            {
                queue = new Queue<object>();
                queue.Enqueue(obj);
                freeCache.Add(obj.GetType(), queue);
            }
        }

        public void ClearObject()
        {
            var it = freeCache.GetEnumerator();
            while (it.MoveNext())
            {
                // The queues are emptied and then the map itself is cleared, so later Frees start
                // new queues.
                it.Current.Value.Clear();
            }
            freeCache.Clear();
        }


        public int ObjectCount
        {
            get
            {
                int count = 0;
                var it = freeCache.GetEnumerator();
                while (it.MoveNext())
                {
                    Queue<object> queue = it.Current.Value;
                    // This counts idle queued objects across all types, not objects currently
                    // handed out.
                    count += queue.Count;
                }
                return count;
            }
        }

        #endregion
    }


}
