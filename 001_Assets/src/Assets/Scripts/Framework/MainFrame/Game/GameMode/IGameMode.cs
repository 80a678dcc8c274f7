/*
 * A game mode, seen by listeners only through its read-only name.
 */
namespace UnityCommon
{
    public interface IGameMode
    {
        string name { get; }
    }
}
