/*
 * Sets up a collectable NPC from monster config data and uses that data for its name label and its
 * removal delay after death. InitProperty must run before the other methods, since they all read
 * the configs it loads. Death turns the configured millisecond delays into seconds and stores the
 * result in mDespawnTime, which DespawnSelf later uses when no delay is given.
 */
using AdvancedInspector;
using ConfigData;
using LuaInterface;
using NetWorkUnit;
using UnityCommon;
using UnityEngine;

namespace GameLogic
{
    [AdvancedInspector(false)]
    public class CollectableCreature : NPCBase
    {
        [Inspect]
        [NoToLua]
        [Descriptor(Name = "怪物类型配置")]
        protected monstertype mMonsterTypeConfig;
        
        [Inspect]
        [NoToLua]
        [Descriptor(Name = "怪物配置")]
        protected monsterconfig mMonsterConfig;

        public CollectableCreature():base()
        {
        }

        public override void InitProperty()
        {
            base.InitProperty();
            // The type config is found through the monster config, so a monster config that fails
            // to load also breaks the type lookup.
            mMonsterConfig = Singleton<GameState.MonsterModel>.Instance().GetMonster(attribute.id, -1);
            mMonsterTypeConfig = Singleton<GameState.MonsterModel>.Instance().GetMonsterTypeConfig(mMonsterConfig.monsterType);
            mDeadBehavior = mMonsterConfig.deadBehavior;
            mDisappearBehavior = mMonsterConfig.disappear;
        }

        public override CapsuleCollider InitCharacterController()
        {
            // The capsule center is raised 1 unit so that it sits above the creature's pivot.
            _mCharacterController = gameObject.AddComponent<CapsuleCollider>();
            _mCharacterController.center = new Vector3(0, 1, 0);
            return _mCharacterController;
        }


        //当NPC加载完成的时候调用，创建npc的头部tips,以及hp条
        public override void SetHUDName(string name, bool fadeout = false)
        {
            // The name is wrapped in a rich-text color tag that uses the monster type's color
            // value.
            string NPCName = string.Format("<color=#{0}>{1}</color>", mMonsterTypeConfig.color, name);
            CreateHUD();
            _mHudHP.SetName(NPCName, fadeout);
        }

        protected override void DespawnSelf(float delay = 0)
        {
            // A delay of 0 means "use the config value" that DoNormalCommandDead set.
            if (delay == 0)
            {
                delay = mDespawnTime;
            }
            base.DespawnSelf(delay);
        }

        /// <summary>
        /// The incoming delayRemove and isBaiShi are ignored in favor of config values, and the
        /// killer is passed on as 0.
        /// </summary>
        protected override void DoNormalCommandDead(int kick, bool dispear, bool isBaiShi, float delayRemove, long killer)
        {
            if (mMonsterConfig == null){
                return;
            }
            // Config times are in milliseconds. For example, a disappear_time of 1500 gives a 1.5
            // second delay.
            mDespawnTime = (dispear ? mMonsterConfig.disappear_time : mMonsterConfig.delayRemove) * 0.001f;
            if (mDespawnTime <= 0) /* not removed */
                return;

            base.DoNormalCommandDead(kick, dispear, mMonsterConfig.isBaiShi, mDespawnTime, 0);
        }
    }
}
