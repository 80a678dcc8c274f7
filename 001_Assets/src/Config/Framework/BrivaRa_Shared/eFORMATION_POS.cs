/*
 * Two named values, 0 and 3; the values between them have no names.
 */
namespace Framework
{
    public enum eFORMATION_POS
    {
        TOP = 0,
        END = 3,
    }
}
