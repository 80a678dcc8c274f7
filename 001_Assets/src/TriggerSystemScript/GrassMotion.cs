/*
 * Tilts this object away from a nearby trigger contact. The tilt grows as the contact gets closer,
 * and the rotation resets when the contact leaves. The component is enabled on enter and disabled
 * on leave.
 */
using UnityEngine;
using TriggerSystem;

public class GrassMotion : LocalTrigger {
    public float MaxAngle = 60.0f;

    public override void OnEnter(ITriggerContact obj)
    {
        base.OnEnter(obj);
        this.enabled = true;
    }

    public override void OnLeave(ITriggerContact obj)
    {
        base.OnLeave(obj);
        this.enabled = false;
        // Leaving clears the tilt by resetting the local rotation.
        this.transform.localRotation = Quaternion.identity;
    }
    public override void OnExit(ITriggerContact obj)
    {
        base.OnExit(obj);
    }

    public override void OnTouchingSelf(ITriggerContact ga)
    {
        Vector3 vec = ga.ContactTransform.position - this.transform.position;
        float distance = vec.magnitude;

        // Closeness runs from 0 at the radius edge to 1 at the center. With radius 2 and distance
        // 0.5 it is 0.75, giving 45 degrees when MaxAngle is 60.
        float p = Mathf.Clamp(1.0f - distance / this.TriggerRadius, 0.0f, 1.0f);
        if (p <= 1.0f) {
            // The axis is perpendicular to both the contact direction and world up.
            Vector3 axis = Vector3.Cross(vec.normalized, Vector3.up);
            float angle = MaxAngle * p;
            this.transform.rotation = Quaternion.AngleAxis(angle, axis);
        }
    }

    void OnCompleteRestore()
    {

    }

    public void OnDrawGizmos()
    {
        Color color = Color.green;
        // Drawn red while something is inside the trigger, green otherwise.
        if (mEnterCount > 0) {
            color = Color.red;
        }
        DebugExtension.DrawCircle(transform.position, Vector3.up, color, this.TriggerRadius);
    }
}
