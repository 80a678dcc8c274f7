/*
 * Sets up the look of a humanoid monster from its network attributes. Body, hair, wing and weapon
 * are each changed only when their id is non-zero, and a zero leaves that part untouched. The
 * foot-dust effect depends on a global option, and camera actions and the HUD are always switched
 * off.
 */
using UnityEngine;
using ActorAnimator;
using ActorSystem;
using Effect;

using GameState;
using ConfigData;
using Common;
using NetWorkUnit;
using AdvancedInspector;
using Framework;

namespace GameLogic
{
    /// <summary>
    /// 人形怪
    /// </summary>
    [AdvancedInspector.AdvancedInspector(false)]
    public class HumanMonster : Monster
    {
        public override void InitVisible()
        {
            if(attribute.body != 0)
            {
                ChangeBody(attribute.body);
            }
            if (attribute.human_monster_hair != 0)
            {
                UpdateHair((uint)attribute.human_monster_hair);
            }
           
            if(attribute.human_monster_wing != 0)
            {
                ChangeWing(attribute.human_monster_wing);
            }

            if(attribute.human_monster_weapon != 0)
            {
                ChangeWeapon(attribute.human_monster_weapon);
            }
            
            // 开启脚底灰尘特效
            if(Framework.OptionInterface.HumanMonster_Enable_Dust)
            {
                mStateEffect.EnableEffect(1005, 10, null);
            }
            // Camera actions are turned off for every human monster, whatever its attributes say.
            SupportCameraAction = false;

            SetupHUDDisplay(false);
        }
    }
}
