using Network.Defines;
using GameLogic;
using GameState;
using Framework;
using Helper;
using Lua;
using UnityEngine;

namespace Helpers
{
    public enum SkillDamageType
    {
        eNormal, // 普通
        eCritical, // 暴击
        eHeal, // 治疗
        eAbsort, // 吸收
        eBlock, // 格挡
        eDodge, // 闪避
        eImmune, // 免疫
        eInvincible, // 无敌
        ePenetrantion, // 穿透
        eResist, // 反抗
        eConcentrate, // 聚气
        eThump, // 重击
        eBleed, // 流血

        eNormalOnPlayer = 100, // 打击主角
        ePetNormal, //宠物伤害
        ePassiveSkill = 200,//被动技能伤害
    }
}
