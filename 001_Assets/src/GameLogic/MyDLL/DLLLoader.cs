/*
 * Connects the EasyCollider2D library to this game by storing grid ground detection and debug
 * drawing methods in its static delegate hooks, then signalling that initialization is done.
 */
using UnityEngine;
using EasyCollider2D;
using AssetBundles;
using EasyCollider2D.Test;
using GameLogic;

public static class DLLLoader
{
    public static void EasyCollider2D_Initialize()
    {
        // Ground height queries from the collider code are routed to the GridMap singleton's
        // DetectGround.
        EasyCollider2DUtils.s_GetHeight = (EasyCollider2DUtils.GetHeightDelegate)AStarPathFinder.GridMap.Instance.DetectGround;
        EasyCollider2DUtils.s_DrawFan = (EasyCollider2DUtils.DrawFanDelegate)DebugExtension.DrawFan;
        EasyCollider2DUtils.s_DebugFan = (EasyCollider2DUtils.DebugFanDelegate)DebugExtension.DebugFan;
        EasyCollider2DUtils.s_DrawCircle = (EasyCollider2DUtils.DrawCircleDelegate)DebugExtension.DrawCircle;
    }

    public static void Initialize()
    {
        // The hooks are assigned before DoneInitialize, so they are already in place when it runs.
        EasyCollider2D_Initialize();
        EasyCollider2DUtils.DoneInitialize();
    }
}
