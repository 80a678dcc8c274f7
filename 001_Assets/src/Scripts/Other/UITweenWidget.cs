/*
 * Each time the object is enabled, stretches the RectTransform's size by ScaleFactor and tweens it
 * back to its earlier size after the delay. Example: 100 x 40 with a ScaleFactor of 1.5 jumps to
 * 150 x 60, then shrinks back.
 */
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class UITweenWidget : MonoBehaviour
{
    public float ScaleFactor =1.5f;
    public float  duration, delay;
    private Vector3 StartSize;
    public Ease EntryTweenEase = Ease.OutQuad;

    void OnEnable()
    {
        StartSize = (Vector3)GetComponent<RectTransform>().sizeDelta;
        OnAnimat();
    }

    void OnAnimat()
    {
        RectTransform animate = GetComponent<RectTransform>();
        Vector3 ScaleSize = StartSize * ScaleFactor;
        animate.sizeDelta = ScaleSize;
        animate.DOSizeDelta(StartSize, duration).SetEase(EntryTweenEase).SetDelay(delay); 
    }
} 
