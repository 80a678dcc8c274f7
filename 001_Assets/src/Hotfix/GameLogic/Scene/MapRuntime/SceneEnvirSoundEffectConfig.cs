/*
 * Serializable record that links an ambient sound config ID to an ID in the scene sound index
 * table; both are edited through the custom inspector and default to 0.
 */
using System;
using UnityEngine;

namespace SceneMap
{
    /// <summary>
    /// 场景环境音效配置
    /// </summary>
    [Serializable]
    public class Ground_EnvirSoundEffectConfig
    {
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "ID")]
        public int ID = 0;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "场景音效索引表ID")]
        public int effectID = 0;        //特效ID
    }
}
