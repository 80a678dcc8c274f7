using System.IO;
using Helpers;

namespace CompressHelper
{
    // A job for the uncompress manager: unzip a package (from a file, or from memory when
    // getMemoryStream() is not null) into a folder, or only check a file's CRC when IsZip() is false.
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
