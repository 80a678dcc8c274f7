/*
 * Row type for the player AI table, read as two ints, id then seek_emeny_range, with MAXKEY set to
 * 2 to match.
 */
namespace ConfigData
{
    public class playeraiconfig : RawData<int>
    {
        public int seek_emeny_range;

        public static int MAXKEY { get { return 2; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "0ab686445ed2f8726f2f54634fe8f4fe"; } }
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            seek_emeny_range = RawFileReader.intRead(file);
            return true;
        }
    }
}
