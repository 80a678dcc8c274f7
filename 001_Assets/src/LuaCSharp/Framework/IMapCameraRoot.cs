using UnityEngine;

namespace Framework
{
    // The object of a scene that owns its main map camera (MapCamera, ArenaCameraRoot); GameFrame keeps the current one.
    public interface IMapCameraRoot
    {
        Camera mapCamera { get; }
    }
}
