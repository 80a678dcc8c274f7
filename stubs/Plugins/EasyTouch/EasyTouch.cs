// Stand-in for EasyTouch's EasyTouch and Gesture (plug-in not available here): called members only. Gestures come from Input's touches (one finger, which does not move: no swipe or pinch is raised).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public EasyTouch.SwipeDirection swipe;
        public float swipeLength;
        public Vector2 swipeVector;
        public float deltaPinch;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down,
            UpLeft,
            UpRight,
            DownLeft,
            DownRight,
            Other,
            All
        }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void DoubleTapHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void PinchHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);
        public delegate void PinchEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event DoubleTapHandler On_DoubleTap;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event PinchHandler On_Pinch;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;
        public static event PinchEndHandler On_PinchEnd;

        public static EasyTouch instance;

        public bool enableUIMode = true;
        public float doubleTapTime = 0.3f;

        private Gesture m_PendingTap;
        private float m_PendingTapTime;

        private void Awake()
        {
            instance = this;
        }

        // As EasyTouch, only the instance raises the gestures. A tap is a simple tap once doubleTapTime
        // has passed without a second one; the second one within that time is a double tap.
        private void Update()
        {
            if (instance != this)
                return;
            if (m_PendingTap != null && Time.unscaledTime - m_PendingTapTime > doubleTapTime)
            {
                Gesture tap = m_PendingTap;
                m_PendingTap = null;
                if (On_SimpleTap != null)
                    On_SimpleTap(tap);
            }
            if (Input.touchCount == 0)
                return;
            Touch touch = Input.touches[0];
            var gesture = new Gesture { fingerIndex = 0, position = touch.position };
            if (touch.phase == TouchPhase.Began)
            {
                if (On_TouchStart != null)
                    On_TouchStart(gesture);
                // On_TouchDown is raised here only on the frame a touch begins, unlike EasyTouch,
                // which raises it on every frame the finger stays down.
                if (On_TouchDown != null)
                    On_TouchDown(gesture);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (On_TouchUp != null)
                    On_TouchUp(gesture);
                if (m_PendingTap == null)
                {
                    m_PendingTap = gesture;
                    m_PendingTapTime = Time.unscaledTime;
                }
                else
                {
                    m_PendingTap = null;
                    if (On_DoubleTap != null)
                        On_DoubleTap(gesture);
                }
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public static void SetUICompatibily(bool value)
        {
            if (instance != null)
            {
                instance.enableUIMode = value;
            }
        }
    }
}
