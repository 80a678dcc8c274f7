// Stand-in for the DebugExtension plug-in's drawing helpers (plug-in not available here): called members only.
using UnityEngine;

public static class DebugExtension
{
    private const int CircleSegments = 36;

    // Gizmo drawing (from OnDrawGizmos): a circle in the plane normal to up.
    public static void DrawCircle(Vector3 position, Vector3 up, Color color, float radius)
    {
        Color old = Gizmos.color;
        Gizmos.color = color;
        DrawArc(position, Perpendicular(up), up, radius, 360, Gizmos.DrawLine);
        Gizmos.color = old;
    }

    public static void DrawCircle(Vector3 position, Color color, float radius)
    {
        DrawCircle(position, Vector3.up, color, radius);
    }

    public static void DrawArrow(Vector3 position, Vector3 direction, Color color)
    {
        Color old = Gizmos.color;
        Gizmos.color = color;
        Vector3 tip = position + direction;
        Gizmos.DrawLine(position, tip);
        Vector3 right = Quaternion.LookRotation(direction.sqrMagnitude > 0f ? direction : Vector3.forward) * Quaternion.Euler(0f, 200f, 0f) * Vector3.forward;
        Vector3 left = Quaternion.LookRotation(direction.sqrMagnitude > 0f ? direction : Vector3.forward) * Quaternion.Euler(0f, 160f, 0f) * Vector3.forward;
        Gizmos.DrawLine(tip, tip + right * 0.25f * direction.magnitude);
        Gizmos.DrawLine(tip, tip + left * 0.25f * direction.magnitude);
        Gizmos.color = old;
    }

    // A fan of the given angle (degrees) around forward, with its two edges.
    public static void DrawFan(Vector3 center, Vector3 forward, Vector3 up, Color color, float radius, int angle)
    {
        Color old = Gizmos.color;
        Gizmos.color = color;
        DrawFanLines(center, forward, up, radius, angle, Gizmos.DrawLine);
        Gizmos.color = old;
    }

    // The same fan drawn as debug lines (visible in the scene view while the game runs).
    public static void DebugFan(Vector3 center, Vector3 forward, Vector3 up, Color color, float radius, int angle)
    {
        DrawFanLines(center, forward, up, radius, angle, (a, b) => Debug.DrawLine(a, b, color));
    }

    private static void DrawFanLines(Vector3 center, Vector3 forward, Vector3 up, float radius, int angle, System.Action<Vector3, Vector3> line)
    {
        Vector3 start = Quaternion.AngleAxis(-angle * 0.5f, up) * forward.normalized;
        line(center, center + start * radius);
        line(center, center + Quaternion.AngleAxis(angle, up) * start * radius);
        DrawArc(center, start, up, radius, angle, line);
    }

    private static void DrawArc(Vector3 center, Vector3 from, Vector3 up, float radius, float angle, System.Action<Vector3, Vector3> line)
    {
        int segments = Mathf.Max(1, Mathf.CeilToInt(CircleSegments * Mathf.Abs(angle) / 360f));
        Vector3 prev = center + from.normalized * radius;
        for (int i = 1; i <= segments; ++i)
        {
            Vector3 next = center + Quaternion.AngleAxis(angle * i / segments, up) * from.normalized * radius;
            line(prev, next);
            prev = next;
        }
    }

    private static Vector3 Perpendicular(Vector3 up)
    {
        Vector3 p = Vector3.Cross(up, Vector3.forward);
        if (p.sqrMagnitude < 1e-6f)
        {
            p = Vector3.Cross(up, Vector3.right);
        }
        return p.normalized;
    }
}
