// Stand-in for Unity's UnityEngine.ICanvasRaycastFilter (engine not available here): called members only.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
