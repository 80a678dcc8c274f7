/*
 * Scene sound object that registers its AudioSource with SoundManager while it exists. When it is
 * deactivated, it mutes the source and destroys the whole object after a delay.
 */
using UnityEngine;
using GameCore;
using System;

namespace SceneMap
{
    /// <summary>
    /// 场景音效物件
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SceneSoundObj : DynamicObjBase
    {
        private AudioSource _audio;

        private bool _removeMark;
        /// <summary>
        /// Shared delay in seconds. A source deactivated at time zero is destroyed on the first
        /// Update after its counted time passes 10.
        /// </summary>
        private static float _killTime = 10f;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor("是否会动态删除")]
        public bool _isDynamic = false;

        protected override void Awake()
        {
            _audio = GetComponent<AudioSource>();
            SoundManager.Instance.AddSceneSound(_audio);
        }

        protected override void Update()
        {
            if (_removeMark)
            {
                _removeTime = _removeTime + Time.deltaTime;
                if (_removeTime > _killTime)
                {
                    DestroyObj();
                }
            }
        }

        protected override void OnDestroy()
        {
            SoundManager.Instance.RemoveSceneSound(_audio);
        }

        public override void SetObjActive(bool active)
        {
            // Acts only when the state really changes. Deactivating keeps the GameObject active,
            // so Update keeps advancing the removal timer, and reactivating before the delay
            // cancels the removal.
            if (IsObjActive() != active)
            {
                if (active)
                {
                    this.gameObject.SetActive(true);
                }
                _audio.enabled = active;
                _removeMark = !active;
                if (_removeMark)
                {
                    _removeTime = 0;
                }
            }
        }

        public override bool IsObjActive()
        {
            return gameObject.activeSelf && _audio.enabled;
        }

        public override void DestroyObj()
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
