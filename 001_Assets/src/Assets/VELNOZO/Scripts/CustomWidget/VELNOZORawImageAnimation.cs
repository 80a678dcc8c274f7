/*
 * Scrolls a RawImage's texture sideways each frame by moving its UV rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZORawImageAnimation : MonoBehaviour
    {
        public float xSpeed;
        private RawImage mRawImage;
        void Awake()
        {
            // Needs a RawImage on the same GameObject.
            mRawImage = GetComponent<RawImage>();
        }
        void Update()
        {
            
            var rect = mRawImage.uvRect; 
            // Scaled by deltaTime, so xSpeed is in UV widths per second; 0.5 moves half the
            // texture width each second.
            rect.x += xSpeed * Time.deltaTime;
     
            mRawImage.uvRect = rect;
        }
    }
}
