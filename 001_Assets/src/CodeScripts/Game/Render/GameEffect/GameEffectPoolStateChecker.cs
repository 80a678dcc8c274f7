/*
 * Switches the cull delay of a named spawn pool between two configured times in response to main
 * player events. Awake publishes the component as the static instance. Start subscribes to the
 * state-change and player-destroyed events, and OnDestroy unsubscribes them. Every path ends in
 * ChangePoolState, which looks the pool up by name, applies nomalCullTime or oftenCullTime to its
 * prefab pools, and records the chosen mode in isInNomal.
 */
using UnityEngine;
using GameLogic;
using GameCore;
using PoolSystem;
using AdvancedInspector;

/// <summary>
/// 特效pool 根据主角战斗状态动态切换回收时间 非战斗下delay为180S
/// </summary>
public class GameEffectPoolStateChecker : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, so Instance returns null until a component has woken, and the last one to
    /// wake replaces any earlier one.
    /// </summary>
    private static GameEffectPoolStateChecker mInstance = null;
    public string poolName = "#GameEffect";
    /// <summary>
    /// 是否使用正常
    /// </summary>
    public bool isInNomal = true;
    /// <summary>
    /// 常用
    /// </summary>
    public int oftenCullTime = 180;
    /// <summary>
    /// 正常回收
    /// </summary>
    public int nomalCullTime = 0;

    public bool isReadNomal = false;

    public SpawnPool pool;

    [Inspect]
    public void TestOften()
    {
        this.ChangePoolState(false);
    }

    [Inspect]
    public void TestNomal()
    {
        this.ChangePoolState(true);
    }

    public static GameEffectPoolStateChecker Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this;
    }

    void Start()
    {
        MsgDispatcher.AddEventListener(GlobalEventType.MAINPLAYER_STATE_CHANGE, this.OnPlayerStateChange);

        MsgDispatcher.AddEventListener(GlobalEventType.MAINPLAYER_DESTORYED, this.OnPlayerDestoryedEvent);
    }

    void OnDestroy()
    {
        MsgDispatcher.RemoveEventListener(GlobalEventType.MAINPLAYER_STATE_CHANGE, this.OnPlayerStateChange);

        MsgDispatcher.RemoveEventListener(GlobalEventType.MAINPLAYER_DESTORYED, this.OnPlayerDestoryedEvent);
    }

    /// <summary>
    /// 改变pool状态
    /// </summary>
    /// <param name="inNomal"></param>
    public void ChangePoolState(bool inNomal)
    {
        // Looked up again on every call. If no pool with this name is registered yet, the call
        // returns and isInNomal keeps its old value.
        pool = PoolSystem.PoolManager.GetSpawnPool(this.poolName);
        if (pool == null)
            return;

        // With the defaults, inNomal true applies a delay of 0 and false applies 180.
        var time = nomalCullTime;
        if (inNomal == false)
            time = oftenCullTime;
        pool.SetCullDelayTimeForPrefabPool(time);
        this.isInNomal = inNomal;
    }

    void OnPlayerStateChange(params object[] parms)
    {
        if (parms != null)
        {
            // Only bit 32 of the old and new state values is compared, so changes in other bits
            // leave the pool alone. Both entries must be boxed uint values, or the cast throws.
            var oldState = ((uint)parms[0] & 32u) != 0;
            var newState = ((uint)parms[1] & 32u) != 0;
            if (oldState && !newState)//从战斗中退出
            {
                this.ChangePoolState(false);
            }
            else if (!oldState && newState)//进入战斗
            {
                this.ChangePoolState(true);
            }
        }
    }

    /// <summary>
    /// A destroyed player always puts the pool back on the normal time, whatever state it was last
    /// in.
    /// </summary>
    void OnPlayerDestoryedEvent(params object[] parms)
    {
        ChangePoolState(true);
    }

}
