/*
 * Keeps a Text label in step with a Slider, writing the slider's value through _format, plus its
 * maximum when showMaxNum is set. Init sets the range before the value, so the slider clamps the
 * value into the new range before it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderWithText : MonoBehaviour
{
    public Text _numText = null;
    public Slider _slider = null;

    public bool showMaxNum = false;
	
	/// <summary>
	/// {0} is the value and {1} the maximum; the default shows the value rounded with group
	/// separators, e.g. 1234.6 as 1,235 in an English culture.
	/// </summary>
	public string _format = "{0:N0}";

    void Awake()
    {
         // _slider must be assigned before Awake runs.
         SetValue(0);
    }

    public void Init(float value, float minValue, float maxValue)
    {
        _slider.minValue = minValue;
        _slider.maxValue = maxValue;

        SetValue(value);
    }

    /// <summary>
    /// 非NGUI时不能在Inspector面板中进行绑定，需要程序设定
    /// </summary>
    public void OnSliderValueChange()
    {
        if (_numText)
        {
            if (showMaxNum)
            {
				_numText.text = string.Format(_format, _slider.value, _slider.maxValue);
            }
            else
            {
				_numText.text = string.Format(_format, _slider.value);
            }
        }
    }

    public void SetValue(float value)
    {
        // The label reads back the slider's own value, so a clamped value is what is shown: with a
        // max of 100, SetValue(150) shows 100.
        _slider.value = value;
        if (_numText)
        {
            if (showMaxNum)
            {
				_numText.text = string.Format(_format, _slider.value, _slider.maxValue);
            }
            else
            {
				_numText.text = string.Format(_format, _slider.value);
            }
        }
    }

    public float GetCurrentValue()
    {
        return _slider.value;
    }
}
