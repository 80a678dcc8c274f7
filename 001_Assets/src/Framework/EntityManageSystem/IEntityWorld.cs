/*
 * A recording flag plus SaveEffectResoure and ClearResoure, for entity worlds.
 */
namespace Framework
{
    public interface IEntityWorld
    {
        bool recordingObjects { get; set; }
        void SaveEffectResoure(int id);
        void ClearResoure();
    }
}
