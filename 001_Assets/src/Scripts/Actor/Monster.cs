/*
 * Turns a pooled NPCBase entity into a monster using two config records that InitProperty loads:
 * the monster config and its monster-type config. Together they set the collision radius, move and
 * turn speed, shadow, shader, selectability, foot effect, HUD flags, and born and death behaviour.
 * CommandBorn only runs after OnBodyPartChanged has marked the body as loaded, and at most once
 * per pooled life. OnRecycle clears both flags. On death, DoNormalCommandDead computes
 * mDespawnTime, which DespawnSelf then uses. It either queues a kick-out DeadCommand built from
 * the last skill that hit, which then blocks RunCommand, or it falls back to the base death
 * handling.
 */
using UnityEngine;
using UnityCommon;
using LuaInterface;
using Framework;

namespace GameLogic
{
    /// <summary>
    /// 怪物
    /// </summary>
    [AdvancedInspector.AdvancedInspector(false)]
    public class Monster : NPCBase
    {
        public Monster()
        {
        }

        /// <summary>
        /// Clears the per-life flags before the base recycle, so a reused instance must load its
        /// body again and can play its born behaviour again.
        /// </summary>
        public override void OnRecycle()
        {
            mHasBodyLoaded = false;
            mIsSpawnBehaviorCalled = false;
            base.OnRecycle();
        }

        [NoToLuaAttribute]
        public ConfigData.monsterconfig config { get { return mMonsterConfig; } }
        [NoToLuaAttribute]
        public ConfigData.monstertype typeconfig { get { return mMonsterTypeConfig; } }

        public override string EntityName { get { return mEntityName; } }

        public override void OnCommandDeadComplete()
        {
            
        }

        /// <summary>
        /// After a born animation finishes, the foot effect appears here; monsters with no born
        /// behaviour get it directly from CommandBorn instead.
        /// </summary>
        public override void OnCommanBornComplete()
        {
            ShowFootEffect();
        }

        /// <summary>
        /// Does nothing without a config or when footEffect is zero or negative. Any running effect
        /// is stopped first, so only one handle is ever tracked in mFootEffectHandle.
        /// </summary>
        protected void ShowFootEffect(bool ispooded = false)
        {
            if (mMonsterConfig == null)
                return;
            int footEffect = mMonsterConfig.footEffect;
            if (0 < footEffect)
            {
                StopFootEffect();
                mFootEffectHandle = Framework.EffectInterface.PlayEffect_Creature_Transform(this, footEffect, eEffectLODLevel.EffectLOD0, ispooded, null, false);
            }
        }

        /// <summary>
        /// A handle of 0 means no effect, and it is reset to 0 after stopping so repeated calls do
        /// nothing.
        /// </summary>
        protected void StopFootEffect()
        {
            if (0 < mFootEffectHandle)
            {
                Framework.EffectInterface.StopEffect(mFootEffectHandle);
                mFootEffectHandle = 0;
            }
        }

        protected override void DespawnSelf(float delay = 0)
        {
            // A dead monster despawned with no explicit delay lingers for mDespawnTime, which
            // DoNormalCommandDead set. A nonzero delay from the caller wins.
            if (IsDead && delay == 0)
            {
                delay = mDespawnTime;
            }
            // Buffer effects, network buffer info and the foot effect are cleared before the base
            // despawn schedules removal.
            StopAllBufferEffect();
            NetBufferInfo.Clear();
            StopFootEffect();
            base.DespawnSelf(delay);
        }

        /// <summary>
        /// 指令执行队列
        /// </summary>
        /// <param name="command"></param>
        public override void RunCommand(GameState.Command.Command command)
        {
            // Once a kick-out DeadCommand is queued, every later command is dropped so nothing
            // overrides the death presentation.
            if (mIsDeadCommandRunning)
                return;

            base.RunCommand(command);
        }

        public override Vector3 GetHitMassCenter()
        {
            // _mHitMass is only assigned after a skeleton change, and until then the base centre
            // is used; Unity's implicit bool on a Transform is false for null or destroyed
            // objects.
            if (_mHitMass)
            {
                return _mHitMass.position;
            }
            return base.GetHitMassCenter();
        }

        protected override void DoNormalCommandDead(int kick, bool dispear, bool isBaiShi, float delayRemove, long killer)
        {
            if (mMonsterConfig == null)
                return;

            // dispear picks disappear_time, otherwise delayRemove, scaled by Thousandths. A result
            // of zero or less returns without any death handling, not even the base call.
            mDespawnTime = (dispear ? mMonsterConfig.disappear_time : mMonsterConfig.delayRemove) * OptionInterface.Thousandths;
            if (mDespawnTime <= 0)
                return;

            // 击飞会产生额外的死亡表现
            if (!dispear && LastSkillUseOnMe != null && mMonsterTypeConfig.cankickout == 1)
            {
                // This kick-out branch needs all of: not disappearing, a last skill that hit this
                // monster, and cankickout == 1 on the type config. If the skill action has no
                // deadBehavior list, control falls through to the base path.
                GameState.Command.DeadCommand dc = GameState.Command.DeadCommand.Create();
                ConfigData.skillaction action = Singleton<GameState.SkillModel>.Instance().GetSkillAction(LastSkillUseOnMe.actionID, true);
                if (action.deadBehavior != null)
                {
                    // The list holds [behavior, kick, delay]. Entry 1 replaces kick only when the
                    // incoming kick is positive. For example, {5, 3} with kick 1 gives behavior 5,
                    // kick 3, delay 0, while the same list with kick 0 gives kick 0.
                    int deadbehavior = action.deadBehavior[0];
                    if (kick > 0 && action.deadBehavior.Count > 1)
                    {
                        kick = action.deadBehavior[1];
                    }
                    else
                    {
                        kick = 0;
                    }
                    int deaddelay = 0;
                    if (action.deadBehavior.Count > 2)
                    {
                        deaddelay = action.deadBehavior[2];
                    }
                    dc.Init(this, mMonsterConfig.deadBehavior, 8, action.id, deadbehavior, kick, deaddelay, mMonsterConfig.isBaiShi, mMonsterConfig.delayRemove, killer);
                    RunCommand(dc);
                    // Set after RunCommand, so this DeadCommand itself still passes the guard in
                    // RunCommand.
                    mIsDeadCommandRunning = true;
                    return;
                }
            }
            // The base receives the config's isBaiShi and the computed delay, not the incoming
            // isBaiShi and delayRemove, and 0 as killer; the shadow is turned off afterwards.
            base.DoNormalCommandDead(kick, dispear, mMonsterConfig.isBaiShi, mDespawnTime, 0);
            m_actor.EnableShadow(false, false);
        }

        public override bool CommandBorn()
        {
            // Returns true only when a BornCommand was queued. Without a loaded body or a config,
            // nothing changes, so a later OnBodyPartChanged can try again.
            if (!mHasBodyLoaded)
                return false;

            if (mMonsterConfig == null)
                return false;

            if (mIsSpawnBehaviorCalled)
                return false;
            
            // Marked before the behaviour check, so a monster with no born behaviour never retries
            // and just shows its foot effect at once.
            mIsSpawnBehaviorCalled = true;
            int spawnBehavior = mMonsterConfig.bornBehavior;
            if (0 >= spawnBehavior)
            {
                ShowFootEffect();
                return false;
            }

            GameState.Command.BornCommand bc = GameState.Command.BornCommand.Create();
            // playTime is scaled by Thousandths and passed as the command delay.
            float delay = mMonsterConfig.playTime * OptionInterface.Thousandths;
            bc.Init(this, spawnBehavior, 7, delay, 0);

            RunCommand(bc);

            return true;
        }

        public override void OnBodyPartChanged(ActorSystem.AttachmentSlot slot, bool changeSkeleton)
        {
            base.OnBodyPartChanged(slot, changeSkeleton);
            // Any part change marks the body loaded, but only a skeleton change can trigger the
            // born behaviour or refresh the hit-mass point.
            mHasBodyLoaded = true;
            if (!changeSkeleton)
                return;

            // Only monsters still in their spawning state play the born behaviour here;
            // InitProperty shows the foot effect for the others.
            if (ConfigData.EntityDefines.IsMonsterSpawning(this))
                CommandBorn();

            _mHitMass = m_actor.GetAttachmentPoint(ConfigData.EntityDefines.HP_HITMASS, false);
        }

        public override void OnStateChange(uint new_value, uint old_value)
        {
            base.OnStateChange(new_value, old_value);
            // Only the MONSTER_OFFLINE bit of the new state mask decides the offline text.
            bool isOffline = ((new_value & (uint)ProtoTable.UnitTable.eStateType.MONSTER_OFFLINE) != 0);
            SetOfflineText(isOffline);
        }

        public override void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
            base.InitComponents(behaviorCount, collider2D, collider3D);
        }

        protected override void SetupHUDFlags()
        {
            // Resolves flags in order: an overriding option applies its own flags, then a
            // per-EntityID entry, then the first monster_type_conf whose id matches this monster's
            // type, and finally the option's defaults. With no option for this EntityType, the
            // flags stay unchanged.
            var mapping = Framework.HUDInterface.GetOption();
            var option = mapping.Get((int)EntityType, false);
            if (option != null)
            {
                if (option.overriding)
                {
                    HUD_Name_DisplayFlag = (Framework.eHUD_DisplayFlag)option.name_flag;
                    HUD_HP_DisplayFlag = (Framework.eHUD_DisplayFlag)option.hp_flag;
                }
                else
                {
                    ConfigData.entity_hud_option_entity_conf entity_conf = null;
                    if (option.entity_dict != null && option.entity_dict.TryGetValue(EntityID, out entity_conf))
                    {
                        HUD_Name_DisplayFlag = (Framework.eHUD_DisplayFlag)entity_conf.name_flag;
                        HUD_HP_DisplayFlag = (Framework.eHUD_DisplayFlag)entity_conf.hp_flag;
                    }
                    else
                    {
                        var monster_type_confs = option.monster_type_conf;
                        if (monster_type_confs != null)
                        {
                            var monster_type = mMonsterTypeConfig.type;
                            for (int i = 0; i < monster_type_confs.Count; i++)
                            {
                                var conf = monster_type_confs[i];
                                if (conf.id == monster_type)
                                {
                                    HUD_Name_DisplayFlag = (Framework.eHUD_DisplayFlag)conf.name_flag;
                                    HUD_HP_DisplayFlag = (Framework.eHUD_DisplayFlag)conf.hp_flag;
                                    return;
                                }
                            }
                        }

                        HUD_Name_DisplayFlag = (Framework.eHUD_DisplayFlag)option.name_flag;
                        HUD_HP_DisplayFlag = (Framework.eHUD_DisplayFlag)option.hp_flag;
                    }
                }
            }
        }

        /// <summary>
        /// 初始化属性
        /// </summary>
        public override void InitProperty()
        {
            base.InitProperty();

            int defaultmonster = OptionInterface.Monster_Default_Config_ID;
            // The default id is passed as a fallback. If nothing is found, the method logs and
            // returns, leaving the type config and every derived value unset; members that read
            // mMonsterConfig check it for null.
            mMonsterConfig = Singleton<GameState.MonsterModel>.Instance().GetMonster(attribute.id, defaultmonster);
            if (mMonsterConfig == null)
            {
                Debug.LogErrorFormat("unable to find monster config id {0}", attribute.id);
                return;
            }

            mMonsterTypeConfig = Singleton<GameState.MonsterModel>.Instance().GetMonsterTypeConfig(mMonsterConfig.monsterType);
            // Writes the configured monster type back into the attribute set.
            attribute.SetInt((int)NetWorkUnit.monster_def.P_MONSTER_TYPE, mMonsterConfig.monsterType);

            if (mMonsterConfig.volume > 0)
            {
                // volume 3 gives (6 - 1) * 0.5 = 2.5; a volume of zero or less gives radius 0.
                mRadiusForSkillCollision = (mMonsterConfig.volume * 2 - 1) * 0.5f;
            }
            else
            {
                mRadiusForSkillCollision = 0;
            }
            BodySpeedWeight = mMonsterConfig.bodySpeedWeight;
            mDeadBehavior = mMonsterConfig.deadBehavior;
            mDisappearBehavior = mMonsterConfig.disappear;
            // Goes through the overridden setter, so a non-selectable type stays unselectable.
            IsSelectable = mMonsterTypeConfig.selectable;
            // moveSpeed is stored in hundredths: 350 becomes 3.5.
            _mDefaultMoveSpeed = mMonsterConfig.moveSpeed * 0.01f;

            if (mMonsterConfig.turnSpeed > 0)
            {
                // TurnSpeed is 360 divided by the scaled turnSpeed, so it is inversely
                // proportional to the configured value; non-positive values use the default.
                TurnSpeed = 360 / (mMonsterConfig.turnSpeed * OptionInterface.Thousandths);
            }
            else
            {
                TurnSpeed = ConfigData.EntityDefines.DEFAULT_TURNSPEED;
            }
            if (!ConfigData.EntityDefines.IsMonsterSpawning(this))
                ShowFootEffect();

            // The shader comes from the type config first, then from the monster config; with
            // neither, the runtime shader is initialised with null.
            if (!string.IsNullOrEmpty(mMonsterTypeConfig.shader))
            {
                var sCfg = Framework.CommonConfigModel.GetShader(mMonsterTypeConfig.shader, true);
                visiblityModule.InitRuntimeShader(sCfg);
            }
            else
            if (!string.IsNullOrEmpty(mMonsterConfig.shader))
            {
                var sCfg = Framework.CommonConfigModel.GetShader(mMonsterConfig.shader, true);
                visiblityModule.InitRuntimeShader(sCfg);
            }
            else
            {
                visiblityModule.InitRuntimeShader(null);
            }
        }

        public override void InitAIProperty()
        {
            // NPC and FunctionNPC are always neutral. Other monsters are neutral only if a player
            // exists and shares a nonzero standPoint; standPoint 0 is always hostile. Only this
            // branch sets team 2.
            if (mEntityType == ConfigData.eEntityType.NPC || mEntityType == ConfigData.eEntityType.FunctionNPC)
            {
                _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
            }
            else
            {
                if (GameState.PlayerAvatarControl.HasPlayer)
                {
                    int playerCamp = GameState.PlayerAvatarControl.PlayerAvatar.attribute.standPoint;
                    int campPoint = attribute.standPoint;
                    if (playerCamp == campPoint && playerCamp != 0)
                        _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
                    else
                        _mCampValue = ConfigData.EntityDefines.CampHostileValue;
                }
                else
                {
                    _mCampValue = ConfigData.EntityDefines.CampHostileValue;
                }
                _mTeamID = 2;
            }
        }

        public override void InitShadow(int shadowType)
        {
            // The passed shadowType only gates the assignment; a negative value leaves mShadowType
            // as it was.
            if (shadowType >= 0 && mMonsterConfig != null)
            {
                mShadowType = mMonsterConfig.shadowType;
            }
        }

        public override void InitVisible()
        {
            base.InitVisible();
            mSupportTweenPunch = true;
        }

        public override void OnRecvDamage(int damage)
        {
            // Marks the HP bar for display on every hit, whatever reaction follows.
            mMarkDisplayHP = true;

            if (IsRestats)
            {
                // A monster that is IsRestats reacts on every hit. Otherwise only a stationary
                // monster with a positive hitreact_delay reacts, and only once per delay window.
                CommandHitReact(false);
            }
            else
            if (!IsMoving && mMonsterTypeConfig.hitreact_delay > 0)
            {
                float delay = mMonsterTypeConfig.hitreact_delay * OptionInterface.Thousandths;
                if (Time.unscaledTime - mHitReactTimestamp > 0.0f)
                {
                    // The timestamp becomes the end of the window. With a 0.5 s delay, a hit at
                    // 10.0 plays and sets 10.5, a hit at 10.3 is skipped, and a hit at 10.6 plays.
                    mHitReactTimestamp = Time.unscaledTime + delay;
                    DOHitReactAnimation(false);
                }
            }
        }

        public bool GetIsFriendMonster()
        {
            // camp == 1 in the monster config is what counts as friendly; a null config is never
            // friendly.
            if (mMonsterConfig != null && mMonsterConfig.camp == 1)
                return true;

            return false;
        }

        public override void SetHUDName(string name, bool fadeout = false)
        {
            // 展示怪物等级
            var sname = name;
            // When showlevel is positive and the name is not empty, the level is appended using
            // NAME_FORMAT, so "Wolf" at level 12 becomes "Wolf[12级]".
            if (!string.IsNullOrEmpty(name) && config.showlevel > 0)
            {
                if (attribute.level < 1000)
                {
                    sname = string.Format(NAME_FORMAT, name, attribute.level);
                }
                else
                {
                    sname = string.Format(NAME_FORMAT, name, attribute.level);
                }
            }

            Color nameclr;
            // The name colour comes from the type config's HTML colour string; if parsing fails,
            // the previous colour is kept.
            if(ColorUtility.TryParseHtmlString(typeconfig.color, out nameclr))
            {
                mEntityNameColor = nameclr;
            }

            base.SetHUDName(sname, fadeout);
        }

        public override bool IntAttrChangeHandler(int key, int oldvalue)
        {
            bool bRet = base.IntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                var mkey = (NetWorkUnit.actor_def)key;
                switch (mkey)
                {
                    case NetWorkUnit.actor_def.P_STAND_POINT:
                        // 阵营变化
                        uint v = mEntityAttr.GetUInt(key);
                        // Compares the current unsigned value with the signed old value; on a
                        // change, the camp is recomputed by GetCampType and pushed through
                        // SetCampValue.
                        if (v != oldvalue)
                        {
                            _mCampValue = GetCampType(this);
                            SetCampValue(_mCampValue);
                        }
                        break;
                }
            }
            return bRet;
        }

        public static int GetCampType(Monster tar)
        {
            // Applies the same rule as InitAIProperty but does not touch the team id, so attribute
            // handlers can call it at any time.
            if (tar.EntityType == ConfigData.eEntityType.NPC || tar.EntityType == ConfigData.eEntityType.FunctionNPC)
            {
                return ConfigData.EntityDefines.CampNeutralValue;
            }
            if (GameState.PlayerAvatarControl.HasPlayer)
            {
                var playerplayer = GameState.PlayerAvatarControl.PlayerAvatar;
                int campPoint = playerplayer.attribute.standPoint;
                if (campPoint == tar.attribute.standPoint && campPoint != 0)
                    return ConfigData.EntityDefines.CampNeutralValue;
            }

            return ConfigData.EntityDefines.CampHostileValue;
        }

        public override bool IsSelectable
        {
            get
            {
                return base.IsSelectable;
            }
            set
            {
                // A type config marked not selectable forces false whatever is assigned; without a
                // type config, the value passes through to the base.
                if (mMonsterTypeConfig != null && !mMonsterTypeConfig.selectable)
                {
                    base.IsSelectable = false;
                }
                else
                {
                    base.IsSelectable = value;
                }
            }
        }

        #region 成员变量
        public static int Monster_PoolID = 1;
        /// <summary>
        /// {0} is the display name and {1} the level.
        /// </summary>
        static string NAME_FORMAT = "{0}[{1}级]";

        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("debug")]
        [AdvancedInspector.DescriptorAttribute(Name = "怪物配置")]
        [NoToLuaAttribute]
        protected ConfigData.monsterconfig mMonsterConfig;

        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("debug")]
        [AdvancedInspector.DescriptorAttribute(Name = "怪物类型配置")]
        [NoToLuaAttribute]
        protected ConfigData.monstertype mMonsterTypeConfig;

        /// <summary>
        /// Gates CommandBorn until a body part has loaded; cleared on recycle.
        /// </summary>
        private bool mHasBodyLoaded = false;

        /// <summary>
        /// Keeps the born behaviour to one run per pooled life.
        /// </summary>
        private bool mIsSpawnBehaviorCalled = false;

        /// <summary>
        /// Effect handle of the foot effect; 0 means none is playing.
        /// </summary>
        private int mFootEffectHandle = 0;

        /// <summary>
        /// The hit-mass attachment point, fetched after each skeleton change; while it is null,
        /// GetHitMassCenter falls back to the base.
        /// </summary>
        [NoToLuaAttribute]
        public Transform _mHitMass;
        #endregion
    }
}
