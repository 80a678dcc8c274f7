/*
 * One scrolling unit of the marquee: it wraps a Text, moves its RectTransform's left offset and
 * reports when its right edge has entered or fully left the parent's width.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    //跑马灯子单元
    public class LampText : MonoBehaviour
    {
        //字符
        public Text _msg;

        //保存用于Mask计算
        public RectTransform _parentRoot;
        private RectTransform _rectTransform;
  
        /// <summary>
        /// The prefab root must carry both a LampText and a Text. It is parented with
        /// worldPositionStays false so that it keeps its local layout.
        /// </summary>
        public static LampText Create(RectTransform  parent , GameObject msgTextPrefab, string strMsg)
        {
            GameObject tipText = GameObject.Instantiate(msgTextPrefab);

            tipText.transform.SetParent(parent, false);
            LampText sbj = tipText.GetComponent<LampText>();
            sbj.Init(parent,strMsg);
            return sbj;
        }

        public void Init(RectTransform parent, string strMsg)
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
            _parentRoot = parent;
            // _rectTransform is set only here, so the offset methods work only after Init; cached
            // texts keep it and need only Reinit.
            Reinit(strMsg);
        }

        //初始化固定属性与变化
        public void Reinit(string strMsg)
        {
            _msg = gameObject.GetComponent<Text>();

            StringBuilder msg = new StringBuilder(strMsg);
            msg.Append("  ");
            _msg.text = msg.ToString();
            _msg.CalculateLayoutInputHorizontal();
        }



        public void UpdateOffset(float moveDelta)
        {
            Vector2 offsetMin = _rectTransform.offsetMin;
            offsetMin.x += moveDelta;
            _rectTransform.offsetMin = offsetMin;
        }

        public void SetOffset(float offset)
        {
            Vector2 offsetMin = _rectTransform.offsetMin;
            offsetMin.x = offset;
            _rectTransform.offsetMin = offsetMin;
        }

        public float GetTailOffset()
        {
            return _rectTransform.offsetMin.x + _rectTransform.rect.width;
        }

        public bool IsLeave()
        {
            // With a parent 1920 wide, this becomes true once offsetMax.x drops below -1920.
            return _rectTransform.offsetMax.x +_parentRoot.rect.width < 0.0f;
        }

        public bool IsTailEnterMask()
        {
            // True as soon as offsetMax.x turns negative; HorseRaceLamp uses this to start the
            // next message.
            return _rectTransform.offsetMax.x < 0.0f;
        }
    }
}
