namespace ConfigJson
{
    // A loaded JSON config collection; Cleanup drops the rows so that they are read again on next use.
    public interface IJsonColllection
    {
        void Cleanup();
    }
}
