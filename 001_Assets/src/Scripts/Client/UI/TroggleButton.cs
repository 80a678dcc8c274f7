/*
 * A toggle switch that slides a button between its starting local position and that position
 * shifted by _moveDistance, at constant speed with easing. The sprite and title change only when
 * the slide finishes. A click calls Troggle, which flips the state. Start plays a slide to the
 * initial state. Update moves the button itself each frame, using DOTween only to compute the
 * eased fraction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TroggleButton : MonoBehaviour
{
    public Button _button;
    public Text _title;
    public Sprite _selectSprite;
    public Sprite _unSelectSprite;
    public string _selectTitle = "开";
    public string _unselectTitle = "关";
    public bool _isOpen;
    /// <summary>
    /// Only x and y are applied; z of the end position stays at the start value.
    /// </summary>
    public Vector2 _moveDistance = Vector2.zero;
    public Ease _ease = Ease.Linear;
    /// <summary>
    /// Local-space units per second; this sets the slide duration, not a fixed time.
    /// </summary>
    public float _moveSpeed = 60;
    private Vector3 _orgPosition;
    private Vector3 _endPosition;
    private Transform _buttonTrans;
    private bool _isMoving;
    private float _totalTime;
    private float _passTime;
    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _targetPosition = Vector3.zero;

    void Awake()
    {

    }

    void Start()
    {
        _button.onClick.AddListener(Troggle);
        _buttonTrans = _button.transform;
        // The position at Start is the closed position, and the open position is that point plus
        // _moveDistance.
        _orgPosition = _buttonTrans.localPosition;
        _endPosition = _orgPosition;
        _endPosition.x += _moveDistance.x;
        _endPosition.y += _moveDistance.y;
        // When starting closed the distance is 0, so the slide takes 0 s and the next Update sets
        // the closed sprite and title at once.
        if(_isOpen)
        {
            SelectOpen();
        }
        else
        {
            SelectClose();
        }
    }

    void Update()
    {
        if(_isMoving)
        {
            _passTime += Time.deltaTime;
            if(_passTime < _totalTime)
            {
                // Blends from start to target by the eased fraction. For example, 60 units at
                // speed 60 gives 1 s, and with linear easing the button is halfway at 0.5 s.
                float t = DOVirtual.EasedValue(0, 1, _passTime/_totalTime, _ease);
                _buttonTrans.localPosition = _targetPosition * t + _startPosition * (1 - t);
            }
            else //  移动结束
            {
                _isMoving = false;
                _passTime = 0;
                _buttonTrans.localPosition = _targetPosition;
                if(_isOpen)
                {
                    _button.image.sprite = _selectSprite;
                    _title.text = _selectTitle;
                }
                else
                {
                    _button.image.sprite = _unSelectSprite;
                    _title.text = _unselectTitle;
                }
            }
        }
    }

    void Destroy()
    {
        this._button.onClick.RemoveListener(Troggle);
    }

    public void Troggle()
    {
        if (!_isOpen)
        {
            SelectOpen();
        }
        else
        {
            SelectClose();
        }
    }

    public void SelectOpen()
    {
        _isOpen = true;
        _isMoving = true;
        // Starting from the current position lets a reversal mid-slide continue from where the
        // button is, taking only the time for the remaining distance.
        _startPosition = _buttonTrans.localPosition;
        _targetPosition = _endPosition;
        _totalTime = Vector3.Distance(_startPosition, _targetPosition) / _moveSpeed;
        _passTime = 0;
    }

    public void SelectClose()
    {
        _isOpen = false;
        _isMoving = true;
        _startPosition = _buttonTrans.localPosition;
        _targetPosition = _orgPosition;
        _totalTime = Vector3.Distance(_startPosition, _targetPosition) / _moveSpeed;
        _passTime = 0;
    }

    public bool IsSelect()
    {
        return _isOpen;
    }

    /// <summary>
    /// Changes the flag only, with no slide and no sprite or title change; the next Troggle flips
    /// relative to it.
    /// </summary>
    public void SetSelect(bool isOpen)
    {
        _isOpen = isOpen;
    }
}
