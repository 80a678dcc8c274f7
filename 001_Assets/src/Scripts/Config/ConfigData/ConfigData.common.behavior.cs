/*
 * Maps int ids to common_behavior_config records, read from config/rawdata/common_behavior_config
 * unless another path is given. Each record is id, the behavior string, a float behaviorTime and
 * two lists, num of ints and str of strings.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class common_behavior_config : RawData<int>
	{
		public string behavior;
		public float behaviorTime;
		public List<int> num;
		public List<string> str;
		public static RawDataIntDictionary<common_behavior_config> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<common_behavior_config>( "config/rawdata/common_behavior_config", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<common_behavior_config>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 5 is id plus the four columns that Read takes for each record.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 5;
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
				return "2df8cf202596b2ee80283c16be71e40c";
			}
		}
		/// <summary>
		/// The reads follow the column order of the record, and behaviorTime is the only float
		/// among them.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			behavior = RawFileReader.stringRead( file );
			behaviorTime = RawFileReader.floatRead( file );
			num = RawFileReader.List_intRead( file );
			str = RawFileReader.List_stringRead( file );
			return true;
		}
	}
}
