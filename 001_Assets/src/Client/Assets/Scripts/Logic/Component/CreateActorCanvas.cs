/*
 * Debug panel that spawns a number of player clones of the type picked in the dropdown, reading
 * the count and a time value from two input fields that are prefilled with 4 and -1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CreateActorCanvas : AbstractActorCanvas
{
    public Dropdown typeDropdown;

    public InputField countInput;

    public InputField timeCount;

    public Button createBtn;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);

        createBtn.onClick.AddListener(OnCreateBtnClick);

        //setting default val ;
        countInput.text = 4 + string.Empty;
        timeCount.text = -1 + string.Empty;
    }

    private void OnCreateBtnClick() 
    {
        int num = -1;
        if(Int32.TryParse(countInput.text, out num))
        {
            float timeVal = -1;
            
            float.TryParse(timeCount.text, out timeVal);

            // A count of zero or less, or count text that fails to parse, creates no clones.
            for (int i = 0; i < num; i++)
            {
                this.uiManager.managerFace.actorCloneManager.ClonePlayer(typeDropdown.value, timeVal);
            }
        }
    }
}
