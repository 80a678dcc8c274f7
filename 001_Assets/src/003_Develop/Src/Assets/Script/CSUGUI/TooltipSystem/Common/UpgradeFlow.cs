/*
 * Plays a one-shot rise-and-grow effect: over flowTime seconds the element moves flowLength units
 * up from its anchored position and scales from startScale to endScale. Disabling it resets the
 * effect so it replays when enabled again.
 */
using UnityEngine;


/// <summary>
/// ui经验飘动效果
/// </summary>
public class UpgradeFlow : MonoBehaviour
{
    public float flowLength = 10; //飘动的长度
    public float flowTime = 1; //飘动时间
    private float curFlowLength;

    private RectTransform _rectTransform;
    private Vector2 StartPos;
    private Vector2 DesPos;

    public  float startScale = 0.5f;
    public  float endScale = 1;
 
    private Vector2 StartScale;
    private Vector2 EndScale;
    
    void Awake()
    {
        _rectTransform = this.transform as RectTransform;
        StartPos = _rectTransform.anchoredPosition;
        float endY = StartPos.y + flowLength;
        DesPos = new Vector2(StartPos.x, endY);



        StartScale = new Vector2(startScale, startScale);
        EndScale = new Vector2(endScale, endScale);
        _rectTransform.localScale = StartScale;
    }
	// Update is called once per frame
	void Update () 
    {
        curFlowLength += Time.deltaTime;
        // curFlowLength holds elapsed seconds. Lerp clamps t to 1, so the element then holds at
        // the end. Example: with flowTime 1, after 0.5 s it is 5 units up at scale 0.75.
        float t = curFlowLength/flowTime;
        _rectTransform.anchoredPosition = Vector2.Lerp(StartPos, DesPos, t);
        _rectTransform.localScale = Vector2.Lerp(StartScale, EndScale, t);
	}

    void OnDisable()
    {
        _rectTransform.anchoredPosition = StartPos;
        _rectTransform.localScale = StartScale;
        curFlowLength = 0;
    }
}
