// Stand-in for EasyTouch Controls' ETCBase, ETCJoystick and ETCButton (plug-in not available here): called members only. The joystick follows Input's axes, as ETC's key simulation does.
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

    /// <summary>
    /// Setting visible here only stores the flag, because this method is empty; in EasyTouch
    /// Controls, changing visibility also shows or hides the control's images.
    /// </summary>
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

    private bool m_Moving;

    private void Update()
    {
        var move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        if (move != Vector2.zero)
        {
            if (!m_Moving)
            {
                m_Moving = true;
                onMoveStart.Invoke();
            }
            onMove.Invoke(move);
        }
        else if (m_Moving)
        {
            m_Moving = false;
            onMoveEnd.Invoke();
        }
    }
}

public class ETCButton : ETCBase
{
}
