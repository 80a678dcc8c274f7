/*
 * Defines inspector panels that turn button clicks into show or hide calls on the clone manager.
 * Each canvas gets the UI manager through Init and reaches ActorCloneManager through that
 * manager's managerFace. The shield canvas reads one dropdown to pick the category and another to
 * decide whether the player is affected along with the clones.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class for the panels that ActorCloneUIManager finds with GetComponent and initialises.
/// </summary>
public class AbstractActorCanvas : MonoBehaviour
{
    protected ActorCloneUIManager uiManager;

    /// <summary>
    /// uiManager stays null until this runs, so subclasses must call base.Init before their
    /// handlers use it.
    /// </summary>
    public virtual void Init(ActorCloneUIManager mgr)
    {
        uiManager = mgr;
    }
}

public class ActorShieldCanvas : AbstractActorCanvas
{
    public Dropdown modelDropdown;
    public Dropdown shieldDropdown;
    public Button hideBtn;
    public Button showBtn;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);
        // Listeners are added on each call, so calling Init twice would run every click handler
        // twice.
        showBtn.onClick.AddListener(OnShowBtnClick);
        hideBtn.onClick.AddListener(OnHideBtnClick);
    }

    /// <summary>
    /// modelDropdown picks the category: 0 is the model, 1 the mount, 2 the pet, 3 the treasure,
    /// and 4 does nothing. The first switch always acts on the clones.
    /// </summary>
    private void OnHideBtnClick()
    {
        switch (modelDropdown.value)
        {
            case 0:
                uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneModel(false);
                break;
            case 1:
                uiManager.managerFace.actorCloneManager.AllCloneActorUseMount(false);
                break;
            case 2:
                uiManager.managerFace.actorCloneManager.ShowOrHideClonePet(false);
                break;
            case 3:
                uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneTreasure(false);
                break;
            case 4:
                break;
        }

        // Only when shieldDropdown is at index 1 is the same category also applied to the player;
        // at any other index only clones change.
        if (shieldDropdown.value == 1)
        {
            switch (modelDropdown.value)
            {
                case 0:
                    uiManager.managerFace.actorCloneManager.ShowOrHidePlayerModel(false);
                    break;
                case 1:
                    uiManager.managerFace.actorCloneManager.PlayerUseMount(false);
                    break;
                case 2:
                    uiManager.managerFace.actorCloneManager.ShowOrHidePlayerPet(false);
                    break;
                case 3:
                    uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneTreasure(false);
                    break;
                case 4:
                    break;
            }
        }
    }

    /// <summary>
    /// Mirrors the hide handler with true, but index 1 has no action here in either switch.
    /// </summary>
    private void OnShowBtnClick()
    {
        switch (modelDropdown.value)
        {
            case 0:
                uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneModel(true);
                break;
            case 1:
                break;
            case 2:
                uiManager.managerFace.actorCloneManager.ShowOrHideClonePet(true);
                break;
            case 3:
                uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneTreasure(true);
                break;
            case 4:
                break;
        }

        if (shieldDropdown.value == 1)
        {
            switch (modelDropdown.value)
            {
                case 0:
                    uiManager.managerFace.actorCloneManager.ShowOrHidePlayerModel(true);
                    break;
                case 1:
                    break;
                case 2:
                    uiManager.managerFace.actorCloneManager.ShowOrHidePlayerPet(true);
                    break;
                case 3:
                    uiManager.managerFace.actorCloneManager.ShowOrHideAllCloneTreasure(true);
                    break;
                case 4:
                    break;
            }
        }
    }
}
