/*
 * Maps an int id to a pair of ints, level and exp, loaded from
 * config/rawdata/pet_property_base_conf or from a given path.
 */
namespace ConfigData{
	using UnityEngine;
	public class pet_property_base_conf : RawData<int>
	{
		public int level;
		public int exp;
		public static RawDataIntDictionary<pet_property_base_conf> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<pet_property_base_conf>( "config/rawdata/pet_property_base_conf", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<pet_property_base_conf>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				// 3 values per record: id, level and exp.
				return 3;
			}
		}
		public static int SPLITTER
		{
			get
			{
				return 1;
			}
		}
		public static string CRC
		{
			get 
			{
				return "2303207b169415b636a6be50e016dc8c";
			}
		}
		/// <summary>
		/// level is read before exp; Read always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			level = RawFileReader.intRead( file );
			exp = RawFileReader.intRead( file );
			return true;
		}
	}
}
