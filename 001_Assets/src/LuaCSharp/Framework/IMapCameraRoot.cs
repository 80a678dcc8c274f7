/*
 * Gives callers the camera that belongs to a map through this interface.
 */
using UnityEngine;

namespace Framework
{
    public interface IMapCameraRoot
    {
        Camera mapCamera { get; }
    }
}
