/// <summary>
/// One constant giving the login server type number of a test server.
/// </summary>
public static class LOGIN_SERVER_TYPE
{
    public const uint TEST_SERVER = 1;
}
