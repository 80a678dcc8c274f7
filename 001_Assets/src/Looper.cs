/*
 * Forwards Unity's Start, Update, LateUpdate, FixedUpdate and OnDestroy callbacks to a list of
 * ILoopAble objects, calling them in the order they were added. Create attaches a Looper to the
 * manager root GameObject. CreateForTest also registers the message dispatcher and a network
 * service for the test server.
 */
using GameState;
using UnityCommon;
using System.Collections.Generic;
using UnityEngine;

public class Looper : MonoBehaviour
{
    List<ILoopAble> m_LoopAbles = new List<ILoopAble>();
    /// <summary>
    /// Only objects added before Unity calls Start receive OnStart; objects added later still get
    /// the per-frame callbacks.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < m_LoopAbles.Count; i++)
        {
            m_LoopAbles[i].OnStart();
        }
    }
	
	public void Update ()
    {
        for (int i = 0; i < m_LoopAbles.Count; i++)
        {
            m_LoopAbles[i].OnUpdate();
        }
    }

    public void LateUpdate()
    {
        for (int i = 0; i < m_LoopAbles.Count; i++)
        {
            m_LoopAbles[i].OnLateUpdate();
        }
    }

    public void FixedUpdate()
    {
        for (int i = 0; i < m_LoopAbles.Count; i++)
        {
            m_LoopAbles[i].OnFixedUpdate();
        }
    }

    public void OnDestroy()
    {
        for (int i = 0; i < m_LoopAbles.Count; i++)
        {
            m_LoopAbles[i].OnDestroy();
        }
    }

    public void AddLoopAble(ILoopAble loopAble)
    {
        m_LoopAbles.Add(loopAble);
    }

    public static Looper Create()
    {
        GameObject rootGameObject = ManagerRoot.GetRoot().gameObject;
        return rootGameObject.AddComponent<Looper>();
    }

    public static void CreateForTest()
    {
        Looper looper = Create();

        looper.AddLoopAble(GameCore.MsgDispatcher.Instance);
        looper.AddLoopAble(new NetWorkUnit.NetWorkService(LOGIN_SERVER_TYPE.TEST_SERVER));
    }
}
