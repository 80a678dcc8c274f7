/*
 * Holds one shared, statically created ProtocolList of attributeStruct.
 */
using NetWorkUnit;

namespace Protocols
{
    public static class Protocol_Init
    {
        public static ProtocolList<attributeStruct> List_attributeStruct = new ProtocolList<attributeStruct>();
    }
}
