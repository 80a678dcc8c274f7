/*
 * Two world record kinds: eEffect 0 and eEntity 1.
 */
using UnityEngine;

using Network.Defines;
using GameLogic;
using GameState;
using Helper;
using Lua;
using Network.PkgDefines;



namespace Framework {
    public enum eEntityWorldRecord
    {
        eEffect,
        eEntity,
    }
}
