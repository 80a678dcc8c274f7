/*
 * Places UI actors and backgrounds in front of a scene camera. Backgrounds in mBackObjs are shown
 * one at a time through mCurBackIndex, while the camera switches between scene and top views. The
 * angle and offset stored by SetCameraPara set this object's X rotation and drive the position
 * maths in CalculateActorPosition. Camera effects and FOV calls go straight to mSceneCamera.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ActorSystem
{
    public class UIActorGround : MonoBehaviour
    {
        public UIActorCamera mSceneCamera;
        public List<GameObject> mBackObjs;
        /// <summary>
        /// Index of the background last shown. It only changes to an in-range index, so it can
        /// still name a background that has since been hidden.
        /// </summary>
        public int mCurBackIndex;

        public Transform mThis_Transform;
        private Vector3 mOffset = Vector3.zero;
        private float mCameraAngleX;

        void Awake()
        {
            mThis_Transform = transform;
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        /// <summary>
        /// The current background is hidden only when its index differs from the one passed, so
        /// passing the current index leaves it active in both branches. An out-of-range index hides
        /// the current background but leaves mCurBackIndex unchanged.
        /// </summary>
        public void ShowSceneBack(bool showBack, int index)
        {
            if (showBack)
            {
                mSceneCamera.UseSceneCamera(); //使用场景视角

                //隐藏不需要显示的背景
                if (mCurBackIndex >= 0 && mCurBackIndex < mBackObjs.Count && mCurBackIndex != index)
                    mBackObjs[mCurBackIndex].SetActive(false);

                //显示新的背景
                if (index >= 0 && index < mBackObjs.Count)
                {
                    mCurBackIndex = index;
                    mBackObjs[mCurBackIndex].SetActive(true);
                }
            }
            else
            {
                //隐藏背景
                if (mCurBackIndex >= 0 && mCurBackIndex < mBackObjs.Count && mCurBackIndex != index)
                    mBackObjs[mCurBackIndex].SetActive(false);

                mSceneCamera.UseTopSceneCamera(); //使用主视角
            }
        }
        public void SetCameraAngle(float angle)
        {
            mCameraAngleX = angle;

            transform.localEulerAngles = new Vector3(mCameraAngleX, 0, 0);
        }
        public void PlayCameraEffect(int[] EffectID)
        {
            mSceneCamera.PlayEffect(EffectID);
        }
        public void RemoveCameraEffect()
        {
            mSceneCamera.RemoveEffect();
        }
        //计算角色位置
        public void SetCameraPara(float angleX, Vector3 offset)
        {
            mCameraAngleX = angleX;
            mOffset = offset;
            transform.localEulerAngles = new Vector3(mCameraAngleX, 0, 0);
        }
        public Vector3 CalculateActorPosition(Vector3 offsetAdjust)
        {
            Vector3 pos = Vector3.zero;

            Vector3 offset = new Vector3();
            offset.x = offsetAdjust.x + mOffset.x;
            offset.y = offsetAdjust.y + mOffset.y;
            // Depth is multiplied, not added: offsetAdjust.z 2 with mOffset.z 1.5 gives 3, and a
            // zero product makes NCPDist infinite.
            offset.z = offsetAdjust.z * mOffset.z;

            float NCPAngle = mSceneCamera.mCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;  //计算出的最上面射线和最下面射线的夹角  
            float NCPRise = 1 / Mathf.Tan(NCPAngle);  //射线俯视视角(除height方向)  
            float NCPDist = NCPRise / offset.z;
            // NCPDist * tan(half FOV) reduces to 1 / offset.z, so the FOV cancels here; offset.z 2
            // gives 0.5 whatever the FOV.
            float NCPRiseHeight = NCPDist * Mathf.Tan(NCPAngle);  //射线俯视视角height方向
            pos.y = NCPRiseHeight * Mathf.Sin((90 - mCameraAngleX) * Mathf.Deg2Rad) * offset.y;
            pos.z = NCPRiseHeight * Mathf.Cos((90 - mCameraAngleX) * Mathf.Deg2Rad) * offset.y;
            // Unity's fieldOfView is the vertical angle, so the horizontal spread is scaled by the
            // camera aspect.
            pos.x = mSceneCamera.mCamera.aspect * NCPRiseHeight * offset.x;

            //先把高度中心对齐加进去，再减下点，得到最终的显示高度,象棋盘那样,这里只是沿着z轴对焦点做了旋转，还需再做平移
            Vector3 cameraForcsDelta = new Vector3(0, NCPDist * Mathf.Sin(mCameraAngleX * Mathf.Deg2Rad), -NCPDist * Mathf.Cos(mCameraAngleX * Mathf.Deg2Rad));
            // With FOV 60 and offset.z 2, NCPDist is about 0.866; at angle 30 the focus delta is
            // (0, 0.433, -0.75) and is subtracted from pos. The rotation is set again so this
            // object matches the angle used.
            transform.localEulerAngles = new Vector3(mCameraAngleX, 0, 0);

            return pos - cameraForcsDelta;
        }

        public GameObject GetBackGroundObj(int index)
        {
            if (index >= 0 && index < mBackObjs.Count)
                return mBackObjs[index];
            else
                return null;
        }
        public void SetBackGroundOffset(int index, Vector3 offset)
        {
            if (index >= 0 && index < mBackObjs.Count)
            {
                Transform curTransform = mBackObjs[index].transform;
                // If the background has a child named 3DBackGround, the offset moves that child
                // instead of the root.
                Transform curChildTransform = curTransform.Find("3DBackGround");
                if (curChildTransform != null)
                    curTransform = curChildTransform;
                curTransform.localPosition = offset;
            }
        }

        public void SetCameraFOV(float fov)
        {
            mSceneCamera.SetCameraFOV(fov);
        }
    }
}
