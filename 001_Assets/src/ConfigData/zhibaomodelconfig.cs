/*
 * Row type for the zhibaomodelconfig table: float lists for RevolvePos, ModelRotate and
 * ModelScale, int RevolveVel and RotateVel, a ModelNum, a ShowTime int list and jsonData.
 * CreateRawDataIntDictionary loads the table and Read fills one row.
 */
namespace ConfigData
{
    using System.Collections.Generic;

    public class zhibaomodelconfig : RawData<int>
    {
        public List<float> RevolvePos;
        public int RevolveVel;
        public int RotateVel;
        public List<float> ModelRotate;
        public List<float> ModelScale;
        public int ModelNum;
        public List<int> ShowTime;
        public string jsonData;

        /// <summary>
        /// A null or empty fileurl uses config/rawdata/zhibaomodelconfig.
        /// </summary>
        public static RawDataIntDictionary<zhibaomodelconfig> CreateRawDataIntDictionary(string fileurl = null)
        {
            if (string.IsNullOrEmpty(fileurl))
            {
                return new RawDataIntDictionary<zhibaomodelconfig>("config/rawdata/zhibaomodelconfig", MAXKEY, SPLITTER, CRC);
            }
            else
            {
                return new RawDataIntDictionary<zhibaomodelconfig>(fileurl, MAXKEY, SPLITTER, CRC);
            }
        }
        public static int MAXKEY { get { return 9; } }
        public static int SPLITTER { get { return 1; } }
        public static string CRC { get { return "400fd533cad52267ed82f216ff9e7472"; } }
        public override bool Read(RawFile file)
        {
            id = RawFileReader.intRead(file);
            // Float lists and int values alternate here, so each reader must match the type at its
            // position; there are nine values in all, as MAXKEY states. RevolveVel and RotateVel
            // are read as ints even though the lists around them are floats.
            RevolvePos = RawFileReader.List_floatRead(file);
            RevolveVel = RawFileReader.intRead(file);
            RotateVel = RawFileReader.intRead(file);
            ModelRotate = RawFileReader.List_floatRead(file);
            ModelScale = RawFileReader.List_floatRead(file);
            ModelNum = RawFileReader.intRead(file);
            ShowTime = RawFileReader.List_intRead(file);
            jsonData = RawFileReader.stringRead(file);
            return true;
        }
    }
}
