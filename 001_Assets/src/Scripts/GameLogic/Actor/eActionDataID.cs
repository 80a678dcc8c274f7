namespace Framework
{
    // Rows of actorinitconfig (keyed by job, from 1) that pets borrow their defaults (move speed) from.
    public enum eActionDataID
    {
        FreeLand = 1,
    }
}
