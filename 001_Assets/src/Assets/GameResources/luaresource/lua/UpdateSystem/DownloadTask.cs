/*
 * Carries one download's request and result (source URL, save path, custom id, expected length and
 * CRC, status code, last error), plus the callback shapes for completion and progress.
 */
namespace WebHelper
{
    public class DownloadTask
    {
        public string Url;
        public string SavePath;
        public string CustomID;
        public long FileLength;
        public string FileCRC;
        public int StateCode;
        public string LastError;
    }

    public delegate void OnDownloadDelegate(DownloadTask task, HTTPResponseStates code);

    public delegate void OnProgressDelegate(DownloadTask task, int downloaded, int total);
}
