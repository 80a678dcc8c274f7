/*
 * Logs the rect transform's world position each time the pointer is released; Update does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageCenter : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    /// <summary>
    /// Cached in Start and read on each pointer-up.
    /// </summary>
    RectTransform cachRtf;

    // Use this for initialization
    void Start()
    {
        cachRtf = gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Kept, though empty, because Unity's event system sends pointer-up only to objects that also
    /// handle pointer-down.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("==ImageCenter>>>>>" + cachRtf.position);
    }
}
