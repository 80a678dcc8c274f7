/*
 * Holds one wide record of shared settings, keyed by int id. The factory opens
 * config/rawdata/commonconfig by default, and Read fills 39 columns after id in a fixed order.
 * Most columns are single ints or strings. TagRenderBody_Parts and TagRenderModel_Parts are string
 * lists, otherlinecost and buildaccelerate are int lists, and ReLiveAttConf_safeHp is the only
 * float.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class commonconfig : RawData<int>
	{
		public int combo_time;
		/// <summary>
		/// Fifteen string columns, HP_TAG_OVERHEAD through HP_TAG_RUNE, are read one after another
		/// with stringRead.
		/// </summary>
		public string HP_TAG_OVERHEAD;
		public string HP_TAG_FOOT;
		public string HP_TAG_HIT;
		public string HP_TAG_LH;
		public string HP_TAG_RH;
		public string HP_TAG_EFFECT;
		public string HP_HAIR;
		public string HP_HAT;
		public string HP_LEFTHAND;
		public string HP_RIGHTHAND;
		public string HP_WING;
		public string HP_BODY_CAMERA;
		public string HP_MOUNT;
		public string HP_TAG_HALO;
		public string HP_TAG_RUNE;
		public List<string> TagRenderBody_Parts;
		public List<string> TagRenderModel_Parts;
		public int ReLiveAttConf_stoneId;
		public int ReLiveAttConf_moneyType;
		public int ReLiveAttConf_price;
		public int ReLiveAttConf_reliveCdTime;
		/// <summary>
		/// The only float in the ReLiveAttConf_ group: Read uses floatRead for it and intRead for
		/// the values around it.
		/// </summary>
		public float ReLiveAttConf_safeHp;
		public int ReLiveAttConf_resurrecttime;
		/// <summary>
		/// otherlinecost and buildaccelerate are int lists, and no length is fixed for them here.
		/// </summary>
		public List<int> otherlinecost;
		public List<int> buildaccelerate;
		public int petlevel_percent;
		public int homepet_walk_fly_ratio;
		public int homepet_fly_out_speed;
		public int homepet_born_effect;
		public int homepet_idle_min_time;
		public int homepet_idle_max_time;
		public int homepet_fly_effect;
		public int girl_meet_grid_emoctid;
		public int boy_meet_boy_emoctid;
		public int boy_meet_grid_emoctid;
		public int idle_emoctid;
		public int walk_emoctid;
		public int fly_emoctid;
		/// <summary>
		/// An empty string is treated the same as null and selects the built-in path.
		/// </summary>
		public static RawDataIntDictionary<commonconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<commonconfig>( "config/rawdata/commonconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<commonconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 40 = 1 id + 1 combo_time + 15 HP_ strings + 2 string lists + 6 ReLiveAttConf_ values + 2
		/// int lists + petlevel_percent + 6 homepet_ values + 6 emoctid values.
		/// </summary>
		public static int MAXKEY
		{
			get
			{
				return 40;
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
				return "d1a26cda3d0f23ac663ff7a504d24dec";
			}
		}
		/// <summary>
		/// Columns are taken strictly in call order, and the field declarations above follow the
		/// same sequence, so a new field's read must go at its matching column position. Read
		/// always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			combo_time = RawFileReader.intRead( file );
			HP_TAG_OVERHEAD = RawFileReader.stringRead( file );
			HP_TAG_FOOT = RawFileReader.stringRead( file );
			HP_TAG_HIT = RawFileReader.stringRead( file );
			HP_TAG_LH = RawFileReader.stringRead( file );
			HP_TAG_RH = RawFileReader.stringRead( file );
			HP_TAG_EFFECT = RawFileReader.stringRead( file );
			HP_HAIR = RawFileReader.stringRead( file );
			HP_HAT = RawFileReader.stringRead( file );
			HP_LEFTHAND = RawFileReader.stringRead( file );
			HP_RIGHTHAND = RawFileReader.stringRead( file );
			HP_WING = RawFileReader.stringRead( file );
			HP_BODY_CAMERA = RawFileReader.stringRead( file );
			HP_MOUNT = RawFileReader.stringRead( file );
			HP_TAG_HALO = RawFileReader.stringRead( file );
			HP_TAG_RUNE = RawFileReader.stringRead( file );
			TagRenderBody_Parts = RawFileReader.List_stringRead( file );
			TagRenderModel_Parts = RawFileReader.List_stringRead( file );
			ReLiveAttConf_stoneId = RawFileReader.intRead( file );
			ReLiveAttConf_moneyType = RawFileReader.intRead( file );
			ReLiveAttConf_price = RawFileReader.intRead( file );
			ReLiveAttConf_reliveCdTime = RawFileReader.intRead( file );
			ReLiveAttConf_safeHp = RawFileReader.floatRead( file );
			ReLiveAttConf_resurrecttime = RawFileReader.intRead( file );
			otherlinecost = RawFileReader.List_intRead( file );
			buildaccelerate = RawFileReader.List_intRead( file );
			petlevel_percent = RawFileReader.intRead( file );
			homepet_walk_fly_ratio = RawFileReader.intRead( file );
			homepet_fly_out_speed = RawFileReader.intRead( file );
			homepet_born_effect = RawFileReader.intRead( file );
			homepet_idle_min_time = RawFileReader.intRead( file );
			homepet_idle_max_time = RawFileReader.intRead( file );
			homepet_fly_effect = RawFileReader.intRead( file );
			girl_meet_grid_emoctid = RawFileReader.intRead( file );
			boy_meet_boy_emoctid = RawFileReader.intRead( file );
			boy_meet_grid_emoctid = RawFileReader.intRead( file );
			idle_emoctid = RawFileReader.intRead( file );
			walk_emoctid = RawFileReader.intRead( file );
			fly_emoctid = RawFileReader.intRead( file );
			return true;
		}
	}
}
