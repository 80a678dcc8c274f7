/*
 * Int-keyed rows loaded from config/rawdata/mountchengzhangconfig unless another path is given.
 * Each row holds consumeid, two rate lists, levelUpExp, a nested attr list, modelid and modelShow,
 * two more int lists and a name.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class mountchengzhangconfig : RawData<int>
	{
		public int consumeid;
		public List<int> baseRate;
		public List<int> expendRate;
		public int levelUpExp;
		/// <summary>
		/// attr is a list of int lists, read with one List_List_intRead call; this class does not
		/// fix the length of the inner lists.
		/// </summary>
		public List<List<int>> attr;
		public int modelid;
		public bool modelShow;
		public List<int> zhuHun;
		public List<int> zhuLing;
		public string name;
		public static RawDataIntDictionary<mountchengzhangconfig> CreateRawDataIntDictionary( string fileurl = null )
		{
			if ( string.IsNullOrEmpty( fileurl ) )
			{
				return new RawDataIntDictionary<mountchengzhangconfig>( "config/rawdata/mountchengzhangconfig", MAXKEY, SPLITTER, CRC );
			}
			return new RawDataIntDictionary<mountchengzhangconfig>( fileurl, MAXKEY, SPLITTER, CRC );
		}
		/// <summary>
		/// 11 is id plus 10 columns; attr counts as one column even though it is nested.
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
				return "4fcb73960eeee353b4a74d3e49322812";
			}
		}
		/// <summary>
		/// name is the last value read. Read always returns true.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			consumeid = RawFileReader.intRead( file );
			baseRate = RawFileReader.List_intRead( file );
			expendRate = RawFileReader.List_intRead( file );
			levelUpExp = RawFileReader.intRead( file );
			attr = RawFileReader.List_List_intRead( file );
			modelid = RawFileReader.intRead( file );
			modelShow = RawFileReader.boolRead( file );
			zhuHun = RawFileReader.List_intRead( file );
			zhuLing = RawFileReader.List_intRead( file );
			name = RawFileReader.stringRead( file );
			return true;
		}
	}
}
