/*
 * Buffers incoming system messages and spreads them over stacked TipMult blocks. Each frame,
 * Update first sets every block's target height from the blocks after it, then advances the blocks
 * and moves faded ones to a reuse cache. CheckTip then drains the message queue into the current
 * unfinished block, opening a reused or new block at the origin when there is none. While the
 * current block is full, messages wait in the queue across frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace VELNOZO
{
    public class SystemMsgTipMult : MonoBehaviour , ChatSystemMessageReceiver
    {
        public GameObject TipPrefab;
        public TipMult CurFlowTip;
        public int MaxNum = 20;
        private Queue<string> _msgCache = new Queue<string>();

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor("限制最大个数")]
        public int limitCount = 60;

        public List<TipMult> TipMults = new List<TipMult>();
        public List<TipMult> TipMultCache = new List<TipMult>();
        public float RawHeight = 35;
        private List<float> FlowLength = new List<float>();

        private void Update()
        {
            CheckFlowUp();
            // i advances only when a block stays, because removing a block shifts the next one
            // into slot i.
            int i = 0;
            while (i < TipMults.Count)
            {
                var tipMult = TipMults[i];
                tipMult.UpateData(Time.deltaTime);
                if (tipMult.isFadeOut)
                {
                    TipMultCache.Add(tipMult);
                    TipMults.Remove(tipMult);
                }
                else
                {
                    i++;
                }
            }
            CheckTip();
        }

        private void CheckTip()
        {
            for (int i = 0; i < TipMults.Count; i++)
            {
                var tip = TipMults[i];
                if (!tip.IsFlowEnd)
                {
                    CurFlowTip = tip;
                }
            }
            //还有信息未添加
            while (_msgCache.Count > 0)
            {
                if (CurFlowTip!=null && !CurFlowTip.IsFlowEnd)
                {
                    // A full current block stops the draining; the rest stay queued until its flow
                    // ends and a new block is opened.
                    if (CurFlowTip && CurFlowTip.CurCount >= MaxNum)
                    {
                        break;
                    }

                    var msg = _msgCache.Dequeue();
                    CurFlowTip.AddMsg(msg);
                }
                else{
                    var msg = _msgCache.Dequeue();
                    if(TipMultCache.Count > 0){
                        var tip = TipMultCache[0];
                        tip.TextReset();
                        tip.AddMsg(msg);
                        tip._rectTransform.localPosition = Vector2.zero;
                        TipMults.Add(tip);
                        CurFlowTip = tip;
                        TipMultCache.RemoveAt(0);
                    }
                    else{
                        var tip = TipMult.Create(this.transform, TipPrefab, msg, RawHeight);
                        tip._rectTransform.localPosition = Vector2.zero;              
                        TipMults.Add(tip);
                        CurFlowTip = tip;
                    }
                }
            }
        }

        private void CheckFlowUp()
        {
            var count = TipMults.Count;
            for (int i = 0; i < count; i++)
            {
                float Length = 0;
                // Each block's target is the summed height of itself and every later block, so
                // heights 35, 70 and 35 give targets 140, 105 and 35.
                for (int j = i; j < count; j++)
                {
                    Length += TipMults[j].GetTipHeight();
                }
                TipMults[i].DesPosY = Length;
            }
        }

        public virtual void AddTip(string msg , bool merge)
        {
            // A negative limitCount turns the cap off. Otherwise the oldest pending message is
            // dropped once the count exceeds the limit, so with 60 the queue holds at most 61.
            if (limitCount >= 0 && limitCount < _msgCache.Count)
            {
                _msgCache.Dequeue();
            }
            _msgCache.Enqueue(msg);
        }

        public void ClearMsg()
        {
            _msgCache.Clear();
            // Blocks are hidden and pooled for reuse, not destroyed.
            for (int i = 0; i < TipMults.Count; ++i)
            {
                var text = TipMults[i];
                text.gameObject.SetActive(false);
                TipMultCache.Add(text);
            }

            TipMults.Clear();
            CurFlowTip = null;
        }


        //receive packet
        public void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message)
        {
            AddTip(message,false);
        }
    }
}
