/*
 * Describes drop-object display rows keyed by int id, loaded from
 * config/rawdata/dropobject_outfit_config unless fileurl names another source. Read takes id and
 * then four int lists and one float list, mixed with the count and displayTime ints, followed by
 * two bools and a jsonData string at the end.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class dropobject_outfit_config : RawData<int>
	{
		public List<int> effectID;
		public int count;
		public int displayTime;
		public List<float> Bounds;
		public List<int> quality_effect;
		public List<int> trace_effect;
		public List<int> hit_effect;
		public bool enable_name_hud;
		public bool enable_pick_hud;
		public string jsonData;
		public static RawDataIntDictionary<dropobject_outfit_config> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<dropobject_outfit_config>( "config/rawdata/dropobject_outfit_config", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<dropobject_outfit_config>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 11 is id plus the 10 columns read in Read.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 11;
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
				return "5d969b3499c4b89f84510e01386933f5";
			}
		}
		/// <summary>
		/// Bounds is the only float list in the record. The other lists come through List_intRead.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			effectID = RawFileReader.List_intRead( file );
			count = RawFileReader.intRead( file );
			displayTime = RawFileReader.intRead( file );
			Bounds = RawFileReader.List_floatRead( file );
			quality_effect = RawFileReader.List_intRead( file );
			trace_effect = RawFileReader.List_intRead( file );
			hit_effect = RawFileReader.List_intRead( file );
			enable_name_hud = RawFileReader.boolRead( file );
			enable_pick_hud = RawFileReader.boolRead( file );
			// jsonData is read as a plain string, and this class does not parse it.
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
