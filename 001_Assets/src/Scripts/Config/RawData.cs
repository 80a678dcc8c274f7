namespace ConfigData
{
    public abstract class RawData<K>
    {
        public K id;

        public abstract bool Read(RawFile file);

        // Called once the row is read, to derive what it builds from its columns.
        public virtual void DoneRead()
        {
        }
    }

    public interface IRawDataCollection
    {
        int Count { get; }
        bool ReadAll();
    }
}
