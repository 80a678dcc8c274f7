/*
 * A window that owns the screen's message widgets and routes each kind of notice to one of them
 * through a static instance. It ties the marquee to system notices: adding a system notice hides a
 * marquee that is showing, and the callback registered in Awake un-hides it once the system notice
 * list has emptied. The other Add methods only forward to their widget, and ClearAllMsg clears the
 * marquee, both warn tips, the fixed warning panel and the advance tips.
 */
using UnityEngine;

namespace VELNOZO
{
    public class SystemMsgTip : VELNOZOWindowBase
    {
        private static SystemMsgTip _instance;
        public static SystemMsgTip Instacne
        {
            get { return _instance; }
        }

        //////////////////////////////////////////////////////////////////////////

        //跑马灯公告
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("跑马灯公告")]
        public HorseRaceLamp _horseRaceLamp;

        //系统提示（单单提示1）
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("系统提示")]
        public SystemWarnTip _systemNotify;

        //玩家提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("玩家个人提示")]
        public SystemWarnTip _playerNotify;

        //玩家个人警告
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("玩家个人警告")]
        public FixedNoticePanel _playerWarnNotify;

        //属性变化提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("金币经验属性变化")]
        public SystemMsgTipMult _playerAttrChange;

        //大中央缩放提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("缩放效果提示")]
        public SealTip _sealTip;

        //坐标可以设置提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("可设置坐标")]
        public SystemWarnTipEx _WarnTipXY;
        
        //战力变化提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("战力变化提示")]
        public FightChangeTip _FightTip;

        //进阶非满值时的 祝福值提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("进阶祝福值提示")]
        public AdvanceTip _AdvanceTipXY;

        [AdvancedInspector.Inspect]
        public override void OnBoundEvents()
        {
        }

        override protected void Awake()
        {
            // Each Awake overwrites the static reference. The callback is set here so that
            // FixedNoticeShowOver runs when _systemNotify empties.
            _instance = this;
            _systemNotify.SetNoticeShowOver(FixedNoticeShowOver);
        }

        //Push
        public void PushMsgToLamp(string msg)
        {
            _horseRaceLamp.AddMsg(msg);
        }

        public void AddSystemNotify(string msg , bool mergeMsg = false)
        {
            _systemNotify.AddTip(msg,mergeMsg);
            // Only a marquee that is showing gets hidden. One that is already off because it ran
            // out of messages is left alone, so FixedNoticeShowOver's IsHide check will not bring
            // it back.
            if (_horseRaceLamp.IsShow())
            {
                _horseRaceLamp.Hide(true);
            }
        }

        public void AddPlayerNotify(string msg, bool mergeMsg = false)
        {
            _playerNotify.AddTip(msg, mergeMsg);
        }

        public void AddPlayerWarnNotify(string msg)
        {
            _playerWarnNotify.AddTip(msg, false);
        }

        public void AddAttrChangeNotify(string msg)
        {
            _playerAttrChange.AddTip(msg, false);
        }

        public void AddSealTip(string msg)
        {
            _sealTip.AddTip(msg);
        }

        public void AddPlayerWarnNotifyXY(string message, Vector3 position)
        {
            _WarnTipXY.SetPosition(position);
           _WarnTipXY.AddTip(message, false);
        }

        public void AddFightTip(int newvalue,int oldvalue)
        {
            _FightTip.ShowFightChange(newvalue, oldvalue);
        }

        public void AddAdvanceTipXY(string message, Vector3 position , int index = 0)
        {
            // The merge flag is always false from here.
            _AdvanceTipXY.AddTip(message, position,index,false);
        }

        public void ClearAdvanceTipXY()
        {
            _AdvanceTipXY.ClearMsg();
        }

        public void ClearAllMsg()
        {
            _horseRaceLamp.ClearMsg();
            // Clearing _systemNotify empties its list without the removal step that fires the
            // show-over callback. A marquee hidden by a system notice therefore stays hidden until
            // a later system notice runs out.
            _systemNotify.ClearMsg();
            _playerNotify.ClearMsg();
            _playerWarnNotify.ClearMsg();
            _AdvanceTipXY.ClearMsg();
        }

        protected void FixedNoticeShowOver()
        {
            if (_horseRaceLamp.IsHide())
            {
                // Hide(false) resumes scrolling any pending messages; with none pending, the
                // marquee switches itself off on its next Update.
                _horseRaceLamp.Hide(false);
            }
        }
    }
}
