/*
 * Holds a table row that carries only its int key.
 */
namespace ConfigData{
	using UnityEngine;
	public class areaattributeconfig : RawData<int>
	{
		public static RawDataIntDictionary<areaattributeconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			// With no url, "config/rawdata/areaattributeconfig.bytes" is read, and SPLITTER 1
			// means a single file. Each call registers the new table in
			// RawDataConfig.s_RawDataDictAll, replacing any table with the same url.
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<areaattributeconfig>( "config/rawdata/areaattributeconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<areaattributeconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		public static int MAXKEY
		{
			get
			{
				return 1;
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
				return "7aaab6fec930ce0ee50aa0f9c89c9a12";
			}
		}
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			return true;
		}
	}
}
