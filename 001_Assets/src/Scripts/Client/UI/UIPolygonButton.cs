/*
 * A Button that fires onClick only when the pointer lies over one of its UIPolygon shapes,
 * replacing the base click handling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using VELNOZO;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 搬运至 VELNOZO 下 用于 UI 射线检测
/// </summary>
public class UIPolygonButton : Button
{
    public List<UIPolygon> polygon;

    public UIPolygonButton()
    {
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (polygon.Count <= 0)
        {
            Debug.LogWarning("polygon not have reference");
            return;
        }
        
        // onClick runs once for each overlapping polygon, so a point inside two polygons fires it
        // twice.
        for (int i = 0; i < polygon.Count; i++)
        {
            if(!polygon[i].IsOverlapPoint)
            {
                continue;
            }
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }
}
