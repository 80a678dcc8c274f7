/*
 * Describes a job for UnCompressManager.SendTask: its bytes (the stream before the file), expected
 * CRC, whether to extract, and callback.
 */
using System.IO;
using Helpers;

namespace CompressHelper
{
    public interface IUnCompressTask
    {
        string getZipFileName();
        string getDestFoldName();
        string getFileCRC();
        bool IsZip();
        MemoryStream getMemoryStream();
        void OnFinishUnCompress(CommonStateCode eCode);
    }
}
