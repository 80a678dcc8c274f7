/*
 * WING shares HP_WING's value 3, while FABAO stands apart at 20.
 */
namespace ActorSystem
{
    public enum eOutfitParts
    {
        WING = eBodyParts.HP_WING,
        FABAO = 20,
    }
}
