/*
 * Drives one floating tip label. It rises from below into place while fading in, can then slide to
 * a new height, and fades out after its stay. An owner calls Create, or TextReset to reuse an
 * instance, then feeds UpateData a time step each frame. It polls IsBornOK, IsTopReachBorn and
 * IsFadeOut to decide when to stack, move with SetDestYPostion, or drop the tip. All timing is
 * measured against _lifeTimePass, which UpateData advances and TextReset zeroes.
 */
using UnityEngine;
using VELNOZO;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    //飘动的信息将置于合适的位置
    public class TipText : MonoBehaviour
    {
        /// <summary>
        /// 文字
        /// </summary>
        public Text _tipText;
        
        /// <summary>
        /// 透明度
        /// </summary>
        public CanvasGroup _canvasGroup;

        /// <summary>
        /// 背景
        /// </summary>
        public Image _backImag;

        RectTransform _rectTransform;  // rectTransform

        [ReadOnly]
        public float _lifeTimePass;  // 已经过去的生存时间

        float _fadeOutTime;
        float _totalTime; //生存时间 + 出现上浮的时间

        bool _isfloatUp;        
        float _offsetY;
        float _floatUpTimePass;
        float _orgY;

        /// <summary>
        /// This is the threshold IsTopReachBorn compares against; Init overwrites it with the
        /// caller's value.
        /// </summary>
        float _realHeight = 40; // 真实前位置高度
        bool _isBornFloatUp = true;
        float _floatUpTime = 0.25f;
        /// <summary>
        /// 背景框是否自调整
        /// </summary>
        public bool _backImgAdapte = true;

        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "出现上浮的距离")]
        public float _bornFloatUp = 60;

        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "出现上浮的时间")]
        public float _bornFloatUpTime = 1.0f;

        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "渐现的时间")]
        public float _showhideTime = 0.25f;
        
        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "停留的时间")]
        public float _lifeTime = 2f;

        [Inspect]
        [Group("配置")]
        [Descriptor(Name = "文字在背景框上出位置修正")]
        public float _textBackFixedLenght = 20;


        //prefab构造
        public static TipText Create(RectTransform parent, GameObject prefab, string msg, float realHeight)
        {
            GameObject g = GameObject.Instantiate(prefab);
            g.transform.SetParent(parent, false);
            TipText tipText = g.GetComponent<TipText>();
            tipText.Init(parent, msg, realHeight);
            return tipText;
        }

        //初始化
        public void Init(RectTransform parent, string msg, float realHeight)
        {
            _rectTransform = this.gameObject.GetComponent<RectTransform>();
            _realHeight = realHeight;
            TextReset(msg);
        }

        /**
         * 重置文本文本
        */
        public void TextReset(string msg)
        {
            // Restarts every phase: with defaults the tip fades out from 2 s and is finished at 3
            // s (_lifeTime + _bornFloatUpTime).
            _lifeTimePass = 0;
            _fadeOutTime = _lifeTime;            
            _totalTime = _lifeTime + _bornFloatUpTime;
            _canvasGroup.alpha = 0;

            _isfloatUp = false;
            _isBornFloatUp = true;
            _offsetY = 0;
            _floatUpTimePass = 0;
            _orgY = 0;


            _tipText.text = msg;
            if (_backImgAdapte)
            {
                Vector2 defSize = _rectTransform.sizeDelta;
                // The background width follows the text, e.g. preferred width 150 plus the default
                // 20 gives 170.
                defSize.x = _tipText.preferredWidth + _textBackFixedLenght;
                _rectTransform.sizeDelta = defSize;
            }

            Vector3 pos = _rectTransform.localPosition;
            // The tip starts _bornFloatUp below its resting y of 0, i.e. at -60 by default.
            pos.y = -_bornFloatUp;
            _rectTransform.localPosition = pos;            
        }

        /**
         * 更新Tip的状态(每帧调用)
        */
        public void UpateData(float time)
        {            
            _lifeTimePass += time;
            //渐现
            if (_lifeTimePass < _showhideTime)
            {
                float a = _lifeTimePass / _showhideTime;
                // A square-root ease-in: at 0.0625 s of a 0.25 s fade, a = 0.25 and alpha = 0.5.
                // Between the fades alpha is left at its last value.
                _canvasGroup.alpha = Mathf.Pow(a, 0.5f);
            }
            //渐隐
            else if(_lifeTimePass > _fadeOutTime && _lifeTimePass < _totalTime)
            {
                // Alpha falls linearly and reaches 0 exactly at _totalTime. With defaults, 2.9 s
                // gives (3 - 2.9) / 0.25 = 0.4.
                _canvasGroup.alpha = (_totalTime - _lifeTimePass) / _showhideTime;
            }

            //是否是-真实高度，还是直接上浮，还是是上浮后调整
            if (_isBornFloatUp)
            {
                if (_lifeTimePass < _bornFloatUpTime)
                {
                    float time2 = _lifeTimePass / _bornFloatUpTime;
                    Vector3 pos = _rectTransform.localPosition;
                    // The tip rises linearly from -_bornFloatUp to 0, so halfway through the
                    // default second y is -30.
                    pos.y = _bornFloatUp * (time2 - 1);
                    _rectTransform.localPosition = pos; 
                }
                else
                {
                    _isBornFloatUp = false;
                    Vector3 pos = _rectTransform.localPosition;
                    pos.y = 0;
                    _rectTransform.localPosition = pos;
                }  
            }
            else if (_isfloatUp)
            {
                _floatUpTimePass += time;
                if(_floatUpTimePass < _floatUpTime)
                {
                    Vector3 pos = _rectTransform.localPosition;
                    // A linear slide lasting _floatUpTime. Moving from 0 to a target of 40 gives y
                    // = 20 after 0.125 s.
                    pos.y = _orgY + _offsetY * _floatUpTimePass / _floatUpTime;
                    _rectTransform.localPosition = pos;
                }
                else
                {
                    Vector3 pos = _rectTransform.localPosition;
                    pos.y = _orgY + _offsetY;
                    _rectTransform.localPosition = pos;
                    _isfloatUp = false;
                }
            }
        }

        /**
         * 是否已经到了渐隐
         */
        public bool IsFadeOut()
        {
            return _lifeTimePass > _totalTime;
        }

        /**
         * 是否已经出现
         */
        public bool IsBornOK()
        {
            return _lifeTimePass >= _bornFloatUpTime;
        }

        /**
         * 是否已经到了整体的高度
         */
        public bool IsTopReachBorn()
        {
            // Once the tip is within _realHeight of its rest line (y -30 > -40 with the default),
            // the rising stops where it is and the caller can place the tip.
            bool isReached = _rectTransform.localPosition.y > -_realHeight;
            if (isReached)
            {
                _isBornFloatUp = false;
            }
            return isReached;
        }

        public void SetDestYPostion(float y)
        {
            // This cancels any rising still in progress and starts a 0.25 s slide from the current
            // y to y.
            _floatUpTime = 0.25f;
            _isBornFloatUp = false;
            _isfloatUp = true;
            _floatUpTimePass = 0;
            _orgY = _rectTransform.localPosition.y;
            _offsetY = y - _orgY;
        }

        public float GetYPosition()
        {
            return _rectTransform.localPosition.y;
        }

        public void SetPosition(Vector3 Position)
        {
            // Moving directly does not stop an active rise or slide, so the next UpateData may
            // overwrite y.
            _rectTransform.localPosition = Position;
        }
    }
}
