/*
 * Thin wrappers over GameObject.Instantiate. The overloads that take an IAssetRef add an
 * AssetRefHolderMono to the new clone and store the reference in it; the other overloads only
 * copy. NoToLua keeps the marked overloads out of the Lua bindings, so Lua sees the
 * asset-reference overload that takes a parent but not the other two.
 */
using UnityEngine;
using Loaders;
using LuaInterface;

public static class CloneUtility
{
    [NoToLuaAttribute]
    public static void Attach(GameObject go, IAssetRef assetRef)
    {
        // Each call adds a fresh holder component, so attaching twice leaves two holders on the
        // object.
        var r = go.AddComponent<AssetRefHolderMono>();
        r.assetRef = assetRef;
    }

    [NoToLuaAttribute]
    public static GameObject CloneGameObject(GameObject prefab, IAssetRef assetRef, Vector3 v, Quaternion q)
    {
        GameObject go = GameObject.Instantiate(prefab, v, q) as GameObject;
        Attach(go, assetRef);
        return go;
    }

    public static GameObject CloneGameObject(GameObject go, IAssetRef assetRef, Vector3 v, Quaternion q, Transform parent)
    {
        GameObject newGo = GameObject.Instantiate(go, v, q, parent) as GameObject;
        Attach(newGo, assetRef);
        return newGo;
    }

    [NoToLuaAttribute]
    public static GameObject CloneGameObject(GameObject prefab, IAssetRef assetRef)
    {
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        Attach(go, assetRef);
        return go;
    }

    public static GameObject CloneGameObject(GameObject go)
    {
        GameObject newGo = GameObject.Instantiate(go) as GameObject;
        
        return newGo;
    }

    public static GameObject CloneGameObject(GameObject go, Transform parent,bool instantiateInWorldSpace)
    {
        GameObject newGo = GameObject.Instantiate(go, parent, instantiateInWorldSpace) as GameObject;
        return newGo;
    }

    public static GameObject CloneGameObject(GameObject go, Vector3 pos, Quaternion rot)
    {
        GameObject newGo = GameObject.Instantiate(go, pos, rot) as GameObject;
        return newGo;
    }

    public static GameObject CloneGameObject(GameObject go, Vector3 pos, Quaternion rot,Transform parent)
    {
        GameObject newGo = GameObject.Instantiate(go, pos, rot, parent) as GameObject;
        return newGo;
    }

    public static void DestoryGameObject(GameObject go)
    {
        // Unity defers the actual destruction until after the current frame's update loop.
        GameObject.Destroy(go);
    }
}
