/*
 * Enumerates two model parts, halo and rune, with the explicit values 21 and 22.
 */
namespace EntityModule
{
    public enum ModelPart
    {
        PartHalo = 21,
        PartRune = 22,
    }
}
