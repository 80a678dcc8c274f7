/*
 * Builds a map object from network monster attributes. It has no AI, takes the neutral camp and
 * switches its component off after initialization. Its visible body is one effect played from the
 * attribute's body id and parented under the object. When the object has a name, that effect's
 * bounds size the character controller and set the billboard height. Both despawn paths destroy
 * the body effect before the game object.
 */
using UnityEngine;
using ActorAnimator;
using ActorSystem;
using Effect;
using GameEffects;
using AdvancedInspector;

using GameState;
using ConfigData;
using Common;
using NetWorkUnit;
namespace GameLogic
{
	[AdvancedInspector.AdvancedInspector(false)]
	public class MapObject : Creature
	{
		/// <summary>
		/// Typed view of the base entity attributes, assigned in SetEntityAttr. Relocate and every
		/// init step read it, so it must be set before they run.
		/// </summary>
		[AdvancedInspector.Inspect]
        [AdvancedInspector.Group("网络数据")]
        [AdvancedInspector.Descriptor("属性")]
        private monster_attr attribute;
		
        [HideInInspector]
        public EffectObjectBase mSOBody = null;

        public override Vector3 BillBoardPosition
        {
            get
            {
                return ThisTransform.position + mBillBoardOffset;
            }
        }
        /// <summary>
        /// Attribute coordinates are in hundredths, and the attribute's y feeds world z. For
        /// example, x 1250 and y -300 place the object at world x 12.5, z -3.
        /// </summary>
        public override void Relocate()
        {
            float scale = 0.01f;
            float x = attribute.x * scale;
            float z = attribute.y * scale;

            _SetLocationXZ(x, z);
        }

        /// <summary>
        /// The body effect is destroyed at once even when a delay is given, while the game object
        /// goes only after delay seconds.
        /// </summary>
        protected override void DespawnSelf(float delay = 0f)
        {
			if(mSOBody != null)
			{
            	mSOBody.DestroyEffect();	  
				mSOBody = null;
			}	
            Object.DestroyObject(gameObject, delay);
        }

        protected override void DespawnSelfImmediate()
        {
			if(mSOBody != null)
			{
            	mSOBody.DestroyEffect();
				mSOBody = null;
			}	
            Object.DestroyImmediate(gameObject);
        }

        protected override void SetEntityAttr(entity_attr attr)
        {
            base.SetEntityAttr(attr);
            attribute = mEntityAttr as monster_attr;
        }

        public override void InitProperty()
        {
            base.InitProperty();

            ChangeDir(attribute.dir, true);

            Relocate();
        }

        public override void InitVisible()
        {
            if(attribute.body != 0)
            {
                // PlayEffect may return null. The bound setup below still runs in that case,
                // because it reads the effect info table rather than the instance.
                mSOBody = UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(attribute.body, EffectLODLevel, 0, 
                                                                                    eParticleLifeEndEvent.eDestroy, null, true,AssetBundleBuilder.eABLoadPriority.eMid);
                if(mSOBody != null)
                    mSOBody.transform.SetParent(ThisTransform, false);
                
                // Bounds are applied only to named objects; unnamed ones keep their controller
                // shape and billboard offset as they were.
                if(!string.IsNullOrEmpty(attribute.name))
                {
                    EffectInfo ei = UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.EffectInfoDict.Get(attribute.body, true);
					float boundHeight = const_boundHeight;
					if(ei!=null && ei.Bounds!=null)
					{
						// Center and radius are scaled by 0.01, but Bounds[4] is used unscaled as
						// the full height. The billboard sits at half of it, so 2.4 gives an
						// offset of 1.2 up.
						Vector3 center = new Vector3(ei.Bounds[0] * 0.01f, ei.Bounds[1] * 0.01f, ei.Bounds[2] * 0.01f);
						_mCharacterController.center = center;
						
						float radius = ei.Bounds[3] * 0.01f;
						_mCharacterController.radius = radius;
						
						boundHeight = ei.Bounds[4];
					}

                    mBillBoardOffset = Vector3.up * boundHeight * 0.5f;
                }
            }
        	SetupHUDDisplay(false);
        }

        public override void InitAIProperty()
        {
            // The base is not called, so the camp is the only AI setting made here.
            _mCampValue = EntityDefines.CampNeutralValue;
        }

        public override void InitFinish()
        {
            base.InitFinish();
        	// Disabling the component stops its per-frame callbacks once setup has finished.
        	enabled = false;
        }
    }
}
