/*
 * Component pool keyed by an int ID that keeps a stack of free components per key and reuses them
 * before calling a factory supplied by the caller. Spawn stamps the key into the component's
 * poolID, so despawning files the component back under the same key. Despawns happen at once or
 * after a delay; delayed ones are held in a list that Update checks against Time.time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PoolSystem
{
    public class TransformIntKeyPool : MonoBehaviour
    {
        private struct DelayedDespawn
        {
            public Component target;
            public float time;
        }

        private Transform mPoolTransform;
        /// <summary>
        /// Free components per key; a component appears at most once in its stack.
        /// </summary>
        private readonly Dictionary<int, Stack<Component>> mFree = new Dictionary<int, Stack<Component>>();
        private readonly List<DelayedDespawn> mDelayed = new List<DelayedDespawn>();

        public Transform TRPoolTransform
        {
            get { return mPoolTransform != null ? mPoolTransform : transform; }
            set { mPoolTransform = value; }
        }

        public T Spawn<T>(int key, Func<int, T> create) where T : Component, IPoolableMonoBehaviour<int>
        {
            T result = null;
            Stack<Component> stack;
            if (mFree.TryGetValue(key, out stack))
            {
                while (result == null && stack.Count > 0)
                {
                    // Entries that are destroyed or not of type T are popped and dropped.
                    result = stack.Pop() as T;
                }
            }
            if (result == null)
            {
                // The pool does not parent the factory's result; it joins the free stack on its
                // first despawn.
                result = create(key);
                if (result == null)
                {
                    return null;
                }
            }
            result.poolID = key;
            result.gameObject.SetActive(true);
            result.OnRespawn();
            return result;
        }

        public void Despawn<T>(T target) where T : Component, IPoolableMonoBehaviour<int>
        {
            if (target == null)
            {
                return;
            }
            RemoveDelayed(target);
            DespawnNow(target);
        }

        public void Despawn<T>(T target, float delay) where T : Component, IPoolableMonoBehaviour<int>
        {
            if (delay <= 0f)
            {
                Despawn(target);
                return;
            }
            RemoveDelayed(target);
            // Only the latest delay counts: Despawn(x, 2) at time 10 and then Despawn(x, 5) at
            // time 11 despawn x at 16.
            mDelayed.Add(new DelayedDespawn { target = target, time = Time.time + delay });
        }

        // Takes back at once every object whose despawn was waiting for its delay.
        public void DespawnAllDelayed()
        {
            // Copied and cleared first, so despawns scheduled from OnRecycle land in the list for
            // a later pass.
            List<DelayedDespawn> pending = new List<DelayedDespawn>(mDelayed);
            mDelayed.Clear();
            for (int i = 0; i < pending.Count; ++i)
            {
                DespawnNow(pending[i].target);
            }
        }

        private void RemoveDelayed(Component target)
        {
            for (int i = mDelayed.Count - 1; i >= 0; --i)
            {
                if (mDelayed[i].target == target)
                {
                    mDelayed.RemoveAt(i);
                }
            }
        }

        private void DespawnNow(Component target)
        {
            if (target == null)
            {
                return;
            }
            IPoolableMonoBehaviour<int> poolable = target as IPoolableMonoBehaviour<int>;
            if (poolable == null)
            {
                return;
            }
            poolable.OnRecycle();
            target.gameObject.SetActive(false);
            // TRPoolTransform falls back to this component's own transform.
            target.transform.SetParent(TRPoolTransform, false);
            Stack<Component> stack;
            if (!mFree.TryGetValue(poolable.poolID, out stack))
            {
                stack = new Stack<Component>();
                mFree.Add(poolable.poolID, stack);
            }
            // Contains scans the stack and prevents a double push when the same object is
            // despawned twice.
            if (!stack.Contains(target))
            {
                stack.Push(target);
            }
        }

        protected virtual void Update()
        {
            if (mDelayed.Count == 0)
            {
                return;
            }
            float now = Time.time;
            for (int i = mDelayed.Count - 1; i >= 0; --i)
            {
                // The bounds check covers OnRecycle removing pending entries during the loop.
                if (i < mDelayed.Count && mDelayed[i].time <= now)
                {
                    Component target = mDelayed[i].target;
                    mDelayed.RemoveAt(i);
                    DespawnNow(target);
                }
            }
        }
    }
}
