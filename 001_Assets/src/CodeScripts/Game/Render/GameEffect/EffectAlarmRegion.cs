/*
 * Alarm-area effect that keeps a static list of live instances, so other code can look one up by
 * handle, and that helps a creature leave its shape. Instances join the list in Awake and leave it
 * on sleep or destroy. GetOutOfCollide rebuilds a 2D collider on each call from the current
 * transform, sized by scale x (and z for rectangles), and hands the escape search to it.
 */
using System.Collections.Generic;
using UnityEngine;
using ActorSystem;
using GameLogic;

namespace GameEffects
{
    public class EffectAlarmRegion : EffectObjectBase
    {
        // metres of the rectangle prefab along z at scale 1 (GameEffectMgr.CreateAlarmRect divides by it)
        public const float RectPrefabLength = 3.5f;

        private static readonly List<EffectAlarmRegion> sActiveAlarms = new List<EffectAlarmRegion>();

        public ColliderType colliderType = ColliderType.eCircle;
        public float fanAngle = 360f;

        private ActorEasyCollider2D mCollider;

        public static EffectAlarmRegion FindActiveAlarm(uint handle)
        {
            for (int i = 0; i < sActiveAlarms.Count; ++i)
            {
                EffectAlarmRegion alarm = sActiveAlarms[i];
                // Matches only alarms that are awake and not dead; the handle is compared as a
                // uint.
                if (alarm != null && (uint)alarm.Handle == handle && alarm.IsAwaken && !alarm.IsDead)
                {
                    return alarm;
                }
            }
            return null;
        }

        protected override void Awake()
        {
            base.Awake();
            sActiveAlarms.Add(this);
        }

        protected override void OnDestroy()
        {
            sActiveAlarms.Remove(this);
            base.OnDestroy();
        }

        public override void SpawnAssetFinish(int key, PoolSystem.PooledAsset asset)
        {
            _pooledAsset = asset;
            // Parents the pooled asset under this effect with an identity local transform, so the
            // effect's own transform places and sizes it.
            Transform t = asset.transform;
            t.SetParent(transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        public override void RequestSleep(bool detaching = true)
        {
            // Removal also happens in OnDestroy; List.Remove on an absent item just returns false,
            // so removing twice does no harm.
            sActiveAlarms.Remove(this);
            DestroyEffect();
        }

        // Where the creature can walk to leave the area; false when the area has no way out for it.
        public bool GetOutOfCollide(Creature creature, ref Evade param)
        {
            if (creature == null)
            {
                return false;
            }
            // The collider is fetched or added once, then reused.
            if (mCollider == null)
            {
                mCollider = GetComponent<ActorEasyCollider2D>();
                if (mCollider == null)
                {
                    mCollider = gameObject.AddComponent<ActorEasyCollider2D>();
                }
            }
            Vector3 pos = transform.position;
            Vector3 scale = transform.localScale;
            switch (colliderType)
            {
                case ColliderType.eFan:
                    mCollider.SetFanColliderForward(pos, scale.x, fanAngle);
                    break;
                case ColliderType.eRect:
                    // The rectangle's length is in metres: a scale z of 2 gives 2 * 3.5 = 7.
                    mCollider.SetRectangleForward(pos, scale.x, scale.z * RectPrefabLength);
                    break;
                default:
                    // eCircle and any other type get a circle sized by scale.x.
                    mCollider.SetCircleCollider(pos, scale.x);
                    break;
            }
            return mCollider.GetOutOfCollide(colliderType, creature, ref param);
        }
    }
}
