/*
 * Lets a creature loot nearby drops automatically each frame. Update calls LootDropObject and
 * publishes whether a pickup was requested to DropObjectInterface.HasDropObjectPickUp.
 * LootDropObject gives up when the owner is dead, no drops exist, or collection is on cooldown;
 * otherwise ClosestDropObject scans every entity for drops that match the item and money toggles
 * and are enabled in autoPickupSetting. If nothing lootable is in range but some drops were
 * blocked, a throttled notice tells the player the bag is full or how long until another player's
 * drop frees up.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

namespace GameLogic
{
    [AdvancedInspector.AdvancedInspector(false)]
    public class DropObjectCollector : MonoBehaviour
    {
        private enum eDropObjectType
        {
            UnbindingYuanbao = -3,
            BindingYuanbao = -2,
            UnbindingMoney = -1,
            BindingMoney = 0,
            Equipment = 1,
            Item = 2,
            WhiteEquipment = 3,
            GreenEquipment = 4,
            BlueEquipment = 5,
            PurpleEquipment = 6,
            OrangeEquipment = 7,
            RedEquipment = 8,
            Drug = 9,
            Consumables = 10,
            Other = 11,

            Max = 12
        }

        private Creature mOwner;

        /// <summary>
        /// The mask used when both items and money are picked up; the single-kind cases use the
        /// camp values directly.
        /// </summary>
        public int DropObjectFlag = 1 << 22;
        public float DropObject_AIHook_Radius = 10;
        public bool IsPickupItem = true;
        public bool IsPickupMoney = true;

        private Dictionary<int, bool> autoPickupSetting = new Dictionary<int, bool>();

        /// <summary>
        /// Time of the last blocked-pickup notice, used to rate-limit messages.
        /// </summary>
        float NotifyMsgTime = 0;

        void Awake()
        {
            mOwner = GetComponent<Creature>();

            // Seeds keys -3 through 11 as enabled; SetAutoPickupSetting can change only these
            // existing keys.
            for (int i = (int)eDropObjectType.UnbindingYuanbao; i < (int)eDropObjectType.Max; ++i)
            {
                autoPickupSetting[i] = true;
            }
        }

        private void Update()
        {
            if (LootDropObject())
            {
                DropObjectInterface.HasDropObjectPickUp = true;
            }
            else
            {
                DropObjectInterface.HasDropObjectPickUp = false;
            }
        }

        public bool LootDropObject()
        {
            if (mOwner.IsDead)
            {
                return false;
            }

            if (DropObject.sDropObjectCount <= 0)
            {
                return false;
            }

            if (DropObjectInterface.IsCollectCD())
            {
                return false;
            }

            Creature target;
            if (ClosestDropObject(out target, DropObjectInterface.CollectRange))
            {
                DropObject dropObject = target as DropObject;
                if (dropObject.IsCanLoot() > 0)
                {
                    DropObjectInterface.Request_PickupDropObject(target);
                    return true;
                }
            }

            return false;
        }

        public bool ClosestDropObject(out Creature target, float range)
        {
            target = null;

            int flag;
            if (IsPickupItem && IsPickupMoney)
            {
                flag = DropObjectFlag;
            }
            else if (IsPickupItem)
            {
                flag = ConfigData.EntityDefines.CampDropItemValue;
            }
            else if (IsPickupMoney)
            {
                flag = ConfigData.EntityDefines.CampDropMoneyValue;
            }
            else
            {
                return false;
            }

            // Squared range that shrinks to each accepted distance, so later drops must be closer:
            // a range of 5 gives 25, and a drop at distance 3 lowers it to 9.
            float rangeSqr = range * range;

            Dictionary<long, Creature> devotees = EntityManager.Instance.Entities;

            bool dropByAutoBag = false;
            bool dropByOwner = false;
            float dropByOwnerTime = float.MaxValue;
            foreach (var kvp in devotees)
            {
                Creature ent = kvp.Value;

                if (ent.EntityType != ConfigData.eEntityType.DropObject)
                {
                    continue;
                }

                DropObject dropObject = ent as DropObject;

                if ((dropObject.Collider2DFlag & flag) == 0)
                {
                    continue;
                }

                // A DropType missing from the settings counts as enabled.
                bool canLoot = !autoPickupSetting.ContainsKey(dropObject.DropType) || autoPickupSetting[dropObject.DropType];

                if (!canLoot)
                {
                    continue;
                }

                // Blocked drops are noted rather than chosen: 0 marks a full bag, and a negative
                // value is a wait whose smallest value is kept for the message.
                int retLoot = dropObject.IsCanLoot();
                if (retLoot <= 0)
                {
                    if (retLoot == 0)
                    {
                        dropByAutoBag = true;
                    }
                    else
                    {
                        int dropByPeerTime = -retLoot;

                        if (dropByPeerTime < dropByOwnerTime)
                        {
                            dropByOwnerTime = dropByPeerTime;
                            dropByOwner = true;
                        }
                    }

                    continue;
                }

                float distSqr = (mOwner.transform.position - ent.transform.position).sqrMagnitude;

                if (distSqr > rangeSqr)
                    continue;

                rangeSqr = distSqr;
                target = kvp.Value;
            }

            if (target == null)
            {
                // Shown at most once per NotifyMsgCoolDown; the bag-full message takes priority
                // over the ownership wait.
                if (dropByOwner || dropByAutoBag)
                {
                    if (Time.time - NotifyMsgTime > DropObjectInterface.NotifyMsgCoolDown)
                    {
                        NotifyMsgTime = Time.time;
                        if (dropByAutoBag)
                        {
                            GameInterface.SendPlayerNotify("背包已经满了无法拾取，请清理背包");
                        }
                        else if (dropByOwner)
                        {
                            GameInterface.SendPlayerNotify(
                                string.Format("该掉落包属于其他玩家，{0}秒后可拾取", dropByOwnerTime));
                        }
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unknown keys are ignored rather than added.
        /// </summary>
        public void SetAutoPickupSetting(int key, bool value)
        {
            if (autoPickupSetting.ContainsKey(key))
            {
                autoPickupSetting[key] = value;
            }
        }
    }
}
