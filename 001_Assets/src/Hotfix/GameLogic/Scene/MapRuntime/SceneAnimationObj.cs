/*
 * Treats playback of the required Animation component as this dynamic object's active state, so
 * activating it plays the clip and deactivating it stops the clip.
 */
using System;
using UnityEngine;

namespace SceneMap
{
	/// <summary>
	/// 场景动画物件
	/// </summary>
	/// Animation动画组件会自动播放
	[RequireComponent(typeof(Animation))]
	public class SceneAnimationObj : DynamicObjBase
	{
		private Animation _animation;

		[AdvancedInspector.Inspect]
		public void Test()
		{
			if (_animation)
				_animation.Play();
		}

		protected override void Awake()
		{
			base.Awake();
			_animation = GetComponent<Animation>();
		}

		public override void DestroyObj()
		{
			UnityEngine.Object.Destroy(this);
		}

		public override bool IsObjActive()
		{
			if (base.IsObjActive())
			{
				return _animation.isPlaying;
			}

			return false;
		}

		public override void SetObjActive(bool active)
		{
			// The clip is played or stopped only when its state differs, so SetObjActive(true)
			// during playback does not restart it.
			if (_animation.isPlaying != active)
			{
				if (active)
					_animation.Play();
				else
					_animation.Stop();
			}
		}
	}
}
