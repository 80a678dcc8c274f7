/*
 * An invisible Image whose raycast hit test uses the attached PolygonCollider2D, so UI clicks
 * register only inside the polygon shape.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using VELNOZO;

/// <summary>
/// 搬运至 VELNOZO 下 用于 UI 射线检测
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class UIPolygon : Image
{
    public bool IsOverlapPoint;

    protected UIPolygon()
    {
        useLegacyMeshGeneration = true;
    }

    PolygonCollider2D _polygon;
    PolygonCollider2D polygon
    {
        get
        {
            if (_polygon == null)
            {
                _polygon = GetComponent<PolygonCollider2D>();
            }
            return _polygon;
        }
    }

    /// <summary>
    /// Clearing the mesh draws nothing, while the Graphic still takes part in UI raycasts.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        return;
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // Converts the point with the UI camera from VELNOZOManager, not the eventCamera passed
        // in. The result is also stored in IsOverlapPoint.
        IsOverlapPoint = polygon.OverlapPoint(VELNOZOManager.Instance.UICamera.ScreenToWorldPoint(screenPoint));
        return IsOverlapPoint;
    }
}
