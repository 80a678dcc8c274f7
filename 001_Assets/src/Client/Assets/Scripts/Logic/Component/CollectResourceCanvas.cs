/*
 * Debug panel whose buttons trigger memory cleanup: one unloads assets that nothing references and
 * one forces a .NET garbage collection, and each then reports completion in the tip label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectResourceCanvas : AbstractActorCanvas
{
    public Text tipText;

    public Button unusedAssetsButton;

    public Button gcButton;

    public Button unloadAssetButton;

    public override void Init(ActorCloneUIManager mgr) 
    {
        base.Init(mgr);

        unusedAssetsButton.onClick.AddListener(OnUnusedAssetsButtonClick);

        gcButton.onClick.AddListener(OnGCButtonClick);

        unloadAssetButton.onClick.AddListener(OnUnloadAssetButtonClick);
    }
    
    void OnUnusedAssetsButtonClick() 
    {
        // UnloadUnusedAssets runs asynchronously, so the label is set when the unload starts
        // rather than when it finishes.
        Resources.UnloadUnusedAssets();
        tipText.text = "回收不用资源完成.";
    }

    void OnGCButtonClick() 
    {
        System.GC.Collect();
        tipText.text = "GC完成.";
    }

    void OnUnloadAssetButtonClick() 
    {
        
    }
}
