/*
 * Debug panel with paired buttons that turn three parts of the running game off and on by
 * deactivating or activating GameObjects: the EntityManager instance's object, the VELNOZOManager
 * instance's object, and the scene root named ThisMapOnly. Hiding and showing the scene share
 * mScene, so the scene must be hidden by this panel before show can restore it.
 */
using UnityEngine;
using GameLogic;
using Utils;
using UnityEngine.UI;
using Util.Debugger;
using VELNOZO;
using Common;
using CoClass;
using ConfigData;

public class RenderCanvas : AbstractActorCanvas
{
    public Text shieldText;

    public Button hideSceneBtn;

    public Button showSceneBtn;

    public Button hideUIBtn;

    public Button showUIBtn;

    public Button hideRoleBtn;

    public Button showRoleBtn;

    public GameObject mScene;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);

        showSceneBtn.onClick.AddListener(OnShowSceneBtnClick);

        hideSceneBtn.onClick.AddListener(OnHideSceneBtnClick);

        hideUIBtn.onClick.AddListener(OnHideUIClick);

        showUIBtn.onClick.AddListener(OnShowUIClick);

        hideRoleBtn.onClick.AddListener(OnHideRoleClick);

        showRoleBtn.onClick.AddListener(OnShowRoleClick);
    }

    private void OnShowRoleClick()
    {
        // The button acts only when an instance exists; with none, the click does nothing.
        if (EntityManager.Instance != null)
        {
            EntityManager.Instance.gameObject.SetActive(true);
        }
    }

    private void OnHideRoleClick()
    {
        if (EntityManager.Instance != null)
        {
            EntityManager.Instance.gameObject.SetActive(false);
        }
    }

    private void OnShowSceneBtnClick() 
    {
        if (mScene != null) 
        {
            mScene.SetActive(true);
        }
    }

    private void OnHideSceneBtnClick() 
    {
        // GameObject.Find returns only active objects, so once the scene is hidden a repeat click
        // finds nothing and mScene keeps the earlier reference.
        var scene = GameObject.Find("ThisMapOnly");
        if (scene != null) 
        {
            mScene = scene ;
            scene.SetActive(false);
        }
    }

    private void OnShowUIClick() 
    {
        if (VELNOZOManager.Instance != null) 
        {
            VELNOZOManager.Instance.gameObject.SetActive(true);
        }
    }

    private void OnHideUIClick() 
    {
        if (VELNOZOManager.Instance != null) 
        {
            VELNOZOManager.Instance.gameObject.SetActive(false);
        }
    }
}
