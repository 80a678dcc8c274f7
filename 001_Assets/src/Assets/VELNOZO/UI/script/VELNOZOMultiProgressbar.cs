/*
 * Shows an HP bar split into segments by switching between two bars: odd segment indices show
 * hpBar1 and even ones show hpBar2, and the back bar takes the other bar's sprite so the next
 * segment appears underneath. Each public Animate overload turns HP into a fill fraction and
 * scales it to hpLayerBar1.Max. It then sends that value to one layer bar, either tweened or set
 * with a tiny duration. On the last segment the back bar is hidden.
 */
using VELNOZO;
using UnityEngine;
using UnityEngine.UI;

public class VELNOZOMultiProgressbar : MonoBehaviour
{
    public GameObject hpBar1;
    public GameObject hpBar2;
    public GameObject backBar;
    public Image backBarImage;

    public VELNOZOProgressbarMultiLayer hpLayerBar1;
    public VELNOZOProgressbarMultiLayer hpLayerBar2;

    public Image hpBar1_image;
    public Image hpBar2_image;

    /// <summary>
    /// Last fraction passed on with the caller's animate flag by the ulong overload. It starts at 0
    /// and changes only on that path.
    /// </summary>
    private float _oldValue;

    void Awake()
    {
        InitBarStatues();
    }

    /// <summary>
    /// Runs from Awake, so both bars are hidden and both layer bars are reset before any Animate
    /// call.
    /// </summary>
    void InitBarStatues()
    {
        hpBar1.SetActive(false);
        hpBar2.SetActive(false);
        hpLayerBar1.ReverseProcess();
        hpLayerBar2.ReverseProcess();
    }

    public void ReverseProcess()
    {
        hpLayerBar1.ReverseProcess();
        hpLayerBar2.ReverseProcess();
    }

    /// <summary>
    /// With one segment the fraction is curHp/maxHp. Otherwise it is the HP left in the current
    /// segment: with hpPerNum 100, curHp 250 gives 50/100 = 0.5. hpPerNum must not be zero, or the
    /// integer modulo throws.
    /// </summary>
    public void Animate(int curIndex, int maxIndex, ulong curHp, ulong maxHp, ulong hpPerNum, bool isAnimate = true)
    {
        double rate = 0;

        if (maxIndex == 1 )
        {
            rate = curHp * 1.0 / (maxHp * 1.0);
            Animate(curIndex, maxIndex, (float)rate, isAnimate);
            return;
        }
       
        rate = curHp % hpPerNum;
        rate /= hpPerNum;
        // A zero remainder means a full segment: curHp 300 with hpPerNum 100 gives 1, not 0. The
        // same applies when curHp equals maxHp.
        if (curHp == maxHp || rate == 0)
        {
            rate = 1;
        }
        if (curHp == 0)
        {
            rate = 0;
        }
        // If the fraction is lower than the last one, it is set without animation and _oldValue is
        // left as it was.
        if (_oldValue > rate)
        {
            Animate(curIndex, maxIndex, (float)rate , false);
            return;
        }
        

        Animate(curIndex, maxIndex, (float)rate, isAnimate);
        _oldValue = (float)rate;
    }

    /// <summary>
    /// Shown at first, the back bar is hidden on the last segment (curIndex == maxIndex), so
    /// nothing appears below it. A fraction of 0 or less there also resets both layer bars.
    /// </summary>
    private void Animate(int curIndex, int maxIndex, float rate, bool isAnimate = true)
    {
        backBar.SetActive(true);
        if (curIndex == maxIndex && rate <= 0)
        {
            backBar.SetActive(true);
            hpLayerBar1.ReverseProcess();
            hpLayerBar2.ReverseProcess();
        }
        if (curIndex == maxIndex)
        {
            backBar.SetActive(false);
        }

        // Truncated to an int: rate 0.5 with Max 200 gives 100. Both bars use hpLayerBar1.Max, and
        // a result of 0 is sent as -1.
        int value = (int)(rate * hpLayerBar1.Max);
        value = value == 0 ? -1 : value;
        if ((curIndex % 2) == 1)
        {
            hpBar1.SetActive(true);
            hpBar2.SetActive(false);

            hpLayerBar2.ReverseProcess();
            backBarImage.sprite = hpBar2_image.sprite;
            if (!isAnimate)
            {
                // Not animated: AnimateDuation is called with 0.001 as its third argument, where
                // the animated path passes 1.0.
                hpLayerBar1.AnimateDuation(0, value, 0.001f);
                return;
            }
            hpLayerBar1.Animate(value, 1.0f);
        }
        else
        {
            hpBar1.SetActive(false);
            hpBar2.SetActive(true);
            hpLayerBar1.ReverseProcess();
            backBarImage.sprite = hpBar1_image.sprite;
            if (!isAnimate)
            {
                hpLayerBar2.AnimateDuation(0, value, 0.001f);
                return;
            }
            hpLayerBar2.Animate(value, 1.0f);
        }
    }

    /// <summary>
    /// Uses the same layout as the private overload. Here the fraction is curHp/maxHp over the
    /// whole bar with no per-segment remainder, and the last-segment reset checks curHp &lt;= 0.
    /// </summary>
    public void Animate(int curIndex, int maxIndex, long curHp, long maxHp, bool isAnimate = true)
    {       
        backBar.SetActive(true);
        if (curIndex == maxIndex && curHp <= 0)
        {
            backBar.SetActive(true);
            hpLayerBar1.ReverseProcess();
            hpLayerBar2.ReverseProcess();
        }
        if (curIndex == maxIndex)
        {
            backBar.SetActive(false);
        }

        float rate = (float)(curHp * 1.0 / maxHp);
        int value = (int)(rate * hpLayerBar1.Max);
        value = value == 0 ? -1 : value;
        if ((curIndex % 2) == 1)
        {
            hpBar1.SetActive(true);
            hpBar2.SetActive(false);

            hpLayerBar2.ReverseProcess();
            backBarImage.sprite = hpBar2_image.sprite;
            if (!isAnimate)
            {
                hpLayerBar1.AnimateDuation(0, value,0.001f);
                return;
            }
            hpLayerBar1.Animate(value, 1.0f);
        }
        else
        {
            hpBar1.SetActive(false);
            hpBar2.SetActive(true);
            hpLayerBar1.ReverseProcess();
            backBarImage.sprite = hpBar1_image.sprite;            
            if (!isAnimate)
            {
                hpLayerBar2.AnimateDuation(0, value, 0.001f);
                return;
            }
            hpLayerBar2.Animate(value, 1.0f);
        }
    }
}
