using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Camera mCamera;

    protected virtual void Awake()
    {
        mCamera = GetComponent<Camera>();
        InitCamera(LayerMask.GetMask("3DGUI"));
    }

    protected virtual void InitCamera(int mask)
    {
        if (mCamera == null)
        {
            mCamera = gameObject.AddComponent<Camera>();
        }
        mCamera.cullingMask = mask;
        mCamera.clearFlags = CameraClearFlags.SolidColor;
        mCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
    }

    public void EnableCamera(bool enable)
    {
        gameObject.SetActive(enable);
        if (mCamera != null)
        {
            mCamera.enabled = enable;
        }
    }

    public void SetRendertexture(RenderTexture render)
    {
        if (mCamera != null)
        {
            mCamera.targetTexture = render;
        }
    }

    public void SetCameraMask(int layer)
    {
        if (mCamera != null)
        {
            mCamera.cullingMask = 1 << layer;
        }
    }

    // Places the camera at the attach point (the actor's body camera point, or the actor when it has none):
    // rotated by the Euler angles, at the offset, and size metres back along its view.
    public void SetCamera(float size, Vector3 position, Vector3 rotation, Transform attach)
    {
        Transform parent = attach != null ? attach : transform.parent;
        if (parent != null && transform.parent != parent)
        {
            transform.SetParent(parent, false);
        }
        Quaternion look = Quaternion.Euler(rotation);
        transform.localRotation = look;
        transform.localPosition = position + look * new Vector3(0f, 0f, -size);
    }
}
