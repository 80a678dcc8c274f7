/*
 * Serializable inspector settings for one entity type's pool: how many to preload, the cached
 * count above which culling starts on recycle, and how many are culled per pass.
 */
using AdvancedInspector;
using AssetBundleBuilder;
using UnityEngine;
using ActorSystem;

namespace PoolSystem
{
    [System.Serializable]
    public class EntityPoolProp
    {
        [Descriptor(Name = "实体类型")]
        public ConfigData.eEntityType entityType;
        /// <summary>
        /// 预加载此实体类型匹配的数量
        /// </summary>
        [Descriptor(Name = "预加载数量")]
        public int preloadCount = 4;
        /// <summary>
        /// 超过此池中的数量则递减，在回收此类型实体时此属性起效
        /// </summary>
        [Descriptor(Name = "超过多少个缓存开始递减")]
        public int cullAbove = 8;
        /// <summary>
        /// 每次递减限制，在回收此类型实体时此属性起效
        /// </summary>
        [Descriptor(Name = "每次递减个数")]
        public int cullMaxPerPass = 2;
    }

}
