/*
 * Shows positioned, tweened text tips and caps how many are on screen at once. AddTip only queues
 * a message, a position and an index. Each frame Update first retires the oldest shown text once
 * its sequence is complete, then moves at most one queued tip onto the screen if fewer than
 * _maxMsgNum are shown. Retired texts are deactivated and kept in a cache that ReadAddTip reuses
 * before it creates new ones, and ClearMsg sends every shown text back to that cache. All
 * collections are built in Awake, so AddTip depends on Awake having run.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class AdvanceTip : MonoBehaviour
    {
        /// <summary>
        /// Holds one queued request until UpdateAddTip turns it into a shown text.
        /// </summary>
        public class AdvanceTipInfo
        {
            public string mMsg = string.Empty;
            public Vector3 mPos = Vector3.zero;
            public int mIndex = 0;

            public AdvanceTipInfo(string msg, Vector3 pos , int index)
            {
                mMsg = msg;
                mPos = pos;
                mIndex = index;
            }
        }

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("预制", 1)]
        public GameObject _tipTextPrefab;

        [AdvancedInspector.ReadOnly]
        public List<AdvanceText> _tipTexts;

        /// <summary>
        /// Deactivated texts kept for reuse; ReadAddTip always takes from the end of this list.
        /// </summary>
        [AdvancedInspector.ReadOnly]
        public List<AdvanceText> _tipTextsCache;

        [AdvancedInspector.ReadOnly]
        protected Queue<AdvanceTipInfo> _tipInfoCache;

        protected RectTransform _rectTransform;

        // Config
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置", 2)]
        [AdvancedInspector.Descriptor("同屏消息条数", "屏幕中最多显示的消息条数")]
        public int _maxMsgNum = 5;

        private void Awake()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
            _tipInfoCache = new Queue<AdvanceTipInfo>();
            _tipTexts = new List<AdvanceText>();
            _tipTextsCache = new List<AdvanceText>();
        }

        private void Update()
        {
            UpdateData(Time.deltaTime);
        }

        /// <summary>
        /// The merge flag is accepted but not stored, so only the message, position and index reach
        /// the queue.
        /// </summary>
        public void AddTip(string msg, Vector3 pos , int index = 0, bool merge = false)
        {
            var tip = new AdvanceTipInfo(msg, pos,index);
            _tipInfoCache.Enqueue(tip);
        }

        protected virtual void ReadAddTip(string msg, Vector3 pos,int index, float speedRadio, bool merge)
        {
            AdvanceText tipText;

            if (_tipTextsCache != null && _tipTextsCache.Count > 0)
            {
                // Reuses the last cached text and resets it with the new message, position and
                // index before restarting its tween at the given speed ratio, which UpdateAddTip
                // sets to 1.
                tipText = _tipTextsCache[_tipTextsCache.Count - 1];
                tipText.gameObject.SetActive(true);
                _tipTextsCache.RemoveAt(_tipTextsCache.Count - 1);
                tipText.SeqReset(msg, pos , index);
                tipText.StartTween(speedRadio);
            }
            else
            {
                tipText = AdvanceText.Create(_rectTransform, _tipTextPrefab, msg, pos, index);
                tipText.StartTween(speedRadio);
            }
            _tipTexts.Add(tipText);
        }

        public void ClearMsg()
        {
            if (_tipInfoCache != null)
            {
                _tipInfoCache.Clear();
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

        protected void UpdateAddTip(float time)
        {
            // With _maxMsgNum 5 and five texts shown, queued tips wait until UpdateData retires
            // one, and then exactly one tip is shown per frame.
            if (_tipInfoCache != null && _tipTexts!=null && _tipInfoCache.Count > 0 && _tipTexts.Count < _maxMsgNum)
            {
                var tip = _tipInfoCache.Dequeue();
                ReadAddTip(tip.mMsg, tip.mPos,tip.mIndex , 1.0f,false);
            }
        }

        protected virtual void UpdateData(float time)
        {
            //  先更新
            if ( _tipTexts!=null && _tipTexts.Count > 0)
            {
                // Only the oldest text is checked, so a later text that finishes first stays
                // listed until every text ahead of it has been retired, one per frame.
                var tip = _tipTexts[0];
                if (tip.IsSeqCompelte())
                {
                    _tipTexts.RemoveAt(0);
                    tip.gameObject.SetActive(false);
                    _tipTextsCache.Add(tip);
                }
            }

            UpdateAddTip(time);

        }
    }
}
