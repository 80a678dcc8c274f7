/*
 * Holds an image path, sprite name and target Image, and calls LoadSprite on Awake when both a
 * path and an Image are set; SetSprite stores a new path and name and reloads only when either
 * differs from the stored pair.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common {
    public class ExImage : MonoBehaviour {

        public string imagePath = null;
        public string spriteName = null;

        public Image image = null;
        public int imageType = 0; // 0 local img 1 bundle img

        void Awake() {
            if (!string.IsNullOrEmpty(imagePath) && image != null) {
                LoadSprite();
            }
        }

        void LoadSprite() {
            if(imageType == 0)
            {
            }
            else if(imageType ==1)
            {
            }
        }

        public void SetSprite(string imagePath, string spriteName) {

            if (this.imagePath != imagePath || this.spriteName != spriteName) {
                this.imagePath = imagePath;
                this.spriteName = spriteName;

                LoadSprite();
            }
        }
    }
}
