/*
 * Shows system notices one at a time, as a queue. Each received message becomes a TipText item,
 * reused from a cache when possible, and is appended to the queue. Only the head item is active
 * and advanced each frame. When it fades out it returns to the cache and the next item is
 * activated, or _NoticeShowOver fires once the queue is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Framework;

namespace VELNOZO
{
    public class FixedNoticePanel : SystemWarnTip ,  ChatSystemMessageReceiver
    {
        private void Awake()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
        }

        private void Update()
        {
            UpdateData( Time.deltaTime * _baseTimeScale);
        }

        public override void AddTip(string msg, bool merga)
        {
            TipText tipText;

            // Takes the most recently cached item, so reuse is last-in, first-out.
            if (_tipTextsCache.Count > 0)
            {
                tipText = _tipTextsCache[_tipTextsCache.Count - 1];
                _tipTextsCache.RemoveAt(_tipTextsCache.Count - 1);
                tipText.TextReset(msg);
            }
            else
            {
                tipText = TipText.Create(_rectTransform, _tipTextPrefab, msg,_unitOffset);
            }
            
            // At capacity the oldest item is recycled even while it is still showing, and the next
            // item becomes the visible head.
            if(_tipTexts.Count >= _maxMsgNum)
            {
                var severTip = _tipTexts[0];
                _tipTexts.RemoveAt(0);
                severTip.gameObject.SetActive(false);
                _tipTextsCache.Add(severTip);
            }
            
            tipText.SetDestYPostion(0.0f);
            _tipTexts.Add(tipText);
            // A new item is visible only when it is alone; otherwise it waits hidden behind the
            // head.
            tipText.gameObject.SetActive(_tipTexts.Count == 1);
            _tipTexts[0].gameObject.SetActive(true);
            
        }

        protected override void UpdateData(float time)
        {
            //  先更新
            if (_tipTexts.Count > 0)
            {
                var tip = _tipTexts[0];
                tip.UpateData(time);
                if (tip.IsFadeOut())
                {
                    _tipTexts.RemoveAt(0);
                    tip.gameObject.SetActive(false);
                    _tipTextsCache.Add(tip);
                    if(_tipTexts.Count > 0)
                    {
                        _tipTexts[0].gameObject.SetActive(true);
                    }
                    else if(_NoticeShowOver!=null)
                    {
                        _NoticeShowOver();
                    }
                }
            }

        }

        //receive packet
        public override void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message)
        {
            AddTip(message, false);
        }
    }
}
