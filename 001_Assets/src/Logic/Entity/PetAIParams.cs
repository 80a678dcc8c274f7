/*
 * Holds one pet's AI tuning values: spans, ranges, chances and delays. Apply(petaiconfig) must run
 * first, because it sets the base values and the dodgeDelay array that Apply(pettalentconfig) then
 * adds its deltas onto. The AI reads the values through getters. Time getters turn milliseconds
 * into seconds by multiplying by 0.001, and distance getters turn centimetres into units by
 * multiplying by 0.01. The Is_ methods make a fresh random roll on every call.
 */
using UnityEngine;
using AdvancedInspector;
using GameState;
using ConfigData;
using LuaInterface;
using System;
using EntityModule;
using ElementalEvent;
using Entity;
namespace GameLogic
{
    /// <summary>
    /// Field values here are only defaults until Apply copies the config over them.
    /// </summary>
    [AdvancedInspector.AdvancedInspector()]
    public class PetAIParams
    {
        #region
        #region 从ConfigData.petconfig加载的数据
        [AdvancedInspector.InspectAttribute()]
        int[] attack_habit;
        public bool Get_selectSkillRandomly() { return selectSkillRandomly; }
        public void Set_selectSkillRandomly(bool val) { selectSkillRandomly = val; }
        public int[] Get_attack_habit() { return attack_habit; }
        public void Set_attack_habit(int[] ah) { attack_habit = ah; }
        [AdvancedInspector.InspectAttribute()]
        int talk;
        public string Get_talk(CreateTalkTypes types) { return "undefined"; }
        #endregion

        #region ai状态规则配置
        
        #region 不感知区
        //进出战斗距离缓冲时间（单位ms）（玩家距宠物大于 battleRange * dist2BattleCorrtection 时经过 battleRangeDelay 后脱离战斗
        [AdvancedInspector.InspectAttribute()]
        int battleRangeDelay = 5000;
        //战斗距离(单位厘米)（玩家距宠物大于 battleRange * dist2BattleCorrtection 时经过 battleRangeDelay 后脱离战斗）
        [AdvancedInspector.InspectAttribute()]
        int battleRange = 200;
        //普通寻路的最大范围(单位厘米)（超出这个范围宠物就取消寻路）
        [AdvancedInspector.InspectAttribute()]
        int awareRange = 5000;
        /// <summary>
        /// Scales milliseconds to seconds, so the default 5000 gives 5.
        /// </summary>
        public float Get_battleRangeDelay() { return battleRangeDelay * 0.001f; }
        /// <summary>
        /// Scales centimetres by 0.01, so the default 200 gives 2.
        /// </summary>
        public float Get_battleRange() { return battleRange * 0.01f; }
        public float Get_awareRange() { return awareRange * 0.01f; }
        #endregion //不感知区

        #region 感知区
        //脱离战斗状态后宠物会有 ch2ptChance / 100 * ch2ptDelay 时间攻击玩家，超时则会回到休闲状态
        [AdvancedInspector.InspectAttribute()]
        int ch2ptDelay = 8000;
        //脱离战斗状态后宠物按这个概率攻击玩家
        [AdvancedInspector.InspectAttribute()]
        int ch2ptChance = 100;
        //规则模式下宠物按这个概率闪避
        [AdvancedInspector.InspectAttribute()]
        int dodgeRate = 100;
        //[dodge_delay1 ~ dodge_delay2] 表示宠物攻击间隔随机范围，闪避后这个属性会影响到 DelayOnNextAttack 的延迟选择
        [AdvancedInspector.InspectAttribute()]
        int[] dodgeDelay;
        [AdvancedInspector.InspectAttribute()]
        bool selectSkillRandomly = false;
        [AdvancedInspector.InspectAttribute()]
        //宠物按玩家的血量进度按这个概率呼叫玩家
        int callHelp = 50;
        //被玩家呼叫后宠物按这个概率支援玩家
        [AdvancedInspector.InspectAttribute()]
        int helpOtherChance = 100;


        /// <summary>
        /// Random.Range(0, 100) returns an integer from 0 to 99, so a chance of 100 is always true,
        /// 0 is never true, and 30 is true about 30% of the time.
        /// </summary>
        public bool Is_ch2ptChance() { return ch2ptChance > UnityEngine.Random.Range(0, 100); }
        public bool Is_dodgeRate() { return dodgeRate > UnityEngine.Random.Range(0, 100); }
        public float Get_ch2ptDelay() { return ch2ptDelay * 0.001f; }
        /// <summary>
        /// Returns 0 when no dodgeDelay range has been applied.
        /// </summary>
        public float Get_dodgeDelay(float awareTime) {
            if (dodgeDelay == null)
            {
                return 0;
            }
            // Rolls a percentage between dodgeDelay[0] (inclusive) and dodgeDelay[1] (exclusive)
            // and scales awareTime by it. The result never goes below the shared minimum, capped
            // at awareTime. Example: with range {20,50}, awareTime 2, roll 30 and dodge_min_time
            // 1, it returns max(0.6, min(1, 2)) = 1.
            int tToken = UnityEngine.Random.Range(dodgeDelay[0], dodgeDelay[1]); return Mathf.Max(tToken * awareTime * 0.01f, Mathf.Min(PetModel.Instance().mPetCommonConfig.dodge_min_time, awareTime));
        }
        /// <summary>
        /// Compares the threshold with hprate given as a fraction. With callHelp 50, hprate 0.6
        /// gives 60 &gt; 50 and returns true, while 0.4 returns false.
        /// </summary>
        public bool Is_callHelp(float hprate) { return callHelp < hprate * 100; }
        public bool Is_helpOtherChance() { return helpOtherChance > UnityEngine.Random.Range(0, 100); }
        #endregion// 感知区

        #region 战斗区
        //支援玩家，离玩家的跟随距离
        [AdvancedInspector.InspectAttribute()]
        int ch2followRange = 2000;
        public float Get_ch2followRange() { return ch2followRange * 0.01f; }
        //跟随半径
        float minFollowRadius;
        public float Get_minFollowRadius() { return minFollowRadius; }
        //跟随半径
        float maxFollowRadius;
        public float Get_maxFollowRadius() { return maxFollowRadius; }
        #endregion// 战斗区
        #endregion //ai规则配置

        #region 初始化
        [AdvancedInspector.DescriptorAttribute(Name = "AI静态配置"),AdvancedInspector.InspectAttribute()]     
        public ConfigData.petaiconfig mAIConfig;
        /// <summary>
        /// Overwrites every tuned value with the base config. Calling this again discards any
        /// talent deltas added earlier.
        /// </summary>
        public void Apply(ConfigData.petaiconfig config)
        {
            mAIConfig = config;
            // ToArray gives this object its own arrays, so talent additions do not change the
            // config's lists.
            attack_habit = config.attack_habit.ToArray();
            talk = config.talk;
            battleRangeDelay = config.battleRangeDelay;
            battleRange = config.battleRange;
            awareRange = config.awareRange;
            ch2ptDelay = config.ch2ptDelay;
            ch2ptChance = config.ch2ptChance;
            dodgeRate = config.dodgeRate;
            dodgeDelay = config.dodgeDelay.ToArray();
            callHelp = config.callHelp;
            helpOtherChance = config.helpOtherChance;
            ch2followRange = config.ch2followRange;
            minFollowRadius = config.minFollowRadius * 0.01f;
            maxFollowRadius = config.maxFollowRadius * 0.01f;

            PetModel petModel = PetModel.Instance();
        }
        
        /// <summary>
        /// Adds talent deltas on top of the current values, so calling it twice applies the deltas
        /// twice. talk is replaced only when the talent gives a positive value. The follow radii
        /// are left unchanged.
        /// </summary>
        public void Apply(ConfigData.pettalentconfig talent)
        {
            if (talent.talk > 0)
            {
                talk = talent.talk;
            }
            battleRangeDelay += talent.battleRangeDelay;
            battleRange += talent.battleRange;
            awareRange += talent.awareRange;
            ch2ptDelay += talent.ch2ptDelay;
            ch2ptChance += talent.ch2ptChance;
            dodgeRate += talent.dodgeRate;
            if (talent.dodgeDelay != null)
            {
                for (int i = 0; i < talent.dodgeDelay.Count; ++i)
                {
                    // Only as many entries as the base array holds are adjusted, and extra talent
                    // entries are ignored.
                    if (i >= dodgeDelay.Length)
                        break;
                    dodgeDelay[i] += talent.dodgeDelay[i];
                }
            }
            callHelp += talent.callHelp;
            helpOtherChance += talent.helpOtherChance;
            ch2followRange += talent.ch2followRange;
        }
        #endregion // 初始化
        #endregion
    }
}
