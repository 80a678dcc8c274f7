/*
 * Three collider shapes, circle, rectangle and fan, numbered 0 to 2.
 */
namespace ActorSystem
{
    public enum ColliderType
    {
        eCircle = 0,
        eRect = 1,
        eFan = 2,
    }
}
