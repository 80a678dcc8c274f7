/*
 * Preloads a wide set of game configuration through singleton models and static tables, and builds
 * the item quality table. PreloadGameConfig calls each InitConfig or getter once, mostly with key
 * 0, an empty name or false, and discards every result, so the calls matter only for their side
 * effects on those models. ItemsModel holds the quality table in a static field that Init fills,
 * and builds item icon names from ids.
 */
using ConfigData;
using UnityEngine;

namespace GameState
{
    public class GameConfigLoader
    {
        /// <summary>
        /// Calls run in a fixed sequence: the monster and pet models first, then the shared config
        /// getters, actor model tables, skill lookups, the action system, effects and scenes last.
        /// </summary>
        public static void PreloadGameConfig()
        {
            // Singleton Instance() is called on each line, so any model not yet created is created
            // here as well.
            UnityCommon.Singleton<MonsterModel>.Instance().InitConfig();
            UnityCommon.Singleton<PetModel>.Instance().InitConfig();
            Framework.CommonConfigModel.GetConfig(false);
            Framework.CommonConfigModel.GetDropOutfitConfig(0, false);
            Framework.CommonConfigModel.GetShader(string.Empty, false);
            Framework.CommonConfigModel.GetPath(0);
            Framework.CommonConfigModel.GetEntityscriptoptions(0);
            Framework.CommonConfigModel.GetDropMoneyOutfitConfig(0);
            Framework.CommonConfigModel.GetItemLookup(0);
            Framework.CommonConfigModel.GetEntity_attr_desc(0);

            // Each static actor table is queried with key 0 only to touch it; the returned entries
            // are ignored.
            ActorSystem.ActorModelBuilder.s_bodyConfig.Get(0, false);
            ActorSystem.ActorModelBuilder.s_commonAttachmentInfo.Get(0, false);
            ActorSystem.ActorModelBuilder.s_zhibaomodelconfig.Get(0, false);
            ActorSystem.ActorModelBuilder.s_wingshowconfig.Get(0, false);

            // Three separate skill tables are touched: skills, skill actions and the skill lookup.
            UnityCommon.Singleton<SkillModel>.Instance().GetSkill(0, false);
            UnityCommon.Singleton<SkillModel>.Instance().GetSkillAction(0, false);
            UnityCommon.Singleton<SkillModel>.Instance().skillLookup.Get(0, false);

            UnityCommon.Singleton<ActionSystem.ActionSystemConfig>.Instance().InitConfig();
            
            UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.InitConfig();
            UnityCommon.Singleton<SceneModel>.Instance().InitConfig();
        }
    }

    public static class ItemsModel
    {
        /// <summary>
        /// Stays null until Init runs; any read before that fails on null.
        /// </summary>
        public static ConfigData.RawDataIntDictionary<ConfigData.qualityconfig> qualityConfig;

        /// <summary>
        /// Replaces the table on every call, so a repeated Init drops the earlier instance.
        /// </summary>
        public static void Init()
        {
            qualityConfig = new ConfigData.RawDataIntDictionary<ConfigData.qualityconfig>("config/rawdata/qualityconfig", ConfigData.qualityconfig.MAXKEY, ConfigData.qualityconfig.SPLITTER, ConfigData.qualityconfig.CRC);
        }

        /// <summary>
        /// Example: id 1001 gives "icon_item_1001"; negative ids keep their minus sign.
        /// </summary>
        public static string GetItemIconName(int id)
        {
            return string.Format("icon_item_{0}", id);
        }
    }
}
