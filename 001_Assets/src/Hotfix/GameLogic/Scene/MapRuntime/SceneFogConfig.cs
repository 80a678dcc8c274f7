/*
 * Serializable fog settings with a config ID, a colour stored as four separate float channels and
 * start and end distances. The colour channels default to 1 each, which is opaque white. The
 * distances default to 0, and every field is labelled for the custom inspector.
 */
using System;
using UnityEngine;

namespace SceneMap
{
	/// <summary>
	/// 场景雾配置
	/// </summary>
	[Serializable]
	public class Ground_FogEffectConfig
	{
		//下面的属性都是雾需要的特效
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "ID")]
		public int ID = 0;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "雾颜色(r)")]
		public float fogColor_r = 1;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "雾颜色(g)")]
		public float fogColor_g = 1;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "雾颜色(b)")]
		public float fogColor_b = 1;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "雾颜色(a)")]
		public float fogColor_a = 1;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "起始距离")]
		public float startDistance;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "结束距离")]
		public float endDistance;
	}
}
