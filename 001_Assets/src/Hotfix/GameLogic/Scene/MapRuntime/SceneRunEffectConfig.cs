/*
 * Serializable inspector record that pairs a config ID with a list of effect IDs; in new instances
 * the list starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMap
{
	/// <summary>
	/// 场景跑马效果的特效配置
	/// </summary>
	[Serializable]
	public class Ground_RunEffectConfig
	{
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "ID")]
		public int ID = 0;

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "特效ID")]
		public List<int> effectIds = new List<int>(); //效果ID
	}
}
