/*
 * On Start, shows or hides every Transform in UIList. Debug builds set them active to
 * isReleaseHide and release builds to its opposite, so the default true shows them only in debug
 * builds.
 */
using System.Collections.Generic;
using WeldaNix;
using Helpers;
using Network;
using UnityEngine;
using UnityEngine.Events;
using Lua;
using VELNOZO;
using Framework;
using CSG;
using ConfigData;

public class ReleaseDebugUICtrl : MonoBehaviour {

    public bool isReleaseHide = true;
    public List<Transform> UIList = new List<Transform>(); 
    void Start()
    {
        bool bActive = Debug.isDebugBuild ? isReleaseHide : !isReleaseHide;
        for (int i = 0; i < UIList.Count; i++)
        {
            UIList[i].gameObject.SetActive(bActive);
        }
    }
}
