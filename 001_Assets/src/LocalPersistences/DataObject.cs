/*
 * Base of the objects that LocalPersistence stores as RawFile bytes under a type name.
 */
using ConfigData;

namespace LocalPersistences
{
    public abstract class DataObject
    {
        /// <summary>
        /// Saved as the entry's type name and matched on load against each subclass's static
        /// GetDataType(), so a mismatch makes GetDBData return null after a reload.
        /// </summary>
        public string DBType;

        public abstract void Read(RawFile file);

        public abstract void Write(RawFile file);
    }
}
