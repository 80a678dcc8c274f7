/*
 * Holds global client tuning values and graphics switches as static state that other game code
 * reads. Many properties keep no value of their own: they read and write static fields on AI,
 * effect, loader and camera classes, so a write takes effect there at once. InitFromSystemSetting
 * and SetGraphicsQuality both go through InitGraphicsQuality to set the shadow flags, the shadow
 * type, the shader detail level and radial blur. Sets of entity and monster types are filled from
 * arrays by setter methods and then queried by the Is… methods.
 */
using SceneRender;
using System.Collections.Generic;
using UnityEngine;


namespace Framework
{
    public static class OptionInterface
    {
        /// <summary>
        /// Equals 0.001, so multiplying by it turns a value in thousandths into whole units: 1500 *
        /// Thousandths = 1.5.
        /// </summary>
        public const float Thousandths = 0.001f;

        /// <summary>
        /// InitGraphicsQuality sets these two flags: quality 0 turns both on, 1 turns on only the
        /// player flag, and 2 turns both off.
        /// </summary>
        public static bool EnablePlayerShadow;
        public static bool EnableEntityShadow;

        #region ai options
        /// <summary>
        /// This property and the other AI interval properties below hold no value here; they read
        /// and write the static fields on AIStatePlayerBase and AIStatePetBase.
        /// </summary>
        public static float AIStatePlayerBase_TICK_INTERVAL
        {
            get { return GameState.AI.AIStatePlayerBase.TICK_INTERVAL; }
            set { GameState.AI.AIStatePlayerBase.TICK_INTERVAL = value; }
        }

        public static float AIStatePlayerBase_SKILL_TICK_INTERVAL
        {
            get { return GameState.AI.AIStatePlayerBase.SKILL_TICK_INTERVAL; }
            set { GameState.AI.AIStatePlayerBase.SKILL_TICK_INTERVAL = value; }
        }

        public static float AIStatePetBase_TICK_INTERVAL
        {
            get { return GameState.AI.AIStatePetBase.TICK_INTERVAL; }
            set { GameState.AI.AIStatePetBase.TICK_INTERVAL = value; }
        }

        public static float AIStatePetBase_SKILL_TICK_INTERVAL
        {
            get { return GameState.AI.AIStatePetBase.SKILL_TICK_INTERVAL; }
            set { GameState.AI.AIStatePetBase.SKILL_TICK_INTERVAL = value; }
        }

        public static float AIStatePetBase_FOLLOW_TICK_INTERVAL
        {
            get { return GameState.AI.AIStatePetBase.FOLLOW_TICK_INTERVAL; }
            set { GameState.AI.AIStatePetBase.FOLLOW_TICK_INTERVAL = value; }
        }

        public static bool PlayerSkill_chase_when_has_target = true;
        public static bool PlayerSkill_attack_target_until_dead = false;
        #endregion

        #region NPC雷达特效选定

        /// <summary>
        /// Starts as null and is only assigned by SetMonsterTypesAboutTried, so that method must
        /// run before IsMonsterTypesAboutTried is called.
        /// </summary>
        static List<int> Monster_Types_About_Tried;

        public static float Selection_Shadow_MinRadius = 2f;
        public static float Selection_Shadow_MaxRadius = 8f;

        /// <summary>
        /// The radius is clamped to [min, max] and divided by min, so with the defaults of 2 and 8
        /// the scale runs from 1 to 4. For example, radius 5 gives 2.5, radius 1 clamps to 2 and
        /// gives 1, and radius 10 clamps to 8 and gives 4. Selection_Shadow_MinRadius must not be
        /// zero.
        /// </summary>
        internal static float GetShadowScale(float radius)
        {
            radius = Mathf.Clamp(radius, OptionInterface.Selection_Shadow_MinRadius, OptionInterface.Selection_Shadow_MaxRadius);
            return radius / OptionInterface.Selection_Shadow_MinRadius;
        }
        #endregion

        //###浮动小字 命中###
        public static float StateEffectFlashColor_FlashValue
        {
            // The flash value and duration are forwarded to static fields on
            // StateEffectFlashColor; the player interval below is forwarded to PlayerAvatar.
            get { return GameState.Effect.StateEffectFlashColor.FlashValue; }
            set { GameState.Effect.StateEffectFlashColor.FlashValue = value; }
        }

        public static float StateEffectFlashColor_Duration
        {
            get { return GameState.Effect.StateEffectFlashColor.Duration; }
            set { GameState.Effect.StateEffectFlashColor.Duration = value; }
        }

        public static float StateEffectFlashColor_PlayerInterval
        {
            get { return GameLogic.PlayerAvatar.StateEffectFlashColor_PlayerInterval; }
            set { GameLogic.PlayerAvatar.StateEffectFlashColor_PlayerInterval = value; }
        }

        public static float FloatTextYOffset = 0;

        public static float PlayerAI_ScheduleSkillLife = 3f;

        public static bool PlayerAI_BreakAI_OnNormalAttack = false;
        public static float PlayerSkill_BreakToFirstNormalAttack = 1f;

        public static float PlayerAI_fCheckEntityInRangeInterval = 1f;

        public static float PlayerDisplay_HUD_AttrChange_Delay = 0.5f;


        public static int DropObject_ShowNameAboveQuality = 0;
        public static float DropObject_min_proj_dist = 2.0f;
        public static float DropObject_random_range = 0.0f;
        public static float DropObject_AIHOOK_PICKINTERVAL = 0.5f;

        public static float ClientDropObject_random_range = 1.5f;

        public static bool Teleport_ShowName = true;

        /// <summary>
        /// 工程参数-摄像机效果-全局使用Beautify后期效果
        /// </summary>
        public static bool CameraEffects_SupportBeautify
        {
            get
            {
                // While there is no MapCamera instance the getter returns false and the setter
                // does nothing, so a value written before the camera exists is not kept.
                if (Cameras.MapCamera.Instance == null) return false;
                return Cameras.MapCamera.Instance.SupportBeautify;
            }
            set
            {
                if (Cameras.MapCamera.Instance != null)
                    Cameras.MapCamera.Instance.SupportBeautify = value;
            }
        }

        public static bool HumanMonster_Enable_Dust = false;
        public static bool OtherPlayer_Enable_Dust = false;

        public static bool Player_Enable_Dust = false;

        /// <summary>
        /// 每帧Clone的上限
        /// </summary>
        public static int MaxCloneCountPreUpdate
        {
            // Forwards to the static per-update clone limit on AssetLoaderController.
            get { return Loaders.AssetLoaderController.s_MaxCloneCountPreUpdate; }
            set { Loaders.AssetLoaderController.s_MaxCloneCountPreUpdate = value; }
        }

        public static int Monster_Default_Config_ID = -1;

        public static float Notify_AIHOOK_NOENEMY = 0.3f;

        public static bool Monster_Hit_Rim_Flash = true;


        public static float Monster_Hit_Rim_Flash_Duration = 0.1f;

        public static bool CameraEffects_SupportRadialBlur = true;
        public static float SkillEffects_PunchPower = 0.5f;
        public static float SkillEffects_PunchDuration = 0.25f;
        public static int SkillEffects_PunchVibrato = 3;
        public static float SkillEffects_PunchElasticity = 1.0f;
        public static float SkillEffects_PunchMaxDistance = 1f;

        #region DisplayLevel

        /// <summary>
        /// Entity types whose HUD shows an MP bar. Entries are only ever added, and duplicates are
        /// ignored by the HashSet.
        /// </summary>
        private static HashSet<int> mEntityTypeSupportMPBar = new HashSet<int>();

        public static void SetEntityTypeSupportMPBar(int[] input)
        {
            // The input array must not be null. Its entries are merged into the existing set, so
            // types added earlier, such as the one added by Initialize, stay in it.
            for (int i = 0; i < input.Length; i++)
            {
                mEntityTypeSupportMPBar.Add(input[i]);
            }
        }

        public static bool IsEntityTypeSupportMPBar(int entityType)
        {
            return mEntityTypeSupportMPBar.Contains(entityType);
        }
        #endregion


        public static bool HUD_COLLECT_MONSTER_ICON_CONDITION = true;


        /// <summary>
        /// 初始化画面设置
        /// </summary>
        /// <param name="data"></param>
        public static void InitFromSystemSetting(LocalPersistences.SystemSettingData data)
        {
            // When data is null, an error is logged and every graphics setting is left as it was.
            if (data == null)
            {
                Debug.LogError("LocalPersistences.SystemSettingData == null");
                return;
            }
            InitGraphicsQuality(data.graphicsQuality);
        }

        /// <summary>
        /// Only 0, 1 and 2 are handled; any other value changes nothing. Going from 0 to 2 steps
        /// down from soft shadows on all entities, to hard shadows on the player only, to no
        /// shadows, lower scene shader detail and no radial blur.
        /// </summary>
        public static void InitGraphicsQuality(int graphicsQuality)
        {
            if (graphicsQuality == 0)
            {
                EnablePlayerShadow = true;
                EnableEntityShadow = true;
                ShadowMgr.Instance.SetShadowType(ProjectorShadowType.eSoft);
                CustomShaders.ShaderHelper.SetSceneShaderDetialLevel(1);
                CameraEffects_SupportRadialBlur = true;
            }
            else if (graphicsQuality == 1)
            {
                EnablePlayerShadow = true;
                EnableEntityShadow = false;
                ShadowMgr.Instance.SetShadowType(ProjectorShadowType.eHard);
                CustomShaders.ShaderHelper.SetSceneShaderDetialLevel(1);
                CameraEffects_SupportRadialBlur = true;
            }
            else if (graphicsQuality == 2)
            {
                EnablePlayerShadow = false;
                EnableEntityShadow = false;
                ShadowMgr.Instance.SetShadowType(ProjectorShadowType.eNone);
                CustomShaders.ShaderHelper.SetSceneShaderDetialLevel(0);
                CameraEffects_SupportRadialBlur = false;
            }
        }

        /// <summary>
        /// InitGraphicsQuality only sets state. This method then re-aims the projector shadow
        /// direction and resets entity shadows so that the scene already loaded shows the new
        /// level.
        /// </summary>
        public static void SetGraphicsQuality(int graphicsQuality)
        {
            InitGraphicsQuality(graphicsQuality);
            SceneMap.MapManager.Instance.SetProjectorShadowDir();
            GameLogic.EntityManager.Instance.ResetShadow();
        }

        public static void SetAssetCacheParam(int index, float cullTime, float tickTime, int cacheMax)
        {
            var cache = PoolSystem.AssetCacheManager.Instance.m_CachedAssetGroupDynamic;
            cache.m_TickTime = tickTime;
        }

        public static void SetMapManagerOptions(float VisibleCheckEnterInterval, float VisibleCheckLeaveInterval)
        {
            SceneMap.SceneObjectLayerManager.sVisibleCheckLeaveInterval = VisibleCheckLeaveInterval;
        }

        [LuaInterface.NoToLuaAttribute]
        public static bool IsMonsterTypesAboutTried(int type)
        {
            // List.Contains searches the list item by item, so the cost grows with the number of
            // types set.
            if (Monster_Types_About_Tried.Contains(type))
                return true;
            return false;
        }

        #region 静态调用Api
        public static void Initialize()
        {
            // Adds one built-in type to the MP bar set; calling this again does nothing more,
            // because of the HashSet.
            mEntityTypeSupportMPBar.Add(20);
        }

        #region Application设置

        public static void SetShaderKeyword(string name, bool flag)
        {
            // Shader.EnableKeyword and DisableKeyword change a global keyword, which affects every
            // shader that declares it, not a single material.
            if (flag)
                Shader.EnableKeyword(name);
            else
                Shader.DisableKeyword(name);
        }
        #endregion

        #region 其他玩家的属性,外观,特效的
        public static void OtherCullRules_SetEnableEffectRuleEntityType(int[] input)
        {
            // Each OtherCullRules method below forwards its arguments unchanged to the shared
            // OtherCullRules singleton.
            UnityCommon.Singleton<GameLogic.OtherCullRules>.Instance().SetEnableEffectRuleEntityType(input);
        }

        public static void OtherCullRules_SetEnableEffectRuleMonsterType(int[] input)
        {
            UnityCommon.Singleton<GameLogic.OtherCullRules>.Instance().SetEnableEffectRuleMonsterType(input);
        }

        public static void OtherCullRules_SetDisableEffectRuleMonsterTypeID(int[] input)
        {
            UnityCommon.Singleton<GameLogic.OtherCullRules>.Instance().SetDisableEffectRuleMonsterTypeID(input);
        }

        public static void OtherCullRules_ApplyEffectRule(bool enable)
        {
            UnityCommon.Singleton<GameLogic.OtherCullRules>.Instance().ApplyEffectRule(enable);
        }

        public static void OtherCullRules_ApplyOutfitRule(int[] parts, bool refresh)
        {
            UnityCommon.Singleton<GameLogic.OtherCullRules>.Instance().ApplyOutfitRule(parts, refresh);
        }
        #endregion

        #region Debug选项
        public static void SetDebugOptions(bool RawFile_IsCheckKeyCRC)
        {
            // Sets a static switch on RawFile, so it applies to every RawFile read made after the
            // call.
            ConfigData.RawFile.s_IsCheckKeyCRC = RawFile_IsCheckKeyCRC;
        }
        #endregion

        public static void SetMonsterTypesAboutTried(int[] types)
        {
            // Copies the array into a new list that replaces any earlier one, so later changes to
            // the caller's array are not seen.
            Monster_Types_About_Tried = new List<int>(types);
        }

        #region LuaTrace LuaDump

        public static void Log_LuaDumpstack(bool flag)
        {
            // Sets the static dumpStack switch on LuaManager.
            Lua.LuaManager.dumpStack = flag;
        }
        #endregion

        [LuaInterface.NoToLuaAttribute]
        public static int GameLogic_ServerID_DisplayOffset = 0;
        public static float Skill_ShiftMoveHeight = 6.0f;
        public static float Physics_CastForwardRadiusOffset = 1f;
        public static float SkillEffects_CollideEffect_Interval = 0.1f;

        public static int Max_Tired_Value = 3;

        #endregion

    }
}
