/*
 * Shows an integer as a row of digit images. Setting text splits the number into decimal digits,
 * most significant first, and gives each digit a SriteText wrapper. The wrapper clones the
 * template o under this transform and assigns that digit's sprite from _Srites. Surplus wrappers
 * are hidden, detached and put in a static queue shared by all instances, and later numbers take
 * wrappers from that queue before creating new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 用于数值显示的sprite排列，比如战斗力，戒指等
 */

namespace VELNOZO
{
    public class CSGUSpriteText : MonoBehaviour
    {
    	public GameObject o;
    	private int _value;
        /// <summary>
        /// Filled from Srites in Awake; SetValue reads this copy through the parent component,
        /// indexed by digit.
        /// </summary>
        private Sprite[] _Srites = new Sprite[10];
        [SerializeField]
        public Sprite[] Srites = new Sprite[10];

        private List<SriteText> _spriteTexts = new List<SriteText>();

        void Awake()
        {
            for (int i = 0;i<Srites.Length;i++)
            {
                _Srites[i] = Srites[i];
            }
        }

        [SerializeField]
        [AdvancedInspector.Inspect]
        public int text
        {
            get
            {
                return _value;
            }
            set
            {
                // The empty-list check makes the first assignment build digits even when the value
                // equals the default 0.
                if (value != _value || _spriteTexts.Count == 0)
                {
                    _value = value;
                    int num = _value.ToString().Length;
                    int sum = num;

                    int showValue = _value;
                    int curValue = _value;

                    int index = 0;
                    int num_index = 0;
         
    				// Wrappers beyond the new digit count go back to the pool; index num is used
    				// on every pass because RemoveAt shifts the next wrapper down.
    				while (_spriteTexts.Count > num) {
    					_spriteTexts [num].DeleSelf ();
                        _spriteTexts.RemoveAt(num);
                    }

                    while (sum> 0)
                    {
                        // Example: 407 has 3 digits; 407 / 100 gives 4 and leaves 7, 7 / 10 gives
                        // 0, and 7 / 1 gives 7.
                        num_index = showValue / (int)Mathf.Pow(10, sum - 1);
                        showValue = showValue % (int)Mathf.Pow(10, sum - 1);
                        SriteText spriteText = null;
                        if (_spriteTexts.Count > index)
                        {
                            spriteText = _spriteTexts[index];
                            spriteText.Init(o, this.transform, num_index);
                        }
                        else
                        {
                            spriteText = SriteText.CreatSriteText(o, this.transform, num_index);
                            _spriteTexts.Add(spriteText);
                        }
                        sum--;
                        index++;
                    }


                }
            }
        }

        private class SriteText
        {
            private GameObject _obj = null;
            private int _value = -1;
            /// <summary>
            /// Pool shared by every CSGUSpriteText; pooled wrappers keep their cloned object, so
            /// reusing one skips Instantiate.
            /// </summary>
            private static Queue<SriteText> spriteList = new Queue<SriteText>();

            public SriteText() { }

            private void Creat(GameObject o,Transform t)
            {
                if(_obj==null)
                {
                    _obj = GameObject.Instantiate<GameObject>(o);
                }
                _obj.transform.SetParent(t);
                _obj.SetActive(true);
            }

            private void SetValue(int value)
            {
                // Reads sprites from the component on the parent, so the object must already sit
                // under a CSGUSpriteText; Creat parents it before this runs.
                Sprite[] sprites = _obj.transform.parent.GetComponent<CSGUSpriteText>()._Srites;
                // The cached digit skips redundant sprite writes, and out-of-range values leave
                // the image unchanged.
                if (sprites.Length>value&& value != _value)
                {
                    _obj.gameObject.GetComponent<Image>().overrideSprite = sprites[value];
                    _value = value;
                }
            }

            public void Init(GameObject o, Transform t,int value)
            {
                Creat(o, t);
                SetValue(value);
            }

            public void DeleSelf()
            {
                _obj.gameObject.SetActive(false);
                _obj.transform.SetParent(null);
                // Resetting to -1 makes the next SetValue assign a sprite even when the digit is
                // the same.
                _value = -1;
                spriteList.Enqueue(this);
            }

            public static SriteText CreatSriteText(GameObject o, Transform t, int value)
            {
                SriteText text=null;
                if (spriteList.Count>0)
                {                
                    text = spriteList.Dequeue();
                }
                else
                {
                    text = new SriteText();
                }
                text.Init(o, t, value);
                return text;
            }
        }
    }
}
