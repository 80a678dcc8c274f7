/*
 * When the component starts, it loads a scene from an asset bundle additively using the serialised
 * fields, and it unloads that scene by name when the component is destroyed.
 */
using UnityEngine;
using UnityCommon;
using SceneMap;
using AssetBundleBuilder;
using GameCore;

public class LoginAddLoadScene : MonoBehaviour {
	public string sceneABName = "scenemap/132/132.ab" ;
	public string sceneName = "132";
	public bool isActive = true ;
	// Use this for initialization
	void Start () {
		SceneMap.SceneLoader.Instance.LoadScene( sceneABName, sceneName, isActive, UnityEngine.SceneManagement.LoadSceneMode.Additive, "e" ) ;
	}

    void OnDestroy()
    {
        SceneMap.SceneLoader.Instance.UnLoadScene(sceneName);
    }
}
