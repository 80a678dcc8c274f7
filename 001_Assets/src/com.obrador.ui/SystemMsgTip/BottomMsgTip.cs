/*
 * Exposes the last instance to run Awake through a static property, hands its Canvas to
 * VELNOZOManager to set the bottom camera, and forwards attribute-change messages, never merged,
 * and clear requests to its SystemMsgTipMult.
 */
using UnityEngine;


namespace VELNOZO
{
    public class BottomMsgTip : MonoBehaviour
    {
        //属性变化提示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("组件")]
        [AdvancedInspector.Descriptor("金币经验属性变化")]
        public SystemMsgTipMult _playerAttrChange;


        private static BottomMsgTip _instance;
        public static BottomMsgTip Instacne
        {
            get { return _instance; }
        }

        private void Awake()
        {
            _instance = this;
            var _canvas = GetComponent<Canvas>();
            VELNOZOManager.Instance.SetCanvasCameraToBottom(_canvas);
        }

        public void AddAttrChangeNotify(string msg)
        {
            _playerAttrChange.AddTip(msg,false);
        }

        public void ClearAllMsg()
        {   
            _playerAttrChange.ClearMsg();
        }

    }
}
