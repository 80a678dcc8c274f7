/*
 * A singleton that loads two config tables and uses their rows to prepare a BehaviorTreeProxy.
 * Each setup method looks up a row by ID and asks the proxy to switch to that row's behavior. Only
 * if the switch succeeds does it write the row's parameters into tree variables. Every method
 * returns false when the row is missing or the switch is refused. The constants name fixed string
 * keys shared with other code.
 */
using UnityCommon;
using ConfigData;
using System.Collections.Generic;
using CString;

namespace GameLogic
{
    public class BehaviorActionConfig : Singleton<BehaviorActionConfig>
    {
        /// <summary>
        /// Rows are keyed by int ID and read by SetupBehavior. Each row carries a behavior plus
        /// positional int and string lists.
        /// </summary>
        public ConfigData.RawDataIntDictionary<common_behavior_config> commonBehaviorConfig;
        /// <summary>
        /// Rows are keyed by int ID and read by SetupSkillBehavior. Each row carries a behavior
        /// plus named int and float parameters.
        /// </summary>
        public ConfigData.RawDataIntDictionary<skill_behavior_config> skillBehaviorConfig;
        /// <summary>
        /// These are positional variable names for a common row's int list: num[0] goes to "N1", up
        /// to num[4] to "N5". A list with more than five entries indexes past this array and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string[] IntKeys
            = new string[] { "N1", "N2", "N3", "N4", "N5" };

        /// <summary>
        /// These are positional variable names for a common row's string list: str[0] goes to "S1",
        /// up to str[4] to "S5". The same five-entry limit applies as for IntKeys.
        /// </summary>
        public string[] StringKeys
            = new string[] { "S1", "S2", "S3", "S4", "S5" };

        /// <summary>
        /// 设定坐标
        /// </summary>
        public const string MOVETO = "#MOVETO";
        /// <summary>
        /// 设定时间波动
        /// </summary>
        public const string ISMOVE = "#ISMOVE";
        /// <summary>
        /// 设定结束方向
        /// </summary>
        public const string ENDMOVEDIR = "#ENDMOVEDIR";
        /// <summary>
        /// 设定是否y轴对齐
        /// </summary>
        public const string ISMOVETOWARD = "#ISMOVETOWARD";
        /// <summary>
        /// 销毁窗口
        /// </summary>
        public const string DESTROYWIN = "#DESTROYWIN";
        /// <summary>
        /// 显示对话
        /// </summary>
        public const string MSGSHOW = "#MSGSHOW";
        /// <summary>
        /// 隐藏对话
        /// </summary>
        public const string MSGHIDE = "#MSGHIDE";
        /// <summary>
        /// 灰尘效果资源ID
        /// </summary>
        public const string DUSTID = "#DUSTID";
        /// <summary>
        /// 特效命中点
        /// </summary>
        public const string HITPOS = "#HITPOS";
        /// <summary>
        /// 特效出生点
        /// </summary>
        public const string STARTPOS = "#STARTPOS";
        /// <summary>
        /// 暂停特效
        /// </summary>
        public const string WAIT = "#WAIT";
        /// <summary>
        /// 超时
        /// </summary>
        public const string TIMEOUT = "#TIMEOUT";
        /// <summary>
        /// 中断蓄力
        /// </summary>
        public const string BREAK_CHARGE = "#BREAK_CHARGE";
        /// <summary>
        /// 结束蓄力
        /// </summary>
        public const string END_CHARGE = "#END_CHARGE";
        /// <summary>
        /// 中断吟唱
        /// </summary>
        public const string BREAK_CHANNEL = "#BREAK_CHANNEL";
        /// <summary>
        /// 状态切换
        /// </summary>
        public const string SWITCH = "#SWITCH";
        /// <summary>
        /// 状态施放
        /// </summary>
        public const string CAST = "#CAST";
        /// <summary>
        /// 方向
        /// </summary>
        public const string DIR = "#DIR";

        /// <summary>
        /// Both tables are created when the singleton is first built. Each uses a raw-data path
        /// plus the MAXKEY, SPLITTER and CRC constants of its row type.
        /// </summary>
        public BehaviorActionConfig()
        {
            commonBehaviorConfig = new ConfigData.RawDataIntDictionary<common_behavior_config>("config/rawdata/common_behavior_config", common_behavior_config.MAXKEY, common_behavior_config.SPLITTER, common_behavior_config.CRC);
            skillBehaviorConfig = new ConfigData.RawDataIntDictionary<skill_behavior_config>("config/rawdata/skill_behavior_config", skill_behavior_config.MAXKEY, skill_behavior_config.SPLITTER, skill_behavior_config.CRC);
        }

        /// <summary>
        /// This looks up the skill row by behaviorid. If the row is missing, or is not a
        /// skill_behavior_config after the as-cast, it returns false without touching the proxy.
        /// </summary>
        public bool SetupSkillBehavior(BehaviorTreeProxy proxy, int skillID, int behaviorid)
        {
            skill_behavior_config config = skillBehaviorConfig.Get(behaviorid) as skill_behavior_config;
            if (config == null)
            {
                return false;
            }

            // If the proxy refuses the behavior, no parameter is written and false is returned.
            if (!proxy.SetCurrentBehavior(config.behavior))
            {
                return false;
            }

            // A null list is skipped. Int parameters are written before float parameters, so if a
            // key appears in both lists, the float write happens last.
            if (config.nParam != null)
            {

                for (int i = 0; i < config.nParam.Count; i++)
                {
                    skill_behavior_config_intParam item = config.nParam[i];

                    proxy.SetBehaviorValue(item.key, item.value);
                }
            }

            if (config.fParam != null)
            {
                for (int i = 0; i < config.fParam.Count; i++)
                {
                    skill_behavior_config_floatParam item = config.fParam[i];

                    proxy.SetBehaviorValue(item.key, item.value);
                }
            }

            return true;
        }

        /// <summary>
        /// This overload finds the common row by ID and delegates to the overload below. A missing
        /// row, or one of another type, gives false.
        /// </summary>
        public bool SetupBehavior(BehaviorTreeProxy proxy, int behaviorid)
        {
            common_behavior_config config = commonBehaviorConfig.Get(behaviorid) as common_behavior_config;
            if (config != null)
            {
                return SetupBehavior(proxy, config);
            }

            return false;
        }

        /// <summary>
        /// Values are keyed by position, not by name. For example, num = [3, 7] sets N1 = 3 and N2
        /// = 7 and leaves N3 to N5 as they were. Strings follow the same pattern into S1 to S5.
        /// </summary>
        public bool SetupBehavior(BehaviorTreeProxy proxy, ConfigData.common_behavior_config config)
        {
            if (!proxy.SetCurrentBehavior(config.behavior))
            {
                return false;
            }

            if (config.num != null)
            {
                List<int> num = config.num;
                for (int i = 0; i < num.Count; i++)
                {
                    proxy.SetBehaviorValue(IntKeys[i], num[i]);
                }
            }

            if (config.str != null)
            {
                List<string> str = config.str;
                for (int i = 0; i < str.Count; i++)
                {
                    proxy.SetBehaviorValue(StringKeys[i], str[i]);
                }
            }

            return true;
        }
    }

}
