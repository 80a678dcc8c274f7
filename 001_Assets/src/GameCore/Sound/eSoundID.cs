/*
 * Names sound ids as constants; DIVEINTOWATER is id 1.
 */
namespace GameCore
{
    public enum eSoundID
    {
        DIVEINTOWATER = 1,
    }
}
