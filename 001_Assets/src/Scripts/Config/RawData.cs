namespace ConfigData
{
    // One row of a config table: Read takes its columns from the file in order, the key first.
    public abstract class RawData<K>
    {
        public K id;

        public abstract bool Read(RawFile file);

        // Called once the row is read, to derive what it builds from its columns.
        public virtual void DoneRead()
        {
        }
    }

    // A loaded table, as RawDataConfig.s_RawDataDictAll lists them for reloading.
    public interface IRawDataCollection
    {
        int Count { get; }
        bool ReadAll();
    }
}
