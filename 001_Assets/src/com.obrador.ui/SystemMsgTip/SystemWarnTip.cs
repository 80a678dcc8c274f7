/*
 * Shows short notices as a stack of rows that appear one after another, move into fixed row slots
 * and fade out. AddTip and OnRecvSystemMessage only queue text. Each frame UpdateData advances
 * every shown TipText with a time scale that grows with the backlog, assigns row slots once the
 * newest tip reports IsTopReachBorn, and recycles the oldest tip once it has faded. UpdateAddTip
 * then shows one queued message if there is room. An optional callback set through
 * SetNoticeShowOver reports when the shown list becomes empty.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;

namespace VELNOZO
{
    public class SystemWarnTip : MonoBehaviour, ChatSystemMessageReceiver
    {
        /// <summary>
        /// Holds a single callback; SetNoticeShowOver replaces any earlier one.
        /// </summary>
        [UnityEngine.HideInInspector]
        public NoticeShowOver _NoticeShowOver;

        public delegate void NoticeShowOver();

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("预制")]
        public GameObject _tipTextPrefab;

        [AdvancedInspector.ReadOnly]
        public List<TipText> _tipTexts;

        [AdvancedInspector.ReadOnly]
        public List<TipText> _tipTextsCache;

        /// <summary>
        /// Messages waiting for a free row. The queue is created in Awake, so AddTip depends on
        /// Awake having run.
        /// </summary>
        [AdvancedInspector.ReadOnly]
        public Queue<string> _msgCache;
        protected RectTransform _rectTransform;

        // Config
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("行高", "每一行提示的高度")]
        public float _unitOffset = 65.0f;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("基础时间加速", "当消息队列达到设定最大条数时,时间加快的基础倍数")]
        public float _baseTimeScale = 1.0f;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("时间加速加成", "当消息队列大于最大值时，每多一条消息，速度加快倍数")]
        public float _unitAddTime = 0.1f;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("最大时间加速", "当消息队列大于最大值时，每多一条消息，速度加快倍数")]
        public float _maxTimeScale = 2.0f;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("同屏消息条数", "屏幕中最多显示的消息条数")]
        public int _maxMsgNum = 5;

        public void SetNoticeShowOver(NoticeShowOver call)
        {
            _NoticeShowOver = call;
        }

        private void Awake()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
            _msgCache = new Queue<string>();
            _tipTexts = new List<TipText>();
            _tipTextsCache = new List<TipText>();
        }

        private void Update()
        {
            UpdateData(Time.deltaTime);
        }

        public virtual void AddTip(string msg , bool merge)
        {
            _msgCache.Enqueue(msg);
        }

        protected virtual void ReadAddTip(string msg, bool merge)
        {
            TipText tipText;

            // Reuses the most recently parked tip and resets only its text; only newly created
            // tips receive _unitOffset from here.
            if (_tipTextsCache.Count > 0)
            {
                tipText = _tipTextsCache[_tipTextsCache.Count - 1];
                tipText.gameObject.SetActive(true);
                _tipTextsCache.RemoveAt(_tipTextsCache.Count - 1);
                tipText.TextReset(msg);
            }
            else
            {
                tipText = TipText.Create(_rectTransform, _tipTextPrefab, msg, _unitOffset);
            }
            _tipTexts.Add(tipText);
        }

        protected void UpdateAddTip(float time)
        {
            if (_msgCache != null && _tipTexts != null && _msgCache.Count > 0 && _tipTexts.Count < _maxMsgNum)
            {
                if (_tipTexts.Count > 0)
                {

                    // A new row waits until the newest tip reports IsBornOK, so tips enter one at
                    // a time instead of several in one frame.
                    if (_tipTexts[_tipTexts.Count - 1].IsBornOK())
                    {
                        ReadAddTip(_msgCache.Dequeue(), false);
                    }
                }
                else
                {
                    ReadAddTip(_msgCache.Dequeue(), false);
                }
            }
        }

        public void ClearMsg()
        {
            // Clearing does not invoke _NoticeShowOver, because UpdateData fires it only on a
            // frame that began with tips shown.
            if (_msgCache != null && _msgCache.Count > 0)
            {
                _msgCache.Clear();
            }

            if (_tipTexts != null)
            {
                for (int i = 0; i < _tipTexts.Count; ++i)
                {
                    var tip = _tipTexts[i];
                    tip.gameObject.SetActive(false);
                    _tipTextsCache.Add(tip);
                }
                _tipTexts.Clear();
            }
        }

        protected virtual void UpdateData(float time)
        {
            int TipMultCount = _tipTexts.Count;
            if (TipMultCount > 0)
            {
                //  1, 时间加快播放提示
                float timeScale = _msgCache.Count > 0 ? (_baseTimeScale + _msgCache.Count * _unitAddTime) : 1.0f;
                // For example, with base 1 and 0.1 per message, 4 queued messages give 1.4, and 15
                // give 2.5, which is capped to 2. An empty queue plays at 1 unless _maxTimeScale
                // is lower.
                timeScale = timeScale > _maxTimeScale ? _maxTimeScale : timeScale;
                for (int i = 0; i < TipMultCount; ++i)
                {
                    var tip = _tipTexts[i];
                    tip.UpateData(time * timeScale);
                }

                //  2, 在必要时，所有的绘制消息往下移动
                if (_tipTexts[_tipTexts.Count - 1].IsTopReachBorn())
                {
                    for (int i = 0; i < _tipTexts.Count; ++i)
                    {
                        // Slots count back from the newest tip: with three tips and a row height
                        // of 65, the oldest gets 130, the next 65 and the newest 0.
                        float destYPos = (_tipTexts.Count - i - 1) * _unitOffset;
                        // A destination is set only when the tip's Y is below its slot, so no tip
                        // is sent back to a smaller Y.
                        if (_tipTexts[i].GetYPosition() < destYPos)
                        {
                            _tipTexts[i].SetDestYPostion(destYPos);
                        }
                    }
                }

                //  3, 提取一个复用（未优化点）
                var firstTip = _tipTexts[0];
                // Only the oldest tip is checked, so at most one tip is recycled per frame.
                if (firstTip.IsFadeOut())
                {
                    _tipTexts.RemoveAt(0);
                    firstTip.gameObject.SetActive(false);
                    _tipTextsCache.Add(firstTip);
                }
                
                //  4, 通知上层屏幕滚动提示状态
                if (_tipTexts.Count <= 0 && _NoticeShowOver != null)
                {
                    // This runs before UpdateAddTip, so the callback fires on the frame the last
                    // tip is recycled, even if a queued message is shown right after it.
                    _NoticeShowOver();
                }
            }

            UpdateAddTip(time);
        }

        //receive packet
        public virtual void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message)
        {
            AddTip(message,false);
        }
    }
}
