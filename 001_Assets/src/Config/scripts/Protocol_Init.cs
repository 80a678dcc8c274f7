using NetWorkUnit;

namespace Protocols
{
    // Lists that the generated *_recv readers fill again for every packet instead of allocating.
    // A reader overwrites the first entries and adds more when needed; the receiver reads as many
    // entries as the packet's count says.
    public static class Protocol_Init
    {
        public static ProtocolList<attributeStruct> List_attributeStruct = new ProtocolList<attributeStruct>();
    }
}
