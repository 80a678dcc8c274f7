/*
 * Moves this element once in Start so its local position keeps the same share of the screen that
 * it had of orgSize.
 */
using UnityEngine;

public class UILocation : MonoBehaviour
{
    public Vector2 orgSize = new Vector2(1280, 720);

    private RectTransform mRectTransform;
    private Vector2 rateXY;
    private Vector3 orgPosition;

    void Awake()
    {
        mRectTransform = this.gameObject.GetComponent<RectTransform>();
        // rateXY is orgSize divided by position. Dividing the screen size by it gives position ×
        // screen / orgSize; for example, (320,180) on 1280x720 becomes (480,270) at 1920x1080.
        rateXY = new Vector2(orgSize.x / mRectTransform.localPosition.x, orgSize.y / mRectTransform.localPosition.y);
        orgPosition = mRectTransform.localPosition;
    }

    void Start()
    {
        Location();

    }

    private void Location()
    {
        // Assigning a Vector2 sets local z to 0.
        mRectTransform.localPosition = new Vector2(Screen.width / rateXY.x, Screen.height / rateXY.y);
    }
}
