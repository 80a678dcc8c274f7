namespace EntityModule
{
    // Outfit indices (Creature.IsOutfitVisible) of the parts that entity modules show; they follow
    // the body parts (eBodyParts) and eOutfitParts.FABAO.
    public enum ModelPart
    {
        PartHalo = 21,
        PartRune = 22,
    }
}
