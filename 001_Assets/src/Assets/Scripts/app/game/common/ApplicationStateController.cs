/*
 * Keeps the application state in a static field and tells registered listeners about every real
 * change. Both ChangeState overloads end in the enum version. It ignores a repeat of the current
 * state and stores the new state before it does anything else. It then loads a scene for install
 * and loading, shows a toast for install, update and loading, and finally calls each listener in
 * m_Events in list order. On quit, the destroy message goes out first, then the move to the
 * quitting state, then the quit flag on GameFrame. The int overloads are the members not marked
 * NoToLua, and they carry the state as the enum's integer value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;
using System.Collections.Generic;
using GameCore;
using LuaInterface;

public class ApplicationStateController : MonoBehaviour
{
    public enum eApplicationState
    {
        eNone = 0,
        eInstall,
        eUpdate,
        eLoading,
        eLogin,                      
        eGame,
        eQuiting,
    }
    [HideInInspector, NoToLua]
    public static eApplicationState CurrentState= eApplicationState.eNone;
    [HideInInspector, NoToLua]
    public static List<IAppliactionStateEvent> m_Events = new List<IAppliactionStateEvent>();

    public interface IAppliactionStateEvent
    {
        void OnApplicationStateChange(eApplicationState oldState, eApplicationState newState);
    }

    void OnApplicationQuit()
    {
        UnityEngine.Debug.Log("OnApplicationQuit");
        // Sent before the state change, so message handlers still see the state from before the
        // quit.
        MsgDispatcher.SendMessage(GlobalEventType.Game_APP_Destroy);
        ChangeState(eApplicationState.eQuiting);
        GameFrame.IsAppQuitted = true;

    }
    /// <summary>
    /// 切换应用状态
    /// </summary>
    static public void ChangeState(int state)
    {
        // The cast is not range-checked: 7 becomes (eApplicationState)7, which matches no case
        // below but still reaches the listeners.
        ChangeState((eApplicationState)state);
    }

    static public int GetCurrentState()
    {
        return (int)CurrentState;
    }

    [NoToLua]
    static public void ChangeState(eApplicationState state)
    {
        // A repeated state returns here, so listeners never get a call where the old and new
        // states are equal.
        if (CurrentState == state)
        {
            return;
        }
        eApplicationState oldState = CurrentState;
        // Set before the scene load and the notifications, so any code reading CurrentState from
        // here on sees the new state.
        CurrentState = state;
        switch (state)
        {
            case ApplicationStateController.eApplicationState.eInstall:
                {
                    SceneManager.LoadScene("FirstInstall");
                    Lua.UIManager.ToastLog(string.Format("切换场景:{0}", "FirstInstall"), 10);
                    break;
                }
            case ApplicationStateController.eApplicationState.eUpdate:
                {
                    Lua.UIManager.ToastLog(string.Format("切换场景:{0}", "eUpdate"), 10);
                    break;
                }
            case ApplicationStateController.eApplicationState.eLoading:
                {
                    SceneManager.LoadScene("Loading");
                    Lua.UIManager.ToastLog(string.Format("切换场景:{0}", "Loading"), 10);
                    break;
                }
        }

        // States with no case above (none, login, game, quitting) go straight to this loop.
        for (int i = 0; i < m_Events.Count; i++)
        {
            m_Events[i].OnApplicationStateChange(oldState, state);
        }
    }

    [AdvancedInspector.Inspect]
    void Cleanup()
    {
        ReleaseAssetController.Instance.FroceReleaseAsset();
    }
}
