/*
 * Debug panel whose two buttons send message 71 through MsgDispatcher and recolour the label to
 * match. Hide carries eEntityState.Die and turns the label red; show carries the plain int 0 and
 * turns it white.
 */
using UnityEngine;
using UnityEngine.UI;
using ConfigData;
using GameCore;

public class SpawnPoolCanvas : AbstractActorCanvas
{
    public Text shieldText;

    public Button hideBtn;

    public Button showBtn;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);
        showBtn.onClick.AddListener(OnShowBtnClick);

        hideBtn.onClick.AddListener(OnHideBtnClick);
    }

    private void OnHideBtnClick()
    {
        shieldText.text = "当前池是长时间回收";
        shieldText.color = Color.red;
        MsgDispatcher.SendMessage(71, new object[1]
        {
            ConfigData.eEntityState.Die
        });
    }

    private void OnShowBtnClick()
    {
        shieldText.text = "当前池是正常时间回收";
        shieldText.color = Color.white;
        // Show passes the int 0 in place of an eEntityState value.
        MsgDispatcher.SendMessage(71, new object[1]
        {
            0
        });
    }
}
