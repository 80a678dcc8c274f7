//*************************************************************************
//	创建日期:	2014/9/12
//	文件名称:	EffectMoveConfig
//*************************************************************************

using GameState;
using GameLogic;
using UnityEngine;


namespace GameEffects
{
    /// <summary>
    /// Unit factors for meters to centimeters and seconds to milliseconds; each pair are
    /// reciprocals, e.g. 2.5 m * 100 = 250 cm and 250 * 0.01 = 2.5 m.
    /// </summary>
    public static class EffectMoveConfig
    {
        public const float METER_TO_CMETER = 100.0f;
        public const float CMETER_TO_METER = 0.01f;

        public const float SEC_TO_MSEC = 1000.0f;
        public const float MSEC_TO_SEC = 0.001f;

        public const float DEFAULT_RANGE = 1.0f;//检测查找范围默认值
    }


    internal enum eEffectType
    {
        eEffect,
        eAlarm,
        eUI
    }

}
