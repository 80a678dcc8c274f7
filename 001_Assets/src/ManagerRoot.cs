/*
 * Makes one transform root on the first call to either method and keeps it through scene loads.
 * Later calls return that root, and a root that has been destroyed is made again.
 */
using UnityEngine;

public static class ManagerRoot
{
    static Transform s_Root;

    public static Transform Create()
    {
        if (s_Root == null)
        {
            GameObject go = new GameObject("ManagerRoot");
            Object.DontDestroyOnLoad(go);
            s_Root = go.transform;
        }
        return s_Root;
    }

    public static Transform GetRoot()
    {
        if (s_Root == null)
        {
            return Create();
        }
        return s_Root;
    }
}
