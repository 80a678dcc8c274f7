/*
 * Loads the monster and monster-type tables when the singleton is built and serves their rows by
 * integer id.
 */
using UnityCommon;
using ConfigData;

namespace GameState
{
	public class MonsterModel : Singleton<MonsterModel>
	{
		RawDataIntDictionary<monsterconfig> _monsterconfig;
		RawDataIntDictionary<monstertype> _monstertype;
		public MonsterModel()
		{
			_monsterconfig = new RawDataIntDictionary<monsterconfig>("config/rawdata/monsterconfig", monsterconfig.MAXKEY, monsterconfig.SPLITTER, monsterconfig.CRC);
			_monstertype = new RawDataIntDictionary<monstertype>("config/rawdata/monstertype", monstertype.MAXKEY, monstertype.SPLITTER, monstertype.CRC);
		}

		#region API
		/// <summary>
		/// With a non-negative defaultvalue, a null result for id is retried using defaultvalue as
		/// the id; for example, GetMonster(501, 1) returns row 1 when row 501 is not found. The
		/// second Get argument is true only when no fallback is given.
		/// </summary>
		public monsterconfig GetMonster(int id, int defaultvalue = -1)
		{
			monsterconfig cfg = _monsterconfig.Get(id, defaultvalue < 0);
			if (defaultvalue >= 0 && null == cfg)
			{
				cfg = _monsterconfig.Get(defaultvalue);
			}
			return cfg;
		}

		public monstertype GetMonsterTypeConfig(int id)
		{
			return _monstertype.Get(id);
		}

		/// <summary>
		/// Looks up key 0 in both tables with the flag false and discards the results, so only the
		/// side effects of those lookups matter.
		/// </summary>
		public void InitConfig()
		{
			_monsterconfig.Get(0, false);
			_monstertype.Get(0, false);
		}
		#endregion
	}
}
