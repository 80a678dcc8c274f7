// Stand-in for EasyTouch Controls' ETCBase, ETCJoystick and ETCButton (plug-in not available here): called members only.
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class ETCBase : MonoBehaviour
{
    [SerializeField]
    protected bool _visible = true;

    public bool visible
    {
        get { return _visible; }
        set
        {
            if (value != _visible)
            {
                _visible = value;
                SetVisible();
            }
        }
    }

    protected virtual void SetVisible(bool forceUnvisible = false)
    {
    }
}

public class ETCJoystick : ETCBase
{
    [Serializable]
    public class OnMoveStartHandler : UnityEvent
    {
    }

    [Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    [Serializable]
    public class OnMoveEndHandler : UnityEvent
    {
    }

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
}

public class ETCButton : ETCBase
{
}
