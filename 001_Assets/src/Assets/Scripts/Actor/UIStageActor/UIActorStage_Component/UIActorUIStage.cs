/*
 * Points every Canvas under this object at the given camera and moves it to the "UIBottom" sorting
 * layer, so the UI renders through that camera. The pos argument is not read by Init.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhanceScrollView;

namespace ActorSystem
{
    public class UIActorUIStage : MonoBehaviour
    {
        private Camera mCamera;
        public void Init(Camera camera, Vector3 pos)
        {
            mCamera = camera;
            Canvas[] components = gameObject.GetComponentsInChildren<Canvas>();
            if (components != null)
            {
                for (int i = 0; i < components.Length; i++)
                {
                    components[i].worldCamera = mCamera;
                    components[i].sortingLayerName = "UIBottom";
                }
            }
        }

        private void CaculateScreenPoint()
        {
            if (mCamera != null)
            {

            }
        }
    }

}
