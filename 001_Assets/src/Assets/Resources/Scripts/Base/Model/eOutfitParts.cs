namespace ActorSystem
{
    // Outfit indices that can be hidden (Creature.IsOutfitVisible); body parts use their eBodyParts value.
    public enum eOutfitParts
    {
        WING = eBodyParts.HP_WING,
        FABAO = 20,
    }
}
