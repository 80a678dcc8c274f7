// Stand-in for the ProtoBuf plug-in's ByteBuffer (plug-in not available here): the game names it only in a `using` alias.
namespace ProtoBuf
{
    public class ByteBuffer
    {
    }
}
