/*
 * Scrolls a RawImage's texture by passing the X and Y speeds to its material's _ScrollXSpeed and
 * _ScrollYSpeed properties once at Awake; the motion itself comes from the material's shader.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI图片流水的脚本
/// </summary>
public class UISpriteUVAnimated : MonoBehaviour
{
    //x x偏移速度
    [SerializeField]
    public float _offsetXSpeed = 0f;
    //y y偏移速度
    [SerializeField]
    public float _offsetYSpeed = 0f;


    private void Awake()
    {
        SetOffsetSpeed();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void SetOffsetSpeed()
    {
        // Without a RawImage nothing is set. Speeds changed after Awake are not passed on.
        RawImage image = this.gameObject.GetComponent<RawImage>();
        if (null != image)
        {
            Material mat = image.materialForRendering;
            mat.SetFloat("_ScrollXSpeed", _offsetXSpeed);
            mat.SetFloat("_ScrollYSpeed", _offsetYSpeed);
        }
    }
}
