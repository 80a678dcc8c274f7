/*
 * A string-keyed table that pairs each id with an icon string. It uses RawData<string> and
 * RawDataDictionary<string, emot_config> rather than the int versions, and loads
 * config/rawdata/emot_config by default.
 */
namespace ConfigData{
	using UnityEngine;
	public class emot_config : RawData<string>
	{
		public string icon;
		public static RawDataDictionary<string, emot_config> CreateRawDataDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataDictionary<string, emot_config>( "config/rawdata/emot_config", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataDictionary<string, emot_config>( fileurl, MAXKEY, SPLITTER, CRC );
		}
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
				return "2a233b537fd6e45b758855c801973d22";
			}
		}
		/// <summary>
		/// id comes from stringRead, which matches the string key type of the base class.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.stringRead( file );
			icon = RawFileReader.stringRead( file );
			return true;
		}
	}
}
