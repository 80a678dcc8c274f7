/*
 * Debug panel that hides particle effects through the effect manager and later restores them. It
 * hides all of them when the toggle is on, or only those whose ids are typed as a comma-separated
 * list. isDoAction and isHideAllEffect record the last hide so that show undoes the same kind of
 * hide, and the matching label is red while hidden and white once shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class EffectShieldCanvas : AbstractActorCanvas
{
    public Text shieldAllEffectText;
    public Toggle shieldAllEffectToggle;
    
    public Text shieldIdEffectText;
    public InputField idInputField;
    
    public Button hideBtn;

    public Button showBtn;

    //只能进行相反操作，已经操作次数
    public bool isDoAction = false;
    /// <summary>
    /// Selects the branch OnShowBtnClick takes: an all-effects hide sets it to true, and an id hide
    /// that produced an id array sets it to false.
    /// </summary>
    public bool isHideAllEffect = false;

    public override void Init(ActorCloneUIManager mgr)
    {
        base.Init(mgr);

        showBtn.onClick.AddListener(OnShowBtnClick);

        hideBtn.onClick.AddListener(OnHideBtnClick);
    }

    private void OnHideBtnClick()
    {
        if (shieldAllEffectToggle.isOn)
        {
            this.uiManager.managerFace.actorCloneEffectManager.ShowOrHideAllEffect(false);
            shieldAllEffectText.color = Color.red ;
            
            isHideAllEffect = true;
        }
        else
        {
            int[] ids = IdInputToIntArray();
            if (ids != null)
            {
                this.uiManager.managerFace.actorCloneEffectManager.ShowOrHideTargetEffect(false,ids);
                isHideAllEffect = false;

                shieldIdEffectText.color = Color.red;
            }
        }

        isDoAction = true;
    }
    
    private void OnShowBtnClick() 
    {
        // Show does nothing until a hide has run, and after a successful restore it stays inactive
        // until the next hide.
        if(!isDoAction)
            return;
        if (isHideAllEffect)
        {
            this.uiManager.managerFace.actorCloneEffectManager.ShowOrHideAllEffect(true);
            shieldAllEffectText.color = Color.white;

            isDoAction = false;
        }
        else
        {
            // The ids are read again from the field, so editing the text between hide and show
            // restores a different set.
            int[] ids = IdInputToIntArray();
            if (ids != null)
            {
                this.uiManager.managerFace.actorCloneEffectManager.ShowOrHideTargetEffect(true,ids);
                isDoAction = false;
                shieldIdEffectText.color = Color.white;
            }
        }
    }

    int[] IdInputToIntArray() 
    {
        var str = idInputField.text;
        if (!string.IsNullOrEmpty(str)) 
        {
            // Unparseable parts are skipped, so "3,x,7" yields [3, 7], and text with no numbers
            // yields an empty array rather than null; null comes only from empty text.
            string[] values = str.Split(',');
            if (values != null) 
            {
                List<int> tempList = new List<int>();
                for (int i = 0; i < values.Length; i++)
                {
                    int val = -1;
                    if (Int32.TryParse(values[i], out val)) 
                    {
                        tempList.Add(val);
                    }
                }

                return tempList.ToArray();
            }
        }

        return null;
    }
}
