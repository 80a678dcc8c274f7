/*
 * Singleton that holds the common and skill behaviour tables and sets up an ActionManager from a
 * row of either. Each setup first selects the row's tree through SetCurrentAction and only then
 * writes shared variables, so they go into the new runner rather than the one being replaced.
 * Skill rows pass the skill id and named int and float parameters. Common rows pass up to five
 * numbers and five strings into consecutive shared-variable slots.
 */
using System.Collections.Generic;
using ConfigData;
using UnityCommon;
using UnityEngine;

namespace ActionSystem
{
    public class ActionSystemConfig : Singleton<ActionSystemConfig>
    {
        /// <summary>
        /// Each parameter kind fills at most five slots, from N_N1 onward and from S_S1 onward.
        /// </summary>
        private const int ParamCount = 5;

        public RawDataIntDictionary<common_behavior_config> commonBehaviorConfig;
        public RawDataIntDictionary<skill_behavior_config> skillBehaviorConfig;

        public ActionSystemConfig()
        {
            commonBehaviorConfig = common_behavior_config.CreateRawDataIntDictionary();
            skillBehaviorConfig = skill_behavior_config.CreateRawDataIntDictionary();
        }

        // Reads both tables now rather than on first use.
        public void InitConfig()
        {
            commonBehaviorConfig.GetData();
            skillBehaviorConfig.GetData();
        }

        public bool SetupSkill(ActionManager manager, int skillID, int behaviorid)
        {
            if (manager == null)
            {
                return false;
            }
            skill_behavior_config config = skillBehaviorConfig.Get(behaviorid);
            // A missing row or tree returns false, and a failed SetCurrentAction has already
            // released the manager's previous tree.
            if (config == null || !manager.SetCurrentAction(config.behavior))
            {
                return false;
            }

            // The skill id is always set, boxed as an int.
            manager.SetSharedVariable((int)ActionSharedVariables.N_SkillID, skillID);
            if (config.nParam != null)
            {
                for (int i = 0; i < config.nParam.Count; i++)
                {
                    // Keys are resolved by name. Unknown keys are logged and skipped, and the rest
                    // still apply.
                    SetNamedVariable(manager, config.nParam[i].key, config.nParam[i].value);
                }
            }
            if (config.fParam != null)
            {
                for (int i = 0; i < config.fParam.Count; i++)
                {
                    SetNamedVariable(manager, config.fParam[i].key, config.fParam[i].value);
                }
            }
            return true;
        }

        public bool SetupCommon(ActionManager manager, int behaviorid)
        {
            if (manager == null)
            {
                return false;
            }
            common_behavior_config config = commonBehaviorConfig.Get(behaviorid);
            if (config == null)
            {
                return false;
            }
            return SetupCommon(manager, config);
        }

        public static bool SetupCommon(ActionManager manager, common_behavior_config config)
        {
            if (manager == null || config == null || !manager.SetCurrentAction(config.behavior))
            {
                return false;
            }
            // Slots are first plus index: num [10, 20] sets N_N1 to 10 and the next slot to 20,
            // and str fills from S_S1 the same way.
            SetParams(manager, config.num, (int)ActionSharedVariables.N_N1, config.id);
            SetParams(manager, config.str, (int)ActionSharedVariables.S_S1, config.id);
            return true;
        }

        private static void SetParams<T>(ActionManager manager, List<T> values, int first, int id)
        {
            if (values == null)
            {
                return;
            }
            // Extra values are dropped with a warning, so seven numbers set only five slots.
            if (values.Count > ParamCount)
            {
                Debug.LogWarningFormat("common_behavior_config {0}: {1} parameters, only {2} are passed", id, values.Count, ParamCount);
            }
            for (int i = 0; i < values.Count && i < ParamCount; i++)
            {
                manager.SetSharedVariable(first + i, values[i]);
            }
        }

        private static void SetNamedVariable(ActionManager manager, string key, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // The name map is built on first use if nothing has built it yet.
            if (ActionDefine.sPropertyNameMap == null)
            {
                ActionDefine.Initialize();
            }
            int index;
            // Names are looked up with a leading '#', so key X and key #X find the same entry. The
            // empty-key check above keeps key[0] in range.
            if (!ActionDefine.sPropertyNameMap.TryGetValue(key[0] == '#' ? key : "#" + key, out index))
            {
                Debug.LogWarningFormat("ActionSystemConfig: no shared variable named {0}", key);
                return;
            }
            manager.SetSharedVariable(index, value);
        }
    }
}
