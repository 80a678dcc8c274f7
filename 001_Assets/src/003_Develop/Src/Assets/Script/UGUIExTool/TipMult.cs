/*
 * Shows a group of text lines that floats up to DesPosY, stays there, then fades out. Create
 * clones the prefab and calls Init, which resets the group and adds the first line. The owner then
 * calls UpateData each frame and can read IsFlowEnd and isFadeOut. Text objects are reused:
 * TextReset moves every live line into TipCache and hides it by scaling it to zero, and AddMsg
 * takes from that cache before cloning a new one.
 */
using UnityEngine;
using VELNOZO;
using System.Collections.Generic;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class TipMult : MonoBehaviour
    {
        public CanvasGroup _canvasGroup;

        /// <summary>
        /// 在哪儿产生的
        /// </summary>
        public RectTransform TipLayout;

        /// <summary>
        /// TipItem prefab
        /// </summary>
        public GameObject TipItem;

        /// <summary>
        /// 浮动文本集合(现在）
        /// </summary>
        public List<Text> Tips = new List<Text>();

        /// <summary>
        /// 缓存文本集合
        /// </summary>
        public List<Text> TipCache = new List<Text>();

        /// <summary>
        /// 上浮速度
        /// </summary>
        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "上浮速度")]
        public int Velocity = 100;

        /// <summary>
        /// 一开始停留的时间
        /// </summary>
        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "停留时间")]
        public int StayTime = 1;

        /// <summary>
        /// 渐隐的时间
        /// </summary>
        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "渐隐时间")]
        public int FadeTime = 1;

        /// <summary>
        /// 当前的数量
        /// </summary>
        public int CurCount = 0;

        /// <summary>
        /// 锚点信息
        /// </summary>
        public RectTransform _rectTransform;

        /// <summary>
        /// 目标位置Y
        /// </summary>
        public float DesPosY = 0;
        /// <summary>
        /// Height of one line, 35 by default, replaced by the value given to Init.
        /// </summary>
        float height = 35; 

        /// <summary>
        /// 浮动结束
        /// </summary>
        public bool IsFlowEnd { private set; get; }

        /// <summary>
        /// 逐渐消失
        /// </summary>
        public bool isFadeOut { private set; get; }

        float _stayTime = 0;
        float _fadeTime = 0;

        public static TipMult Create(Transform Parent, GameObject Prefab, string Msg, float Height)
        {
            GameObject g = GameObject.Instantiate(Prefab);
            g.transform.SetParent(Parent, false);
            TipMult tipMult = g.GetComponent<TipMult>();
            tipMult.Init(Msg, Height);            
            return tipMult;
        }

        public void Init(string Msg, float height)
        {
            _rectTransform = this.transform as RectTransform;
            TextReset();
            AddMsg(Msg);
            this.height = height;
        }

        /**
         * 重置文本(当个个Tip消失前重置)
        */
        public void TextReset()
        {
            // After this, every text object owned by the group is in TipCache, and all are hidden
            // below.
            TipCache.AddRange(Tips);
            Tips.Clear();

            for (int i = 0; i < TipCache.Count; i++)
            {
                SetVisible(false, TipCache[i].transform);
            }

            CurCount = 0;

            IsFlowEnd = false;
            isFadeOut = false;
            DesPosY = 0;
            _stayTime = 0;

            _fadeTime = 0;
            // Alpha goes back to 1 so a reused group is visible again after an earlier fade.
            _canvasGroup.alpha = 1;
        }

        /**
         * 更新Tip的状态(每帧调用)
        */
        public void UpateData(float time)
        {
            MoveUp(time);

            if (IsFlowEnd)
            {                
                // The stay time counts only after the rise has ended. With StayTime 1 and
                // 0.5-second frames, _stayTime reaches 0.5, then 1.0, and the fade starts on the
                // next frame.
                if (_stayTime >= StayTime)
                {
                    FadeOut(time);
                }
                else
                {
                    _stayTime += time;
                }
            }
        }

        /**
         * 渐隐
        */
        void FadeOut(float time)
        {
            _fadeTime += time;
            // With FadeTime 1 and 0.25 seconds elapsed, alpha is 0.75. With FadeTime 0, alpha
            // drops to 0 at once and isFadeOut is set in the same frame, since 0 >= 0.
            _canvasGroup.alpha = FadeTime > 0 ? Mathf.Clamp01(1 - _fadeTime / FadeTime) : 0;

            if(_fadeTime >= FadeTime)
            {
                isFadeOut = true;
            }
        }

        /**
         * 上浮
        */
        void MoveUp(float time)
        {
            Vector2 pos = _rectTransform.anchoredPosition;
            pos.y += Velocity * time;

            // The cap stops the rise at DesPosY. At Velocity 100 and a 0.02-second frame, the
            // group moves 2 units a frame. A group that starts above DesPosY is moved down to it
            // in one frame.
            pos.y = Mathf.Min(DesPosY, pos.y);

            _rectTransform.anchoredPosition = pos;

            // The exact float comparison holds once capped, because Min then returns DesPosY
            // itself.
            if (DesPosY == pos.y)
            {
                IsFlowEnd = true;
            }
        }

        /**
         * 获取整个Tip组合的高度
        */
        public float GetTipHeight()
        {
            // For example, 3 lines at height 35 give 105.
            return height * CurCount;
        }        

        /**
         * 添加单个的Tip
        */
        public void AddMsg(string Msg)
        {
            Text t = null;
            // A new text is cloned under TipLayout only when no cached one is left; otherwise the
            // first cached text is reused.
            if (TipCache.Count == 0)
            {
                GameObject g = GameObject.Instantiate(TipItem);
                g.transform.SetParent(TipLayout, false);
                t = g.GetComponent<Text>();
                g.gameObject.SetActive(true);
            }
            else
            {
                t = TipCache[0];
                TipCache.RemoveAt(0);
            }
            t.text = Msg;
            Tips.Add(t);
            // Placing it at index CurCount keeps the lines in the order they were added.
            t.transform.SetSiblingIndex(CurCount);
            CurCount += 1;
            SetVisible(true, t.transform);
        }

        /**
         * 设置隐藏或者显示Transform（已知是由一成不变的），所以直接设置缩放来实现吧
        */
        public void SetVisible(bool isVisible, Transform trans)
        {
            if (trans != null)
            {
                Vector3 scale = Vector3.one;
                if (!isVisible)
                {
                    // The text is hidden with zero scale rather than SetActive, so its object
                    // stays active.
                    scale = Vector3.zero ;
                }
                trans.localScale = scale;
            }
        }        
    }
}
