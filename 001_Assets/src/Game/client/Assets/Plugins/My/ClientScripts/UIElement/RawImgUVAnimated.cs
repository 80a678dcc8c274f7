/*
 * Scrolls a RawImage's texture by moving its uvRect origin every frame at the given per-second
 * speeds. Once an axis reaches a magnitude of 100, that axis snaps back to its starting offset,
 * which keeps the offset bounded. The RawImage is looked up on the same object in Awake; without
 * one the component does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

public class RawImgUVAnimated : MonoBehaviour
{
    [Inspect]
    [Group("Set Offset Speed")]
    [Descriptor(Name = "X轴方向速度")]
    public float _offsetXSpeed = 0.0f;
    [Inspect]
    [Group("Set Offset Speed")]
    [Descriptor(Name = "Y轴方向速度")]
    public float _offsetYSpeed = 0.0F;

    /// <summary>
    /// Speeds at or below this magnitude count as zero.
    /// </summary>
    const float PRECISION = 0.000001f;
    const float MAX_VALUE = 100.0f;

    private RawImage _rawImg;

    private Rect _initUVRect = Rect.zero;

    private void Awake()
    {
        _rawImg = this.gameObject.GetComponent<RawImage>();
        if (null != _rawImg)
        {
            _initUVRect = _rawImg.uvRect;
        }
    }

    private void Update()
    {
        if (null == _rawImg)
        {
            return;
        }

        if (PRECISION < Math.Abs(_offsetXSpeed) || PRECISION < Math.Abs(_offsetYSpeed))
        {
            // E.g. a speed of 0.5 moves x by 0.5 per second, so starting from 0 it reaches 100
            // after 200 seconds.
            float offsetX = _rawImg.uvRect.x + _offsetXSpeed * Time.deltaTime;
            float offsetY = _rawImg.uvRect.y + _offsetYSpeed * Time.deltaTime;
            _rawImg.uvRect = new Rect(offsetX, offsetY, _rawImg.uvRect.width, _rawImg.uvRect.height);

            CheckResetUVRect();
        }
    }

	private void CheckResetUVRect()
	{
		if (null == _rawImg)
		{
			return;
		}
		Vector2 sizeDelta = _rawImg.rectTransform.sizeDelta;

		// Only an axis that is scrolling is checked, and only that axis's x or y is reset; width
		// and height are kept.
		if (PRECISION < Math.Abs(_offsetXSpeed))
		{
			if (MAX_VALUE <= Math.Abs(_rawImg.uvRect.x))
			{
				_rawImg.uvRect = new Rect(_initUVRect.x, _rawImg.uvRect.y, _rawImg.uvRect.width, _rawImg.uvRect.height);
			}
		}
		if (PRECISION < Math.Abs(_offsetYSpeed))
		{
			if (MAX_VALUE <= Math.Abs(_rawImg.uvRect.y))
			{
				_rawImg.uvRect = new Rect(_rawImg.uvRect.x, _initUVRect.y, _rawImg.uvRect.width, _rawImg.uvRect.height);
			}
		}
	}
}
