/*
 * Keeps one pool of scene entities keyed by an integer opcode, on a GameObject that survives scene
 * loads. CreateEntity asks the pool for an instance under that key, and when it has none, a new
 * GameObject carrying the component is built. FreeEntity gives the entity back after a delay, or
 * destroys it when its poolID is -1.
 */
using UnityEngine;
using PoolSystem;

namespace GameLogic
{
    public enum PoolOpCode
    {
        None = 0,
        Monster = 1,
        OtherPet = 2,
        SceneTrap = 3,
        Summon = 4,
        OtherPlayer = 5,
        DropObject = 6,
    }

    public class EntityPool : TransformIntKeyPool
    {
        private static EntityPool sInstance;

        /// <summary>
        /// AddComponent runs Awake at once, and Awake already records the instance, so the
        /// assignment only repeats it.
        /// </summary>
        public static EntityPool GetInstance()
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("EntityPool");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<EntityPool>();
            }
            return sInstance;
        }

        /// <summary>
        /// Only the first instance becomes the singleton, and later ones leave it unchanged.
        /// </summary>
        protected virtual void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
        }

        protected virtual void OnDestroy()
        {
            // The field is cleared only when this object is the singleton, so destroying a
            // duplicate leaves the real one in place.
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        // Entities are made on demand (there are no entity prefabs to warm up); kept for the caller's start-up order.
        public void Preload()
        {
        }

        public static T CreateEntity<T>(uint opcode) where T : SceneObject
        {
            // The uint opcode is cast to int for the key: opcode 1 spawns under key 1.
            return GetInstance().Spawn<T>((int)opcode, NewEntity<T>);
        }

        private static T NewEntity<T>(int key) where T : SceneObject
        {
            GameObject go = new GameObject(typeof(T).Name);
            return go.AddComponent<T>();
        }

        // Gives the entity back after delay seconds (or destroys it when it did not come from the pool).
        public static void FreeEntity(SceneObject entity, float delay)
        {
            if (entity == null)
            {
                return;
            }
            if (entity.poolID == -1)
            {
                Destroy(entity.gameObject, delay);
            }
            else
            {
                GetInstance().Despawn(entity, delay);
            }
        }

        public static void RemoveAllDelayDestroy()
        {
            // Does nothing when no pool exists, rather than creating one.
            if (sInstance != null)
            {
                sInstance.DespawnAllDelayed();
            }
        }
    }
}
