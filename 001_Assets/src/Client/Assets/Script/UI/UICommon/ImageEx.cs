/*
 * Switches this Image between a gray material and the material it started with. Init stores the
 * starting material once, falling back to the default UI material. Start takes a gray material
 * from SlotPrefabCollection.Instance.uiGrayMat if none is set, then applies the _gray flag.
 * SetGray swaps the material and calls UpdateMaterial so the change is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageEx : UnityEngine.UI.Image {

    public bool _gray = false;
    public Material _grayMat = null;
    
    private Material _orgMaterial = null;
    private bool _init = false;

    protected override void Start() {
        base.Start();
        
        Init();
        if (_grayMat == null)
        {
            _grayMat = VELNOZO.SlotPrefabCollection.Instance.uiGrayMat;
            
        }
        SetGray(_gray);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
internal void Init()
    {
        // The _init guard stores the original only once, so a later call cannot store the gray
        // material in its place.
        if (!_init)
        {
            _init = true;
            _orgMaterial = m_Material;
            if (_orgMaterial == null) _orgMaterial = Graphic.s_DefaultUI;
        }
    }

    public void SetGray(bool gray)
    {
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

    public void SetJueXingFire(float yOffset)
    {
        // _maskTex 控制一个图片的v 扩大	
        SetTextureOffset("_MaskTex", new Vector2(0, yOffset));
    }


    public void SetTextureOffset(string name, Vector2 value)
    {
        // Only the current material is changed, so in gray mode the offset goes to _grayMat.
        // Properties the shader lacks are skipped.
        if (m_Material.HasProperty(name))
        {
            m_Material.SetTextureOffset(name, value);
        }
    }
}
