/*
 * Enums for stored value types, with ENone last at 4, and for toggle slots.
 */
namespace LocalPersistences
{
    // 本地持久化数据类型
    public enum EDataType
    {
        EInt,
        EFloat,
        EString,
        EObjectData,
        ENone
    }

    // 声音开关设置
    public enum EToggleIndex
    {
        OpenMusic = 0       // 背景音乐
    }
}
