/*
 * Each object carrying this component registers itself on Awake in a static name-to-object table,
 * which outlives scenes until Clear is called.
 */
using LuaInterface;
using System.Collections.Generic;
using UnityEngine;


public class NameTableHelper : MonoBehaviour {

    [HideInInspector]
    public static Dictionary<string, GameObject> RawDict = new Dictionary<string, GameObject>();

    private void Awake()
    {
        // With duplicate names the first object registered stays and later ones are not added.
        if (!RawDict.ContainsKey(this.gameObject.name))
            RawDict.Add(this.gameObject.name, this.gameObject);
    }

    /// <summary>
    /// lua GC之后，手动清理 
    /// </summary>
    public static void Clear()
    {
        RawDict.Clear();
    }
}
