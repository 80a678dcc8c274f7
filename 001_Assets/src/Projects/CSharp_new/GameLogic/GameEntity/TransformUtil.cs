using UnityEngine;

public static class TransformUtil
{
    // The heading (degrees around y, 0 along +z, clockwise seen from above) of a direction on the ground.
    public static float Axis2Angle(Vector3 dir)
    {
        return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
    }

    public static void Reset(Transform t)
    {
        if (t == null)
        {
            return;
        }
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static void DestroyAllChildren(Transform t)
    {
        if (t == null)
        {
            return;
        }
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
