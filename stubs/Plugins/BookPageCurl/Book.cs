// Stand-in for the Book Page Curl plug-in's Book (plug-in not available here): called members only.
using UnityEngine;
using UnityEngine.UI;

public enum FlipMode
{
    RightToLeft,
    LeftToRight
}

public abstract class Book : MonoBehaviour
{
    public int currentPage = 0;
    public Image Shadow;
    public Image ShadowLTR;
    public Image Left;
    public Image LeftNext;
    public Image Right;
    public Image RightNext;

    protected FlipMode mode;

    public abstract void PageTurnStart();

    public abstract void PageTurnEnd();

    public abstract void PageUnTurn();
}
