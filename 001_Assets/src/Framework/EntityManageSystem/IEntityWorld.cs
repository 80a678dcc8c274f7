namespace Framework
{
    // The world a creature lives in (the game's entity manager, or a preview world of the UI):
    // it can record the effects played in it and clear them with its entities.
    public interface IEntityWorld
    {
        bool recordingObjects { get; set; }
        void SaveEffectResoure(int id);
        void ClearResoure();
    }
}
