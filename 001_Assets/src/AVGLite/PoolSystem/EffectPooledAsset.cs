/*
 * Pooled asset type for effects whose creation step only defers to the base pool asset.
 */
using UnityEngine;
using RenderSettingsModule;

namespace PoolSystem
{
    public class EffectPooledAsset : PooledAsset
    {
		protected enum eAnimatorHashInfo
		{
			eNone,
			eOK,
			eNOHash
		}
        protected override void OnCreate(SpawnPool pool)
        {
            base.OnCreate(pool);
        }
    }
}
