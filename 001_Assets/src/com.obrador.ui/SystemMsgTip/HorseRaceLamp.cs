/*
 * Scrolls announcements one after another across a root transform as a marquee. AddMsg and
 * OnRecvSystemMessage append to a pending list and turn the lamp on. While the lamp is playing,
 * Update shifts every visible LampText left, recycles the front text once it has left, and starts
 * the next pending message once the last text's tail has entered. When nothing is pending or
 * visible, the lamp switches itself off. A hide flag set through Hide overrides Show, so messages
 * pile up while the lamp is hidden and start scrolling again after Hide(false).
 */
using DG.Tweening;
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.UI;


namespace VELNOZO
{
    public class HorseRaceLamp : MonoBehaviour , ChatSystemMessageReceiver
    {
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("预制")]
        //预置
        public GameObject _MsgText;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        //跑马灯根节点
        public RectTransform _MsgRoot;
        //速度:事实上是画布为1920*1080时的跑马灯通过1920的形象时间
        public float _speed = 120;

        //显示与隐藏
        //Gameobject本身显示隐藏， 逻辑显示隐藏
        private bool _show;
        /// <summary>
        /// While this is true, Show keeps the object inactive and _show false, whatever it is
        /// asked.
        /// </summary>
        private bool _hide;
        private bool _playing;

        public List<LampText> _lampTexts = new List<LampText>();
        public List<LampText> _lampTextCache = new List<LampText>();
        //需要显示的公告
        public List<string> _msgArray = new List<string>();

        void Update()
        {
            if (_playing)
            {
                // The delta is negative so texts move left; with _speed 120 and a 0.02 s frame,
                // each offset drops by 2.4.
                var delta = - Time.deltaTime * _speed;
                for (int i = 0; i < _lampTexts.Count; ++i)
                {
                    var lampText = _lampTexts[i];
                    //1,
                    lampText.UpdateOffset(delta);
                }

                //2,回收
                if (_lampTexts.Count > 0)
                {
                    var lampText = _lampTexts[0];
                    // Only the front text is tested, so at most one text is recycled per frame.
                    if (lampText.IsLeave())
                    {
                        _lampTexts.Remove(lampText);
                        _lampTextCache.Add(lampText);
                        lampText.gameObject.SetActive(false);
                    }
                }

                //3, 补充， 应该不会出现空窗期， 除非消息为空
                if (_lampTexts.Count > 0)
                {
                    var lampText = _lampTexts[_lampTexts.Count - 1];
                    if (lampText.IsTailEnterMask())
                    {
                       CreateLampText();
                    }
                }
                else
                {
                   // With no visible text, this either starts the oldest pending message or, if
                   // none is pending, hides the lamp and stops playing.
                   CreateLampText();
                }

            }
        }

        //加入消息, 初始状态直接显示
        public void AddMsg(string msg)
        {
            // If the lamp is hidden, Show leaves it inactive and the message waits in _msgArray.
            Show(true);
            _msgArray.Add(msg);
         
        }

        private void CreateLampText()
        {
            if (_msgArray.Count > 0)
            {
                var msg = _msgArray[0];
                _msgArray.RemoveAt(0);
                LampText lampText;
                if (_lampTextCache.Count > 0)
                {
                    // Takes the oldest message but reuses the most recently cached text.
                    lampText = _lampTextCache[_lampTextCache.Count - 1];
                    _lampTextCache.RemoveAt(_lampTextCache.Count - 1);
                    lampText.Reinit(msg);
                    lampText.gameObject.SetActive(true);
                }
                else
                {
                    lampText = LampText.Create(_MsgRoot, _MsgText, msg);
                }

                _lampTexts.Add(lampText);
                // Every new text starts at left offset 0 before Update begins moving it.
                lampText.SetOffset(0);
            }
            else if(_lampTexts.Count <= 0)
            {
                Show(false);
            }
        }

        [AdvancedInspector.Inspect]
        protected void Play(bool play)
        {
            _playing = play;
        }

        //显示感觉和隐藏状态有点冲突, 优先级暂时是显示大于高度
        //普通的显示和隐藏，这里仅仅是指Gameobject

        //采用shwo， else， 如果lamp未播放达到隐藏，下次满足条件也不会出现
        public bool IsShow()
        {
            return _show;
        }

        public void Show(bool show)
        {
            if (_hide)
            {
                _show = false;
                gameObject.SetActive(false);
            }
            else
            {
                _show = show;
                gameObject.SetActive(show);

            }
            Play(_show);
        }
        
        public void Hide(bool hide)
        {
            _hide = hide;
            // Hide(false) calls Show(true) even when nothing is pending; the next Update then
            // finds no text or message and turns the lamp off again.
            Show(!_hide);
        }

        public bool IsHide()
        {
            return _hide;
        }

        public void ClearMsg()
        {
            // The show state is left as it is; if the lamp is playing, the next Update finds no
            // text or message and hides it.
            _msgArray.Clear();
            for(int i = 0; i < _lampTexts.Count; ++i)
            {
                var text = _lampTexts[i];
                text.gameObject.SetActive(false);
                _lampTextCache.Add(text);
            }

            _lampTexts.Clear();
        }


        //receive packet
        public void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message)
        {
            AddMsg(message);
        }
    }
}
