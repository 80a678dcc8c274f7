/*
 * Debug panel that asks uiShieldManager to hide or show UI, through SetVisibleState for one pair
 * of buttons and SetAllVisibleState for the All pair. The label changes text and turns red when
 * hidden or white when shown, but only when the manager call returns true. A refused request
 * leaves the previous label in place.
 */
using UnityEngine;
using UnityEngine.UI;
using ConfigData;
using GameCore;
using GameLogic;
using VELNOZO;

public class UIShieldCanvas : AbstractActorCanvas
{
    public Text shieldText;

    public Button hideBtn;

    public Button showBtn;

    public Button hideAllBtn;

    public Button showAllBtn;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);
        showBtn.onClick.AddListener(OnShowBtnClick);

        hideBtn.onClick.AddListener(OnHideBtnClick);

        showAllBtn.onClick.AddListener(OnShowAllBtnClick);

        hideAllBtn.onClick.AddListener(OnHideAllBtnClick);
    }

    private void OnHideBtnClick()
    {
        if (this.uiManager.managerFace.uiShieldManager.SetVisibleState(false))
        {
            shieldText.text = "UI已被屏蔽";
            shieldText.color = Color.red;
        }
    }

    private void OnShowBtnClick()
    {
        if (this.uiManager.managerFace.uiShieldManager.SetVisibleState(true))
        {
            shieldText.text = "UI正常显示";
            shieldText.color = Color.white;
        }
    }

    private void OnHideAllBtnClick()
    {
        if (this.uiManager.managerFace.uiShieldManager.SetAllVisibleState(false))
        {
            shieldText.text = " 全部UI已被屏蔽";
            shieldText.color = Color.red;
        }
    }

    private void OnShowAllBtnClick()
    {
        if (this.uiManager.managerFace.uiShieldManager.SetAllVisibleState(true))
        {
            // Both show buttons set the same label text, so after a show the label does not tell
            // which kind of hide was undone.
            shieldText.text = "UI正常显示";
            shieldText.color = Color.white;
        }
    }
}
