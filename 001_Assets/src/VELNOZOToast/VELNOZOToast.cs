/*
 * Slides a toast in from an offset equal to the content height times direction, holds it for delay
 * seconds, slides it back out and then destroys it.
 */
using UnityEngine;
using DG.Tweening;

namespace VELNOZO
{
    public class VELNOZOToast : MonoBehaviour
    {
        public RectTransform contentRectTransform;
        public RectTransform thisRectTransform;
        public float offset;

        public float speed = 1f;
        public float delay = 1f;
        public float direction = 1f;


        // Use this for initialization
        void Start()
        {
            thisRectTransform = GetComponent<RectTransform>();
            Vector2 thiscontentPos = thisRectTransform.anchoredPosition;
            offset = contentRectTransform.sizeDelta.y * direction;
            thiscontentPos.y = offset;
            thisRectTransform.anchoredPosition = thiscontentPos;
            // SetSpeedBased turns speed into a rate in units per second, so with a height of 80
            // and a speed of 1 each slide lasts 80 seconds.
            thisRectTransform.DOAnchorPosY(0, speed).SetSpeedBased().OnComplete(OnShowComplete);
        }

        void OnShowComplete()
        {
            thisRectTransform.DOAnchorPosY(offset, speed).SetDelay(delay).SetSpeedBased().OnComplete(OnHideComplete);
        }

        void OnHideComplete()
        {
            // Destroys the whole toast object as soon as the hide tween ends.
            DestroyImmediate(gameObject);
        }
    }
}
