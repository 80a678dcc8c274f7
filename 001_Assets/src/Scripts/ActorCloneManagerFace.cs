/*
 * Builds and holds a set of actor-clone managers on one GameObject that persists across scene
 * loads. Start adds the clone, effect, AI-state, move-state and UI-shield components to this
 * object, then finds a child ActorCloneUIManager and passes itself in, so the UI canvases can
 * reach the managers through this face. The inspector test methods do not use these fields; they
 * call the static Instance properties of ActorCloneManager and ActorCloneEffectManager directly.
 */
using Framework.Data;
using GameResources;
using UnityEngine;
using GameLogic;
using AdvancedInspector;

public class ActorCloneManagerFace : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this field and the four below it with components it adds itself, so any
    /// references assigned in the inspector are replaced at runtime.
    /// </summary>
    public ActorCloneManager actorCloneManager;
    public ActorCloneEffectManager actorCloneEffectManager;
    public CheckPlayerAIStateManager checkPlayerAIStateManager;
    public CheckPlayerMoveStateManager checkPlayerMoveStateManager;
    public ActorCloneUIManager actorCloneUIManager;
    public UIShieldManager  uiShieldManager;

    #region 对外棒棒

    #region Test

    /// <summary>
    /// These attributes show this private method as a button in the inspector, grouped under the
    /// test label; each test method below follows the same pattern.
    /// </summary>
    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "克隆玩家")]
    private void TestCreateMonster()
    {
        ActorCloneManager.Instance.ClonePlayer();
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "克隆玩家释放技能")]
    private void TestAllClonePlayerUseSkill()
    {
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "克隆玩家上坐骑")]
    private void TestAllClonePlayerUseMount()
    {
        ActorCloneManager.Instance.AllCloneActorUseMount();
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "屏蔽机器人")]
    private void TestShieldClonePlayer()
    {
        ActorCloneManager.Instance.HideAllCloneActor();
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "显示机器人机器人")]
    private void TestShowAllClonePlayer()
    {
        ActorCloneManager.Instance.ShowAllCloneActor();
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "屏蔽玩家模型")]
    private void TestHidePlayerModel()
    {
        ActorCloneManager.Instance.ShowOrHidePlayerModel(false);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "显示玩家模型")]
    private void TestShowPlayerModel()
    {
        ActorCloneManager.Instance.ShowOrHidePlayerModel(true);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "屏蔽克隆模型")]
    private void TestHideAllCloneModel()
    {
        ActorCloneManager.Instance.ShowOrHideAllCloneModel(false);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "显示克隆模型")]
    private void TestShowAllCloneModel()
    {
        ActorCloneManager.Instance.ShowOrHideAllCloneModel(true);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "屏蔽特效")]
    private void TestHideAllEffect()
    {
        ActorCloneEffectManager.Instance.ShowOrHideAllEffect(false);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "开启特效")]
    private void TestShowAllEffect()
    {
        ActorCloneEffectManager.Instance.ShowOrHideAllEffect(true);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "屏蔽特定特效")]
    private void TestHideTargetEffect()
    {
        // The show variant below passes the same three effect ids, so the pair hides and restores
        // one fixed set.
        ActorCloneEffectManager.Instance.ShowOrHideTargetEffect(false, 10101, 10201, 10301);
    }

    [Inspect]
    [Group("测试")]
    [Descriptor(Name = "开启特定特效")]
    private void TestShowTargetEffect()
    {
        ActorCloneEffectManager.Instance.ShowOrHideTargetEffect(true, 10101, 10201, 10301);
    }

    #endregion

    #endregion

    void Start()
    {
        // Every component added below lives on this same GameObject, so they all survive scene
        // changes along with it.
        DontDestroyOnLoad(gameObject);
        actorCloneManager = gameObject.AddComponent<ActorCloneManager>();
        actorCloneEffectManager = gameObject.AddComponent<ActorCloneEffectManager>();
        checkPlayerAIStateManager = gameObject.AddComponent<CheckPlayerAIStateManager>();
        checkPlayerMoveStateManager = gameObject.AddComponent<CheckPlayerMoveStateManager>();
        uiShieldManager = gameObject.AddComponent<UIShieldManager>();

        // The UI manager is looked up on this object and its children and is not null-checked, so
        // Start throws if none exists; it is set up last so the manager fields that canvases read
        // through managerFace are already filled.
        actorCloneUIManager = gameObject.GetComponentInChildren<ActorCloneUIManager>();
        actorCloneUIManager.Init(this);
    }

}
