/*
 * Callback shapes for loads: an object[] key plus a Unity object or array; Ref variants add the
 * IAssetRef, Multi uses an int key, and pool loads get a pooled asset.
 */
using GameLogic;
using Framework;
using System;

namespace Loaders
{
    public delegate void LoadAssetCallback<T>(object[] key, T go) where T : UnityEngine.Object;
    public delegate void LoadAssetRefCallback<T>(object[] key, T go, IAssetRef assetRef) where T : UnityEngine.Object;
    public delegate void LoadAssetRefArrayCallback<T>(object[] key, T[] go, IAssetRef assetRef) where T : UnityEngine.Object;
    public delegate void LoadAssetMultiCallback<T>(int key, T go) where T : UnityEngine.Object;
    public delegate void LoadSpawnPoolCallback(object[] args, PoolSystem.PooledAsset asset);
}
