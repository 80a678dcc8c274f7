/*
 * Per-type monster settings keyed by int id, loaded from config/rawdata/monstertype unless fileurl
 * says otherwise. Read fills 17 columns after id, in record order. Most are ints. color,
 * maincolor, rimcolor and shader are strings, born_invincible and selectable are bools, and
 * jsonData comes last.
 */
namespace ConfigData{
	using UnityEngine;
	public class monstertype : RawData<int>
	{
		public int cankickout;
		public int canmove;
		public int type;
		public int superhplimit;
		public int ctrtimemod;
		public int weaktime;
		public int effect;
		/// <summary>
		/// color is stored as the raw string from the file, and nothing here converts it.
		/// </summary>
		public string color;
		public int hpnum;
		public int hitreact_delay;
		public bool born_invincible;
		public string maincolor;
		public string rimcolor;
		public int rimwidth;
		public bool selectable;
		public string shader;
		public string jsonData;
		public static RawDataIntDictionary<monstertype> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<monstertype>( "config/rawdata/monstertype", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<monstertype>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 18 is id plus the 17 columns that follow it.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 18;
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
				return "ad9b305c2b858a7afd7703a6511ec6ce";
			}
		}
		/// <summary>
		/// The bool reads for born_invincible and selectable sit among int and string reads. Each
		/// call must keep its place, or every later field shifts by one column. Read always returns
		/// true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			cankickout = RawFileReader.intRead( file );
			canmove = RawFileReader.intRead( file );
			type = RawFileReader.intRead( file );
			superhplimit = RawFileReader.intRead( file );
			ctrtimemod = RawFileReader.intRead( file );
			weaktime = RawFileReader.intRead( file );
			effect = RawFileReader.intRead( file );
			color = RawFileReader.stringRead( file );
			hpnum = RawFileReader.intRead( file );
			hitreact_delay = RawFileReader.intRead( file );
			born_invincible = RawFileReader.boolRead( file );
			maincolor = RawFileReader.stringRead( file );
			rimcolor = RawFileReader.stringRead( file );
			rimwidth = RawFileReader.intRead( file );
			selectable = RawFileReader.boolRead( file );
			shader = RawFileReader.stringRead( file );
			jsonData = RawFileReader.stringRead( file );
			return true;
		}
	}
}
