/*
 * Serializable record that pairs a config ID with an effect ID, both edited in the inspector; the
 * position and angle vectors are serialized but not inspected.
 */
using System;
using UnityEngine;

namespace SceneMap
{
	/// <summary>
	/// 场景镜头特效配置
	/// </summary>
	[Serializable]
	public class Ground_CameraEffectConfig
	{
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "ID")]
		public int ID = 0;
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "特效ID")]
		public int effectID = 0; //特效ID

		public Vector3 pos; //暂时不用

		public Vector3 angle; //暂时不用 
	}
}
