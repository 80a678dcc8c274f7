using ConfigData;

namespace LocalPersistences
{
    // An object kept whole in the local persistence (LocalPersistence.SetDBData/GetDBData), stored as
    // the bytes that its Write puts into a RawFile, under its DBType. Each kind has a public parameterless
    // constructor and a static GetDataType() returning the same DBType, by which a saved one is rebuilt.
    public abstract class DataObject
    {
        public string DBType;

        public abstract void Read(RawFile file);

        public abstract void Write(RawFile file);
    }
}
