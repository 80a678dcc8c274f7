/*
 * Helper that closes the startup UI and wires the loading window's text, slider and progress text
 * into the LoadingScript on the UpdateScript object.
 */
using ConfigData;
using Framework;
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public class UpdateScriptUtils : MonoBehaviour
{
    public static UpdateScriptUtils Instance;

	public void Awake()
	{
        Instance = this;
	}

    protected void OnDestroy()
    {
        Instance = null;
    }

    public void CloseUILoading()
    {
        UIApplicationStartup.Instance.CloseUI();
    }

    /// <summary>
    /// Needs UpdateScript.Instance to be set and the window's child array to hold at least six
    /// entries, because indexes 0, 1 and 5 are read.
    /// </summary>
    public void BindUILoading(Lua.VELNOZOWindowLua window)
    {
        GameDLL.LoadingScript script = GameDLL.UpdateScript.Instance.GetComponent<GameDLL.LoadingScript>();
        script.m_LoadingText = window.ChildTransformArray[0].GetComponent<Text>();
        script.m_LoadingProgress = window.ChildTransformArray[1].GetComponent<Slider>();
        script.m_ProgressValueText = window.ChildTransformArray[5].GetComponent<Text>();
    }
}
