/*
 * Shows queued messages one at a time with a scale-in tween. Update picks the next message only
 * while idle and scales the container from scaleVec down to 1. After the tween's callback it
 * counts stay time before hiding the container, and a waiting queue shortens that stay to
 * pushingTime. Each frame it also copies the text's height onto the container.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Framework;

namespace VELNOZO
{
    public class SealTip : MonoBehaviour ,ChatSystemMessageReceiver
    {
        public Ease EaseType;
        public float scaleFactor = 2.0f;
        public float duration = 1.0f;
        public float stayTime = 1.0f;
        public float pushingTime = 0.5f;
        public Text msgText;
        public Transform _curTipText;
        private Queue<string> MsgCache = new Queue<string>();
        private bool TipState = true;
        private bool ScaleOver = false;
        private float _stayTime;
        private Vector3 scaleVec;

        void Awake()
        {
            // Built once, so changing scaleFactor after Awake has no effect.
            scaleVec = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }

        void Update()
        {
            if(TipState && MsgCache.Count>0)
            {
                string msg = MsgCache.Dequeue();
                msgText.text = msg;
                _curTipText.localScale = scaleVec;
                _curTipText.gameObject.SetActive(true);
                _curTipText.DOScale(1f, duration).SetEase(EaseType).OnComplete(AnimationCallback);
                TipState = false;
            }

            if(ScaleOver)
            {
                _stayTime += Time.deltaTime;
                // With the defaults, a lone message stays 1 s after its 1 s scale-in, but only 0.5
                // s when another message is waiting.
                if(MsgCache.Count > 0 && _stayTime >= pushingTime)
                {
                    Reset();
                }
                else if(_stayTime >= stayTime)
                {
                    Reset();
                }
            }
            var tmpVec = _curTipText.rectTransform().sizeDelta;
            tmpVec.y = msgText.rectTransform.sizeDelta.y;
            _curTipText.rectTransform().sizeDelta = tmpVec;
        }

        private void Reset()
        {
            // The next queued message appears on the following frame, because this frame's show
            // check has already run.
            _stayTime = 0f;
            ScaleOver = false;
            TipState = true;
            _curTipText.gameObject.SetActive(false);
        }

        private void AnimationCallback()
        {
            ScaleOver = true;
        }


        public void AddTip(string msg)
        {
            MsgCache.Enqueue(msg);
        }

        //receive packet
        public void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message)
        {
            AddTip(message);
        }
    }
}
