/*
 * Represents a dropped pile of money or an item lying in the world. InitVisible picks an outfit
 * config: money (entity id 0) is looked up by the negated drop_money_id, and items by their id. A
 * delayed monster drop is then queued in a DropObjectInterface group and later placed by
 * DOMonsterDrop; any other drop runs DOInitVisible at once, which plays the effects, sizes the
 * controller and relocates. The two effect references are owned here and released on despawn,
 * recycle or CommandDead. sDropObjectCount goes up in Awake and OnRespawn and down in
 * OnRemoveEvent, so collectors can skip scanning when no drops exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Helpers;
using Framework;
using GameEffects;
using LuaInterface;

namespace GameLogic
{
    public class DropObject : Creature
    {
        public enum eReasonUnableLoot
        {
            RightBelonging = 0,
            BagMax = 1,
        }

        /// <summary>
        /// Main body effect, parented under this transform; each despawn path and CommandDead
        /// clears it.
        /// </summary>
        [HideInInspector]
        [NoToLua]
		public EffectObjectBase mSOBody;

		/// <summary>
		/// Colour-quality effect, created later by DelayQuality and released the same way as
		/// mSOBody.
		/// </summary>
		[HideInInspector]
		[NoToLua]
		public EffectObjectBase mQualityBody;

        public static int sDropObjectCount = 0;

        protected ConfigData.dropobject_outfit_config mConfig;
        /// <summary>
        /// Collider flag saved when a delayed monster drop is queued; DOMonsterDrop restores it.
        /// </summary>
        protected int _mInteractableDelayFlag;
        /// <summary>
        /// InitVisible overwrites this from config displayTime in milliseconds, e.g. 2000 becomes
        /// 2.0 seconds.
        /// </summary>
        [NoToLua]
        public float InteractableDelay = 2.0f;
        [NoToLua]
        public float ShowEffectdelay = 1.5f;

        /// <summary>
        /// These coroutines run on EntityManager rather than this object, so OnRecycle must stop
        /// them; each one clears its own handle when it finishes.
        /// </summary>
        protected Coroutine _DelayQualityCoroutine;
        protected Coroutine _DelayShowNameCoroutine;

        /// <summary>
        /// Time.time at which the drop became visible or was queued; the drop_timeout countdown in
        /// IsCanLoot and GetRemainingTime starts from here.
        /// </summary>
        protected float _mDropTime;

        protected override void Awake()
        {
            base.Awake();
            sDropObjectCount++;
        }

		public override void Relocate()
		{
			// map server
			const float s_scale = 0.01f;

		    // Server coordinates are in hundredths of a unit, so x = 1250 maps to 12.5.
		    float x = mEntityAttr.x * s_scale; // to unity coords
			float y = mEntityAttr.y * s_scale; // to unity coords

            float drop_range = OptionInterface.DropObject_random_range;

            // Each axis gets an offset in [-range, range]; it is kept only if MapHelper.CanMove
            // accepts the new point with a 0.25 radius, otherwise the exact server position is
            // used.
            if (drop_range > 0)
            {
                float ox = Random.Range(-drop_range, drop_range);
                float oy = Random.Range(-drop_range, drop_range);

                float new_x = x + ox;
                float new_y = y + oy;

                if (MapHelper.CanMove(new_x, new_y, 0.25f))
                {
                    x = new_x;
                    y = new_y;
                }
            }
            
			_SetLocationXZ(x, y);
		}

        /// <summary>
        /// The despawn paths destroy both effects outright, whereas CommandDead re-parents them and
        /// puts them to sleep.
        /// </summary>
        protected override void DespawnSelf(float delay = 0f)
        {
            if (mSOBody != null)
            {
                mSOBody.DestroyEffect();
                mSOBody = null;
            }

            if (mQualityBody != null)
            {
                mQualityBody.DestroyEffect();
                mQualityBody = null;
            }

            DeleteSelf(delay);
        }

        protected override void DespawnSelfImmediate()
        {
            if (mSOBody != null)
            {
                mSOBody.DestroyEffect();
                mSOBody = null;
            }

            if (mQualityBody != null)
            {
                mQualityBody.DestroyEffect();
                mQualityBody = null;
            }

            DeleteSelf();
        }

		[NoToLua]
        public override void InitProperty()
        {
            base.InitProperty();

            // A random yaw makes drops vary in facing.
            int rand_angle = Random.Range(0, 360);
            ThisTransform.localRotation = Quaternion.Euler(new Vector3(0, rand_angle, 0));
        }

		[NoToLua]
        public override void InitAIProperty()
        {
            base.InitAIProperty();
            // Id 0 means money; the camp bit set here is what DropObjectCollector masks against to
            // choose items, money or both.
            if (mEntityAttr.id == 0)
            {
                _mCampValue |= ConfigData.EntityDefines.CampDropMoneyValue;
            }
            else
            {
                _mCampValue |= ConfigData.EntityDefines.CampDropItemValue;
            }
        }

		/// <summary>
		/// Waits sec, then plays the quality effect and parents it with worldPositionStays false,
		/// so it sits at this drop's local origin.
		/// </summary>
		private IEnumerator DelayQuality(int quality_effect_id, ConfigData.itemlookup item, float sec)
        {
            yield return Yielders.GetWaitForSeconds(sec);
            
            if (quality_effect_id > 0) 
            {
				// effect
				mQualityBody = GameEffectMgr.Instance.PlayEffect(quality_effect_id, EffectLODLevel, this.gameObject.layer, eParticleLifeEndEvent.eNone, null, true, AssetBundleBuilder.eABLoadPriority.eMid);
                if (mQualityBody != null)
                {
                    mQualityBody.transform.SetParent(ThisTransform, false);
                }
            }

            _DelayQualityCoroutine = null;
        }

        private IEnumerator DelayShowName(ConfigData.itemlookup item, float sec)
        {
            yield return Yielders.GetWaitForSeconds(sec);
            // The item colour enum name is mapped to a colour code and wrapped in rich-text tags;
            // for money, SetHUDName also appends the count.
            string code = ColorSettings.Instance().GetColorCode(item.color.ToString());
            SetHUDName(string.Format("<color={0}>{1}</color>", code, item.name));

            _DelayShowNameCoroutine = null;
        }

		[NoToLua]
		public void DOInitVisible(bool IsDelayed)
		{
			int item_id = mEntityAttr.id;
			int quality_effect_id = 0;
			int effect_id = 0;
			ConfigData.itemlookup itemlookup = null;

			// A negative config id marks money: effect index 0 is used while drop_count is below
			// mConfig.count, and index 1 for larger piles.
			if (mConfig.id < 0)
			{
				if (mEntityAttr.drop_count < mConfig.count)
				{
					effect_id = mConfig.effectID[0];
				}
				else
				{
					effect_id = mConfig.effectID[1];
				}
			}
			else if (mConfig != null)
			{
				itemlookup = CommonConfigModel.GetItemLookup(item_id);
				// The quality effect is indexed by the item colour and is used only when that
				// colour falls inside the configured list.
				if (itemlookup != null && mConfig.quality_effect != null && itemlookup.color < mConfig.quality_effect.Count)
				{
					quality_effect_id = mConfig.quality_effect[(int)itemlookup.color];
				}
				effect_id = mConfig.effectID[0];
			}

			// effect
			mSOBody = GameEffectMgr.Instance.PlayEffect(effect_id, EffectLODLevel, this.gameObject.layer, eParticleLifeEndEvent.eNone, null, true, AssetBundleBuilder.eABLoadPriority.eMid);
			if (mSOBody != null)
			{
				mSOBody.transform.SetParent(ThisTransform, false);
			}
			if (quality_effect_id > 0 && itemlookup != null)
			{
				_DelayQualityCoroutine = EntityManager.Instance.StartCoroutine(DelayQuality(quality_effect_id, itemlookup, 0.1f));
			}
			// The name appears only for colours at or above the option threshold; like the quality
			// effect, it starts after 0.1 seconds.
			if (itemlookup != null && itemlookup.color >= OptionInterface.DropObject_ShowNameAboveQuality)
			{
				_DelayShowNameCoroutine = EntityManager.Instance.StartCoroutine(DelayShowName(itemlookup, 0.1f));
			}

			if (_mCharacterController != null)
			{
				// Bounds holds center x, y, z, then radius, then height. When it is missing, the
				// method logs and returns early, which also skips Relocate.
				if (mConfig.Bounds == null)
				{
					Debug.LogErrorFormat("unable to find dropobject Bounds config {0}", mConfig.id);
					return;
				}

				_mCharacterController.center = new Vector3(mConfig.Bounds[0], mConfig.Bounds[1], mConfig.Bounds[2]);
				_mCharacterController.radius = mConfig.Bounds[3];
				_mCharacterController.height = mConfig.Bounds[4];
			}

            // With IsDelayed true the random relocation is skipped and the position is left as it
            // is.
            if (!IsDelayed)
            {
                Relocate();
            }
			
		}

		[NoToLua]
        public override void InitVisible()
        {
			ConfigData.dropobject_outfit_config config = null;
            int item_id = mEntityAttr.id;
            // 掉钱包
            if (item_id == 0)
            {
                // The money id is stored negated on the entity, so it is flipped back before the
                // config lookup.
                int drop_money_id = -mEntityAttr.drop_money_id;
                config = CommonConfigModel.GetDropMoneyOutfitConfig(drop_money_id);
            }
            // 掉装备
            else
            {
                config = CommonConfigModel.GetDropOutfitConfig(item_id, true);
            }
            
            // With no config, mConfig keeps its previous value and no visuals or delays are set
            // up.
            if (config == null)
            {
                return;
            }

            mConfig = config;

            // 有些怪物掉落是延迟的
		    int drop_monster_id = mEntityAttr.drop_monster_id;
		    // Only drops tied to a monster with dropDelay > 0 whose entity is still found take the
		    // deferred path; the rest fall through to the immediate setup below.
		    if (drop_monster_id > 0)
		    {
		        ConfigData.monsterconfig mc = UnityCommon.Singleton<GameState.MonsterModel>.Instance().GetMonster(drop_monster_id, -1);
                ConfigData.monstertype mt = UnityCommon.Singleton<GameState.MonsterModel>.Instance().GetMonsterTypeConfig(mc.monsterType);

                InteractableDelay = mConfig.displayTime * 0.001f;

                if (mc.dropDelay > 0)
                {
                    Creature dc = null;
                    if (EntityManager.Instance.FindEntityTypeID((uint)drop_monster_id, DropObjectInterface.MonsterEntityTypes, out dc))
                    {
                        // map server
                        const float s_scale = 0.01f;

                        float x = mEntityAttr.x * s_scale; // to unity coords
                        float y = mEntityAttr.y * s_scale; // to unity coords

                        float dropDelay = mc.dropDelay * 0.001f;
                        // For example, volume 3 gives (6 - 1) * 0.5 = 2.5, the spread radius
                        // passed to the drop group.
                        float halfVolume = (mc.volume * 2 - 1) * 0.5f;
                
                        // 延长拾取时间
                        _mInteractableDelayFlag = _mCollider2DFlag;
			            IsSelectable = false;

                        DropObjectInterface.AddDropObjectGroup(dc.Handle, dc.ThisTransform.position, halfVolume, dropDelay, this.Handle);
                        _mDropTime = Time.time;

                        return;
                    }
                }
		    }
		    else
		    {
                InteractableDelay = mConfig.displayTime * 0.001f;
            }

            TemporaryDisableSelection(InteractableDelay);
			DOInitVisible(false);
			_mDropTime = Time.time;
        }

        public override void InitFinish()
        {
            base.InitFinish();
            // Turns off this component's per-frame updates once initialisation is done.
            this.enabled = false;
        }

        public override void OnRemoveEvent()
		{
			sDropObjectCount--;
			base.OnRemoveEvent();
		}

        /// <summary>
        /// Both effects are moved to entityRoot and asked to sleep instead of being destroyed; the
        /// method always reports true.
        /// </summary>
        public override bool CommandDead(int kick, bool dispear, long killer)
        {
            if (mSOBody != null)
            {
				mSOBody.transform.SetParent(EntityManager.Instance.entityRoot);
                mSOBody.RequestSleep(true);
                mSOBody = null;
            }
			if (mQualityBody != null)
			{
				mQualityBody.transform.SetParent(EntityManager.Instance.entityRoot);
				mQualityBody.RequestSleep(true);
				mQualityBody = null;
			}
            return true;
        }

        public override bool DetectGround()
        {
            // Only grounded drops are snapped: the raycast sets y and tilts the drop so its up
            // vector matches the hit normal.
            if (!mIsOnGround)
            {
                return false;
            }
            
            Vector3 pos = transform.position;
            RaycastHit hit;
            if (AStarPathFinder.GridMap.Instance.DetectGroundRaycastHit(pos.x, pos.z, out hit))
            {
                pos.y = hit.point.y;
                transform.position = pos;
                transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                return true;
            }
            return false;
        }

		/// <summary>
		/// Sends a tracer from this drop toward the player using trace_effect[0], with
		/// hit_effect[0] or 0, then releases the effects through CommandDead.
		/// </summary>
		public void Project(Creature player, List<int> EffectMovement)
		{
            if (mConfig == null)
            {
                return;
            }

			if( mConfig.trace_effect != null)
			{
				int travelEffect = 0;
				if (mConfig.hit_effect != null)
				{
					travelEffect = mConfig.hit_effect[0];
				}
				ClientDropObject.ProjectTracer(player.ThisWeakPtr, transform, EffectMovement, mConfig.trace_effect[0], travelEffect);
			}
			CommandDead(0, false, 0);
		}

        /// <summary>
        /// Called for delayed monster drops. It restores selectability and starts the pick-up
        /// delay. The drop begins at position and tweens toward position + offset; if that target
        /// is not walkable, it falls back to within 0.45 of position.
        /// </summary>
        public void DOMonsterDrop(Vector3 position, Vector3 offset)
        {
            SetCollider2DFlag(_mInteractableDelayFlag);
            IsSelectable = true;
    		TemporaryDisableSelection(InteractableDelay);

            DropObjectInterface dropObjectInterface = DropObjectInterface.Instance;
    
            // shadow 受力位置修正
            Vector3 selfPos = position + offset;
            if (!MapHelper.CanMoveByGridMap(selfPos.x, selfPos.z))
            {
                selfPos.x = position.x;
                selfPos.z = position.z;

                // 玩家和怪物死亡后不可以显示掉落归属，容易产生挤版面的掉落包
                float drop_range = 0.45f;
                selfPos.x += Random.Range(-drop_range, drop_range);
                selfPos.z += Random.Range(-drop_range, drop_range);
            }

            // 设置初始位置
            _SetLocationXZ(position.x, position.z);
            // 移动效果
            StartMoveTween(selfPos, (DG.Tweening.Ease)dropObjectInterface.MonsterDropGroupEase, dropObjectInterface.MonsterDropGroupMoveSpeed, true);
        }

        /// <summary>
        /// For money named "Gold" with drop_count 25, the label becomes "Goldx25".
        /// </summary>
        public override void SetHUDName(string name, bool fadeout = false) {
            if(mEntityAttr.id == 0) {
                name = string.Format("{0}x{1}", name, mEntityAttr.drop_count);
            }
            base.SetHUDName(name, fadeout);
        }

        /// <summary>
        /// The config id, which is negative for money; DropObjectCollector uses it as the key into
        /// its auto-pickup settings.
        /// </summary>
        public int DropType
        {
			get {
                return mConfig.id;
            }
        }

		[NoToLua]
        public int IsCanLoot()
        {
            // Negative results are seconds left before looting: with drop_timeout 30 and 12.4 s
            // elapsed, ceil(17.6) = 18, so the result is -18.
            if (mEntityAttr.drop_timeout > 0)
            {
                int timeout = Mathf.CeilToInt((float)mEntityAttr.drop_timeout - (Time.time - _mDropTime));
                if (timeout > 0)
                {
                    return -1 * timeout;
                }
            }

            // 非物品无条件拾取
            if (mEntityAttr.id > 0 && DropObjectInterface.BagIsMax && DropObjectInterface.IsOutSideLoot)
            {
                return 0;
            }

            return 1;
        }

		[NoToLua]
        public int GetRemainingTime()
        {
            // The same countdown as IsCanLoot, clamped so it never goes below 0.
            return Mathf.Max(0, Mathf.CeilToInt((float)mEntityAttr.drop_timeout - (Time.time - _mDropTime)));
        }

        public override void OnRespawn()
        {
            base.OnRespawn();
            sDropObjectCount++;
        }

        /// <summary>
        /// The coroutines live on EntityManager, so they would otherwise keep running and later set
        /// effects or a name on the recycled object.
        /// </summary>
        public override void OnRecycle()
        {
            if (_DelayShowNameCoroutine != null)
            {
                EntityManager.Instance.StopCoroutine(_DelayShowNameCoroutine);
                _DelayShowNameCoroutine = null;
            }

            if (_DelayQualityCoroutine != null)
            {
                EntityManager.Instance.StopCoroutine(_DelayQualityCoroutine);
                _DelayQualityCoroutine = null;
            }
            
            base.OnRecycle();
        }
	}
}
