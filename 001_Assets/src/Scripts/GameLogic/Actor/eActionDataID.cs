namespace Framework
{
    public enum eActionDataID
    {
        FreeLand = 1,
    }
}
