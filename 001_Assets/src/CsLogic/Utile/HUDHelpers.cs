/*
 * Spawns floating text on the HUD text canvas, either above a creature or at a given position,
 * passing the style selector, direction and parent index through.
 */
using GameBase.UI;
using GameBase.UI.Node;
using GameBase.UI.Utility;
using GameLogic;
using UnityEngine;
using LuaInterface;

namespace Helpers
{
    public static class HUDHelpers
    {
        public const int eAttr = 20;//HUD的枚举类型
        
        /// <summary>
        /// 飘字，在creature的位置飘字
        /// </summary>
        public static void SimpleFloatTextEntity(int which, Creature ent, string text, Vector3 direction,int parentIndex = 0)
        {
            // The text is lifted by the configured float-text offset; nothing spawns if the canvas
            // does not exist yet.
            Vector3 pos = ent.FloatingTextPosition;
            pos.y = pos.y + Framework.OptionInterface.FloatTextYOffset;

            if (null != VELNOZO.CSGUIHUDTextCanvas.Instance)
                VELNOZO.CSGUIHUDTextCanvas.Instance.SpawnSpriteText(which, pos,text,direction, parentIndex);
        }
        /// <summary>
        /// 飘字，在地图坐标位置飘字,pos的格子坐标
        /// </summary>
        public static void SimpleFloatTextGridUint(int which, Vector3 pos, string text, Vector3 direction, int parentIndex = 0)
        {
            // pos is passed on unchanged, without the offset used for creatures.
            VELNOZO.CSGUIHUDTextCanvas.Instance.SpawnSpriteText(which, pos, text,direction, parentIndex);
        }
    }
    
}
