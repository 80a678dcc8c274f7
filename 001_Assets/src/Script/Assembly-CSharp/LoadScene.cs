/*
 * Loads the scene named by the static nextSceneName through MapManager and reports back through
 * messages. UpdateLoadInfo turns a step count into a LOADING_PROGRESS fraction. LoadFinish enters
 * the scene map on success, marks the scene ready and sends SCENE_LOAD_END. A static instance slot
 * allows one active loader at a time.
 */
using UnityCommon;
using SceneMap;
using GameState;
using GameCore;
using Debugger;
using UnityEngine;
using GameLogic;
using ConfigData;
using PoolSystem;

public class LoadScene : MonoBehaviour
{
	static LoadScene mSingleton;
    public static int sceneID;
	public static string nextSceneName;
    public static string nextSceneDataName;

	static bool mIsSceneReady = false;
	public static bool IsSceneReady
	{
		get
		{
			return mIsSceneReady;
		}
	}
    float timeCounter=0;
    private float deltaTime=0.1f;
    private int CurDestValue = 0;
    private int resultCode = 1;
    // Use this for initialization
    void Start ()
    {
		// A second instance logs an error and loads nothing; OnDestroy frees the slot only for the
		// instance that holds it.
		if (mSingleton != null)
		{
			Debug.LogError("duplicated LoadScene");
			return;
		}
		mSingleton = this;
		mIsSceneReady = false;
		PoolManager.ClearDespawned(-1);
		LoadNextScene();
    }

    void OnDestroy()
    {
		if (mSingleton == this)
		{
			mSingleton = null;
		}
    }

    protected void LoadNextScene()
    {
        CurDestValue = 0;
        timeCounter = 0;
        deltaTime =0.1f;
        resultCode = 1;
        MapManager.Instance.RealLoadLevel(nextSceneName, this);

    }

    public void UpdateLoadInfo(int iState, int iMax, string info)
    {
        // For example, step 3 of 4 sends 0.75.
        float currentProgress = (float)iState / (float)iMax;
        MsgDispatcher.SendMessage(GameCore.GlobalEventType.LOADING_PROGRESS, currentProgress, info);
    }

	public void LoadFinish(bool ret, string info)
	{
		if (ret)
		{
			GameModeManager.Instance.EnterSceneMap(true);
		}
		// IsSceneReady becomes true even when ret is false; the -1f progress value makes listeners
		// update only the message text.
		mIsSceneReady = true;
        MsgDispatcher.SendMessage(GameCore.GlobalEventType.LOADING_PROGRESS, -1f, info);
        MsgDispatcher.SendMessage(GameCore.GlobalEventType.SCENE_LOAD_END, sceneID, ret, info);
    }

}
