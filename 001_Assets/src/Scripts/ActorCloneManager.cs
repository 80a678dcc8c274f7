/*
 * Spawns and tracks client-side copies of the local player avatar, each optionally with a copied
 * pet. ClonePlayer copies the player's attributes, gives them a handle made on the client, spawns
 * and registers an OtherPlayer with EntityManager, places it on a ring around the player, and
 * records its handle and vocation. The other public methods walk the recorded handles, look each
 * entity up through EntityManager, and hide, show or destroy it, or toggle its model, pet,
 * follower or mount attribute. Instance is only assigned in Awake, so callers need Awake to have
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
using System;
using GameResources;
using ActorSystem;

public class ActorCloneManager : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance; each clone and each clone pet takes one increment
    /// through GenerateClientHandle.
    /// </summary>
    public static long mHandleCount = 0;

    /// <summary>
    /// Holds clone handles only, not pet handles; every batch show, hide and toggle method iterates
    /// this list.
    /// </summary>
    protected List<long> handleList = new List<long>();
    public List<long> HandleList { get { return handleList; } }

    /// <summary>
    /// Counts clones ever created and is never lowered on destroy, so ring placement keeps
    /// advancing.
    /// </summary>
    protected float allCloneCount;
    protected float raduisOrg = 2f;
    protected float raduisOffset = 2f;
    protected float oneRoundCount = 15f;
    /// <summary>
    /// Set in Awake to 360 / 15 = 24 degrees per slot on the ring.
    /// </summary>
    private float unitOffsetAngle;

    /// <summary>
    /// Indexed directly by the vocation argument, so only 0, 1 and 2 are valid; any other index
    /// throws in CloneAttr.
    /// </summary>
    public List<int> vocationToBody = new List<int>();
    public List<int> vocationToWeapon = new List<int>();

    private static ActorCloneManager mInstance;
    public static ActorCloneManager Instance { get { return mInstance; } }

    void Awake()
    {
        // A later Awake on another instance replaces this reference.
        mInstance = this;
        allCloneCount = 0;
        unitOffsetAngle = 360 / oneRoundCount;

        vocationToBody.Add(11000);
        vocationToBody.Add(12000);
        vocationToBody.Add(13000);

        vocationToWeapon.Add(11000);
        vocationToWeapon.Add(12000);
        vocationToWeapon.Add(13000);
    }

    //克隆角色
    public long ClonePlayer(int vocation = 1, float life = -1)
    {
        // Incremented before placement, so the first clone lands in slot 1 of the ring.
        allCloneCount++;

        PlayerAvatar playerAvatar = GameState.PlayerAvatarControl.PlayerAvatar;

        NetWorkUnit.actor_attr attr = CloneAttr(playerAvatar.attribute, vocation);
        // Replaces the handle copied from the player so EntityManager sees a distinct entity.
        attr.handle = GenerateClientHandle();
        // GenerateClientHandle has just incremented the counter, so the first clone's name ends in
        // 1 when no pet was cloned before it.
        attr.name = "克隆_" + mHandleCount;

        OtherPlayer op = EntityManager.CreateOtherPlayer(attr);
        op.InitWithAttr(attr);
        op.mEntityAttr = attr;

        EntityManager.SpawnCreature(op, (int)GlobalEnunDefine.CreatureType.Other_Player);
        // Registration is what lets FindEntity in the other methods locate this clone by handle.
        EntityManager.Instance.AddEntity(op.Handle, op);

        handleList.Add(attr.handle);

        Vector3 targetPos = CaculateClonePlayerPosition(playerAvatar.transform.position);
        op.transform.position = targetPos;

        // The pet is parented under the clone, so deactivating or destroying the clone also
        // affects the pet.
        ClonePet(op.transform, attr);
        // The default life of -1, or any value not above 0, adds no lifetime component.
        SetCloneAvatorLife(op.gameObject, attr.handle, life);

        // Dictionary.Add throws on a repeated key; handles stay unique because the counter only
        // grows.
        handleToVocation.Add(attr.handle, vocation);

        return op.Handle;
    }

    //销毁角色
    public void DestoryCloneActor(long handle)
    {
        // Unknown handles are ignored; the clone is hidden first so its name and HUD are cleared
        // before the object goes away.
        if (handleList.Contains(handle))
        {
            HideCloneActor(handle);
            Creature entity;
            if (EntityManager.Instance.FindEntity(handle, out entity))
            {
                GameObject.Destroy(entity.gameObject);
            }
            handleList.Remove(handle);
        }
    }

    //隐藏角色
    public void HideCloneActor(long handle)
    {
        Creature entity;
        if (handleList.Contains(handle) && EntityManager.Instance.FindEntity(handle, out entity))
        {
            // Deactivating first means later GetComponentInChildren calls without includeInactive
            // will skip this clone's children.
            entity.gameObject.SetActive(false);
            entity.mEntityName = null;
            entity.HideHUDDisplay(false);
            entity.HideHPBar(false);

            PlayerPet pet = entity.gameObject.GetComponentInChildren<PlayerPet>();
            if (pet != null)
            {
                pet.mEntityName = null;
                pet.HideHUDDisplay(false);
                pet.HideHPBar(false);
            }
        }
    }

    //显示角色
    public void ShowCloneActor(long handle)
    {
        Creature entity;
        if (handleList.Contains(handle) && EntityManager.Instance.FindEntity(handle, out entity))
        {
            entity.gameObject.SetActive(true);
            // The name is restored from the entity's attributes, undoing the null set by
            // HideCloneActor.
            entity.mEntityName = entity.EntityAttr.name;
            entity.HideHUDDisplay(false);

            PlayerPet pet = entity.gameObject.GetComponentInChildren<PlayerPet>();
            if (pet != null)
            {
                pet.mEntityName = pet.EntityAttr.name;
                pet.HideHUDDisplay(false);
            }
        }
    }

    //隐藏所有角色
    public void HideAllCloneActor()
    {
        for(int i = 0; i < handleList.Count; i++)
        {
            HideCloneActor(handleList[i]);
        }
    }

    //单独隐藏/显示主角模型
    public void ShowOrHidePlayerModel(bool isShow)
    {
        PlayerAvatar playerAvatar = GameState.PlayerAvatarControl.PlayerAvatar;
        ShowOrHideActorModel(playerAvatar, isShow);
    }

    //单独隐藏/显示所有克隆体模型
    public void ShowOrHideAllCloneModel(bool isShow)
    {
        Creature entity;
        for (int i = 0; i < handleList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(handleList[i], out entity))
            {
                ShowOrHideActorModel(entity, isShow);
            }
        }
    }

    //单独隐藏/显示主角坐骑
    public void ShowOrHidePlayerPet(bool isShow)
    {
        Creature entity;
        // No player pet attributes means there is nothing to toggle.
        if (PlayerAvatar.petAttr == null)
        {
            return;
        }
        long handle = PlayerAvatar.petAttr.handle;
        if (EntityManager.Instance.FindEntity(handle, out entity))
        {
            // Hiding leaves the displayed name empty; showing restores it from the pet's
            // attributes.
            string name = string.Empty;
            if (isShow)
            {
                name = entity.EntityAttr.name;
            }

            entity.mEntityName = name;
            entity.HideHUDDisplay(false);

            entity.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Filled by ShowOrHideClonePet(false) and emptied when showing, so only pets hidden through
    /// that call are re-enabled.
    /// </summary>
    List<Creature> hidePetList = new List<Creature>();

    //单独隐藏/显示所有克隆体的坐骑
    public void ShowOrHideClonePet(bool isShow)
    {
        if (isShow)
        {
            for (int i = 0; i < hidePetList.Count; i++)
            {
                Creature pet = hidePetList[i];
                // Unity's overloaded null check also skips pets destroyed since they were hidden,
                // for example by DestoryCloneActor.
                if (pet != null)
                {
                    pet.mEntityName = pet.EntityAttr.name;
                    pet.HideHUDDisplay(false);

                    pet.gameObject.SetActive(true);
                }
            }
            hidePetList.Clear();
        }
        else
        {
            Creature entity;
            for (int i = 0; i < handleList.Count; i++)
            {
                if (EntityManager.Instance.FindEntity(handleList[i], out entity))
                {
                    // A pet already deactivated is not found here, so hiding twice does not add it
                    // to the list again.
                    PlayerPet pet = entity.gameObject.GetComponentInChildren<PlayerPet>();

                    if (pet != null)
                    {
                        pet.mEntityName = string.Empty;
                        pet.HideHUDDisplay(false);

                        pet.gameObject.SetActive(false);
                        hidePetList.Add(pet);

                    }
                }
            }
        }
    }

    //让自己使用坐骑
    public void PlayerUseMount(bool isUse = true)
    {
        int key = 52;

        // This is the same attribute object as entity.mEntityAttr below, so with isUse true the
        // stored value is written back unchanged and the handler still runs with the old value.
        NetWorkUnit.entity_attr playerAttr = GameState.PlayerAvatarControl.PlayerAvatar.mEntityAttr;
        // Stays 0 when isUse is false, which is what gets written.
        uint value = 0;

        if (isUse)
        {
            value = playerAttr.GetUInt(key);
        }

        Creature entity = GameState.PlayerAvatarControl.PlayerAvatar;
        uint preValue = entity.mEntityAttr.GetUInt(key);

        entity.mEntityAttr.SetUInt(key, value);
        (entity as GameLogic.Avatar).UIntAttrChangeHandler(key, preValue);
    }

    //让所有机器人使用坐骑
    public void AllCloneActorUseMount(bool isUse = true)
    {
        int key = 52;

        // Clones receive the player's current value for the key when isUse is true, or 0
        // otherwise.
        NetWorkUnit.entity_attr playerAttr = GameState.PlayerAvatarControl.PlayerAvatar.mEntityAttr;
        uint value = 0;

        if (isUse)
        {
            value = playerAttr.GetUInt(key);
        }

        Creature entity;
        for (int i = 0; i < handleList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(handleList[i], out entity))
            {
                uint preValue = entity.mEntityAttr.GetUInt(key);

                entity.mEntityAttr.SetUInt(key, value);
                (entity as GameLogic.Avatar).UIntAttrChangeHandler(key, preValue);
            }
        }
    }

    //显示所有克隆体
    public void ShowAllCloneActor()
    {
        for (int i = 0; i < handleList.Count; i++)
        {
            ShowCloneActor(handleList[i]);
        }
    }

    public void ShowOrHideAllCloneTreasure(bool isShow)
    {
        Creature entity;
        for (int i = 0; i < handleList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(handleList[i], out entity))
            {
                GameLogic.Avatar avatar = (entity as GameLogic.Avatar);
                // Entities that are not Avatar, or have no follow object, are skipped.
                if (avatar != null && avatar.follow != null)
                {
                    avatar.follow.gameObject.SetActive(isShow);
                }
            }
        }
    }

    #region 实体创建

    /// <summary>
    /// Filled in ClonePlayer; DestoryCloneActor does not touch it.
    /// </summary>
    private Dictionary<long, int> handleToVocation = new Dictionary<long, int>();

    public Dictionary<long, int> HandleToVocation { get { return handleToVocation; } }

    private NetWorkUnit.actor_attr CloneAttr(NetWorkUnit.actor_attr playerAttr, int vocation)
    {
        NetWorkUnit.actor_attr attr = new NetWorkUnit.actor_attr();

        // A new dictionary so entries later set on the clone's data do not change the player's;
        // the stored values themselves are shared.
        Dictionary<int, object> dic = new Dictionary<int, object>();
        foreach (int key in playerAttr._data.Keys)
        {
            dic[key] = playerAttr._data[key];
        }
        attr._data = dic;
        attr._typelookup = playerAttr._typelookup;
        attr.actorState = playerAttr.actorState;
        attr.anger = playerAttr.anger;
        attr.attack = playerAttr.attack;
        attr.attackSpeed = playerAttr.attackSpeed;
        attr.bagVolumn = playerAttr.bagVolumn;
        attr.showInfo = playerAttr.showInfo;
        attr.holyDefRate = playerAttr.holyDefRate;
        attr.bind_coin = playerAttr.bind_coin;
        attr.bind_yb = playerAttr.bind_yb;
        attr.buffs = playerAttr.buffs;
        attr.effs = playerAttr.effs;
        attr.effs = playerAttr.effs;
        attr.type = 23;
        // For example vocation 1 picks body 12000, weapon 12000 and job 2.
        attr.body = vocationToBody[vocation];
        attr.weapon = (uint)vocationToWeapon[vocation];
        attr.job = vocation + 1;

        return attr;
    }

    void SetCloneAvatorLife(GameObject go, long handle, float life)
    {
        if (go != null && life > 0)
        {
            // The component receives both the lifetime and the clone's handle.
            UpdateCheckCloneAvatarLife checkLife = go.AddComponent<UpdateCheckCloneAvatarLife>();
            checkLife.Init(life, handle);
        }
    }

    private void ShowOrHideActorModel(Creature entity, bool isShow)
    {
        if (entity != null)
        {
            // Passing true finds the skin object even after it was deactivated, so a later show
            // can turn it back on.
            AttachmentSkinBehavior skinInfo = entity.gameObject.GetComponentInChildren<AttachmentSkinBehavior>(true);
            if (skinInfo != null)
            {
                skinInfo.gameObject.SetActive(isShow);
            }
            // Weapon and wing visibility take the inverse flag because those calls hide when given
            // true.
            entity.HideWeapon(!isShow);
            entity.HideBodyPart(!isShow, GlobalConst.BodyPart.HP_WING);
        }
    }

    private void ClonePet(Transform actor, NetWorkUnit.actor_attr cloneAttr)
    {
        NetWorkUnit.monster_attr petAttr = PlayerAvatar.petAttr;
        if (petAttr == null)
        {
            return;
        }
        NetWorkUnit.monster_attr attr = new NetWorkUnit.monster_attr();
        // The Dictionary copy constructor copies the player's pet entries into a separate
        // dictionary.
        attr._data = new Dictionary<int, object>(petAttr._data);
        attr._typelookup = petAttr._typelookup;
        attr.name = cloneAttr.name + "_灵宠";
        attr.handle = GenerateClientHandle();

        PlayerPet pet = CreateClonePlayerPet(attr);
        pet.InitWithAttr(attr);

        EntityManager.SpawnCreature(pet, (int)GlobalEnunDefine.CreatureType.Player_Pet);
        EntityManager.Instance.AddEntity(pet.Handle, pet);

        // After parenting, the world position is set 1 to 2 units behind the clone along its
        // forward direction.
        pet.transform.SetParent(actor, false);
        pet.transform.position = actor.position - actor.forward * UnityEngine.Random.Range(1f, 2f);
    }

    private PlayerPet CreateClonePlayerPet(NetWorkUnit.monster_attr attr)
    {
        // A bare GameObject named after the pet receives the PlayerPet component before OnCreate.
        var go = new GameObject();
        go.name = attr.name;
        var pet = go.AddComponent<PlayerPet>();
        long handle = attr.handle;
        pet.OnCreate(attr.handle, attr.type);
        return pet;
    }

    /// <summary>
    /// Builds fresh attack and skill modules for the target, copying the attack ID list and the
    /// skill usage entries into new containers before each Initialize.
    /// </summary>
    private void CloneSkillInfo(PlayerAvatar playerAvatar, PlayerAvatar op)
    {
        op.mAttackModule = new EntityModule.AttackModule();
        List<int> myList = new List<int>();
        myList.AddRange(playerAvatar.mAttackModule.mNormalAttackIDList);
        op.mAttackModule.mNormalAttackIDList = myList;

        op.mAttackModule.Initialize();
        op.mSkillModule = new EntityModule.SkillModule();

        Dictionary<int, GameState.SkillControl.SkillUsage> dic = new Dictionary<int, GameState.SkillControl.SkillUsage>();
        foreach (int key in playerAvatar.mSkillModule.SkillUseInfo.Keys)
        {
            dic[key] = playerAvatar.mSkillModule.SkillUseInfo[key];
        }
        op.mSkillModule.SkillUseInfo = dic;

        op.mSkillModule.Initialize();
    }

    private Vector3 CaculateClonePlayerPosition(Vector3 pos)
    {
        // With 15 slots, clone 1 gives level 1 and an angle in [4.8, 19.2] degrees at radius 2 to
        // 4; clone 15 gives level 0, widening the radius base to 4 and giving an angle in [-19.2,
        // -4.8].
        float level = allCloneCount % oneRoundCount;
        if (level == 0)
        {
            raduisOrg += raduisOffset;
        }
        // Trimming 20 percent of a slot from each side leaves a gap between neighbouring clones.
        float randAngle = UnityEngine.Random.Range((level - 1) * unitOffsetAngle + unitOffsetAngle * 0.2f, level * unitOffsetAngle - unitOffsetAngle * 0.2f);
        float randRaduis = UnityEngine.Random.Range(raduisOrg, raduisOrg + raduisOffset);
        // Degrees are turned into radians with 3.14 as pi, and the offset is applied on the ground
        // plane x and z only.
        pos.x = pos.x + randRaduis * Mathf.Cos(randAngle * 3.14f / 180);
        pos.z = pos.z + randRaduis * Mathf.Sin(randAngle * 3.14f / 180);
        return pos;
    }

    protected long GenerateClientHandle()
    {
        // Incremented before use, so the first handle is built from 1.
        mHandleCount++;
        if (BitConverter.IsLittleEndian)
        {
            return mHandleCount + 1970324836974592;
        }
        // For example a count of 1 becomes 65536 plus the client location value.
        return (mHandleCount << 16) + (long)(GlobalEnunDefine.ActorLocation.ACTOR_LOCATION_CLIENT);
    }
    #endregion
}
