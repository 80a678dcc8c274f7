/*
 * Serializable inspector record that links a background-music config ID to a sound effect ID; both
 * ints default to 0.
 */
using System;
using UnityEngine;

namespace SceneMap
{
    /// <summary>
    /// 场景环境BGM配置
    /// </summary>
    [Serializable]
    public class Ground_EnvirBGMEffectConfig
    {
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "ID")]
		public int ID = 0;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "音效ID")]
		public int effectID; //特效ID
    }
}
