/*
 * Enums for state-effect slots and update results. Slot numbers begin at 1000 with eFlashModifier
 * aliasing eBegin, so eShader is 1001.
 */
using GameEffects;
using GameLogic;
using Framework;
using GameState;

namespace GameState.Effect
{
    public enum StateEffectSlotType
    {
        eBegin = 1000,

        //表示后台、结束直接关闭的效果
        eFlashModifier = eBegin,

        eShader,
        eScaler,
        eTransform,
        eBehavior,
        eFootDust,
        eReplaceAnimation,
        eStateEffectSwitchMaterial,
        eRunAnimation,
        eOverheadIcon,
        eHeadEffect,
        eGroundEffect,
        eFootEffect,
        eAnyEffect,
        eMaskEffect,
        eHaloEffect,
        eRuneEffect,

        /// <summary>
        /// eMax is 1017, so eMax - eBegin gives 17 slots.
        /// </summary>
        eMax
    }

    public enum StateUpdateFlag
    {
        eRunning,
        eFinish,
        eDeleteSelf,
    }
}
