/*
 * Names a layer number: UIEffectLayer is layer 5.
 */
namespace ActorSystem
{
    public enum GameLayer
    {
        UIEffectLayer = 5,
    }
}
