/*
 * A string-keyed text table: each id string maps to cs_string. It is loaded through
 * RawDataDictionary<string, lang> from config/rawdata/lang unless another path is given.
 */
namespace ConfigData{
	using UnityEngine;
	public class lang : RawData<string>
	{
		public string cs_string;
		public static RawDataDictionary<string, lang> CreateRawDataDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataDictionary<string, lang>( "config/rawdata/lang", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataDictionary<string, lang>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 2 values per record: the key string and cs_string.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 2;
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
				return "08695ed06e799c1b063149b027add93b";
			}
		}
		/// <summary>
		/// Both values use stringRead, and the first one becomes the key id.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.stringRead( file );
			cs_string = RawFileReader.stringRead( file );
			return true;
		}
	}
}
