/*
 * Holds one row of the alarmconfig table: an int key and an asset bundle name.
 */
namespace ConfigData{
	using UnityEngine;
	public class alarmconfig : RawData<int>
	{
		public string assetbundleName;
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
				return "a212ccdff0b07383c26ee7a207ffa97d";
			}
		}
		public override bool Read( RawFile file )
		{
			// The reads must follow the file's column order; MAXKEY 2 counts these two columns.
			id = RawFileReader.intRead( file );
			assetbundleName = RawFileReader.stringRead( file );
			return true;
		}
	}
}
