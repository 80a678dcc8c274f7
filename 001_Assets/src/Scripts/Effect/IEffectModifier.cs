namespace GameState.Effect
{
    public interface IEffectModifier
    {
        int ModifierId { get; set; }

        void Play(int flag);

        void Stop();
    }
}
