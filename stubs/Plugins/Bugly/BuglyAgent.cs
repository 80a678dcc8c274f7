// Stand-in for the Tencent Bugly SDK's BuglyAgent (plug-in not available here): accepts the calls and does nothing else.
public sealed class BuglyAgent
{
    public static void EnableExceptionHandler()
    {
    }
}
