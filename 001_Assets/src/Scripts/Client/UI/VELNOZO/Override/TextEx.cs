/*
 * A Text that switches between a gray material and the default UI material. SetGray assigns
 * m_Material and refreshes it with UpdateMaterial. Start fills in _grayMat from
 * SlotPrefabCollection when none is assigned, then applies _gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEx : Text
{
    public bool _gray;
    public Material _grayMat;
    private Material _orgMaterial;
    /// <summary>
    /// Guards Init so the restore material is captured only once.
    /// </summary>
    private bool _init;

    protected override void Start()
    {
        base.Start();
        Init();
        if (null == _grayMat)
        {
            _grayMat = VELNOZO.SlotPrefabCollection.Instance.uiGrayMat;
        }
        SetGray(_gray);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    internal void Init()
    {
        if (false == _init)
        {
            _init = true;
            // _orgMaterial ends up as the default UI material s_DefaultUI, which SetGray(false)
            // restores.
            _orgMaterial = m_Material;
            _orgMaterial = s_DefaultUI;
        }
    }

    public void SetGray(bool gray)
    {
        // Before Start, _grayMat is only what the Inspector set; the fallback is filled in by
        // Start.
        Init();
        _gray = gray;
        if (_gray)
        {
            m_Material = _grayMat;
        }
        else
        {
            m_Material = _orgMaterial;
        }
        UpdateMaterial();
    }
}
