/*
 * Two plain holders with the same int fields, id, name_flag and hp_flag, and nothing else.
 */
namespace ConfigData{
	using UnityEngine;
	public class entity_hud_option_mt_conf
	{
		public int id;
		public int name_flag;
		public int hp_flag;
	}
	public class entity_hud_option_entity_conf
	{
		public int id;
		public int name_flag;
		public int hp_flag;
	}
}
