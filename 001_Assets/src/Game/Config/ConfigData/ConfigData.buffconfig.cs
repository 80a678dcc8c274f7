/*
 * A buff row from raw data: name, icon, description with nested int parameters, type, group id and
 * effect.
 */
namespace ConfigData{
	using System.Collections.Generic;
	using UnityEngine;
	public class buffconfig : RawData<int>
	{
		public string name;
		public int icon;
		public string desc;
		public List<List<List<int>>> descParam;
		public int buffType;
		public int groupId;
		public int effect;
		public static int MAXKEY
		{
			get
			{
				return 8;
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
				return "29f5dc903bd3ae1cccfd351d15ff8dc0";
			}
		}
		/// <summary>
		/// Eight values, id first, matching MAXKEY.
		/// </summary>
		public override bool Read( RawFile file )
		{
			id = RawFileReader.intRead( file );
			name = RawFileReader.stringRead( file );
			icon = RawFileReader.intRead( file );
			desc = RawFileReader.stringRead( file );
			// Three nested levels of int lists, read in one call.
			descParam = RawFileReader.List_List_List_intRead( file );
			buffType = RawFileReader.intRead( file );
			// groupId is what entityscriptoptions.CheckToLua tests against its group lookup.
			groupId = RawFileReader.intRead( file );
			effect = RawFileReader.intRead( file );
			return true;
		}
	}
}
