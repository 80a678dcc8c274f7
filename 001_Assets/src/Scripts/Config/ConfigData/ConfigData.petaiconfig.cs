/*
 * Pet behaviour tuning rows keyed by int id, loaded from config/rawdata/petaiconfig unless fileurl
 * names another file. Read fills 17 columns after id. attack_habit and dodgeDelay are int lists,
 * and every other column is a single int, read in the order the fields are declared.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class petaiconfig : RawData<int>
	{
		public List<int> attack_habit;
		public int talk;
		public int battleRangeDelay;
		public int battleRange;
		public int awareRange;
		public int autoSelectRange;
		public int autoDeSelectRange;
		public int ch2ptDelay;
		public int ch2ptChance;
		public int dodgeRate;
		public List<int> dodgeDelay;
		public int callHelp;
		public int helpOtherChance;
		public int ch2followRange;
		/// <summary>
		/// maxFollowRadius is read before minFollowRadius, and nothing here checks how their values
		/// compare.
		/// </summary>
		public int maxFollowRadius;
		public int minFollowRadius;
		public int autoAwakeRange;
		public static RawDataIntDictionary<petaiconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<petaiconfig>( "config/rawdata/petaiconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<petaiconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 18 = id + 15 single ints + 2 int lists.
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
				return "97d81fbc43b5de5ac579fbfc5f4cdfc7";
			}
		}
		/// <summary>
		/// dodgeDelay sits between dodgeRate and callHelp, so a list read breaks the run of int
		/// reads; moving it would shift every later column. Read always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			attack_habit = RawFileReader.List_intRead( file );
			talk = RawFileReader.intRead( file );
			battleRangeDelay = RawFileReader.intRead( file );
			battleRange = RawFileReader.intRead( file );
			awareRange = RawFileReader.intRead( file );
			autoSelectRange = RawFileReader.intRead( file );
			autoDeSelectRange = RawFileReader.intRead( file );
			ch2ptDelay = RawFileReader.intRead( file );
			ch2ptChance = RawFileReader.intRead( file );
			dodgeRate = RawFileReader.intRead( file );
			dodgeDelay = RawFileReader.List_intRead( file );
			callHelp = RawFileReader.intRead( file );
			helpOtherChance = RawFileReader.intRead( file );
			ch2followRange = RawFileReader.intRead( file );
			maxFollowRadius = RawFileReader.intRead( file );
			minFollowRadius = RawFileReader.intRead( file );
			autoAwakeRange = RawFileReader.intRead( file );
			return true;
		}
	}
}
