/*
 * Base lifecycle for effect controllers. Sleep and Wakeup track an AwakeState so repeated calls
 * are ignored, then defer to DOSleep and to the abstract DOWakeup that subclasses implement.
 * Sleeping ends in DOSleepSelf, which disables the component and then either calls the installed
 * SleepHandler or disposes of the object through a parent EffectObjectBase, a PooledAsset, or
 * destruction. Wakeup also reactivates the object, reapplies any sorting override set by
 * ResetSortInfo, and wakes the attached line renderer animations. OnRecycle resets the state and
 * the handler so a pooled instance can be woken again.
 */
using UnityEngine;
namespace GameEffects
{
	public abstract class ParticleSystemController : MonoBehaviour
	{

		public static bool TestSleep;
        public delegate void OnParticleSystemGotoSleep(ParticleSystemController controller);
        /// <summary>
        /// Owner callback that DOSleepSelf runs in place of the default disposal; OnRecycle clears
        /// it.
        /// </summary>
        [HideInInspector]
        protected OnParticleSystemGotoSleep m_SleepHandler;
		public OnParticleSystemGotoSleep SleepHandler
		{
			get
			{
				return m_SleepHandler;
			}
			set
			{
				m_SleepHandler = value;
			}
		}
		
		[AdvancedInspector.Group("生命周期配置", 1)]
		[AdvancedInspector.Descriptor("是否循环")]
		[SerializeField]
		public bool Loop;

		[AdvancedInspector.Group("生命周期配置", 1)]
		[AdvancedInspector.Descriptor("粒子的生命周期,默认5秒以防没有设置")]
		[SerializeField]
		public float Lifetime = 2f;

		[AdvancedInspector.Group("播放配置", 1)]
		[AdvancedInspector.Descriptor("延时播放的时间")]
		[SerializeField]
		public float StartDelay = 0f;

		[AdvancedInspector.Group("睡眠配置", 1)]
		[AdvancedInspector.Descriptor("进入睡眠的时间")]
		[SerializeField]
		public float SleepDelay = 0.5f;

		[AdvancedInspector.Group("粒子配置", 1)]
		[AdvancedInspector.Descriptor("是否带有拖尾")]
		[SerializeField]
		public bool HasTrailRenderer = false;

        public LineRendererAnimation[] m_LineRendererAnimation;
        public bool mResetSort = false;
        public string mSortingLayerName;
        public int mSortingOrder;
		/// <summary>
		/// Wake state checked by Sleep and Wakeup and by subclasses such as the life controller's
		/// Update; OnRecycle resets it to eNone.
		/// </summary>
		protected AwakeState m_hasAwake;

		protected TrailRenderer[] m_TrailRenderers;
		protected virtual void Awake()
		{
			// The subclasses here override Awake without calling this, so the error appears only
			// for a subclass that keeps this implementation.
			Debug.LogErrorFormat("this is a base class");
		}
		public abstract void DOWakeup(bool isRespawn = false);
		public virtual void Sleep()
		{
			if (m_hasAwake == AwakeState.eSleep)
			{
				return;
			}
			m_hasAwake = AwakeState.eSleep;
			DOSleep();
		}
		protected virtual void DOSleep()
		{
			DOSleepSelf();
		}

		[AdvancedInspector.Inspect]
		[AdvancedInspector.Group("睡眠配置", 1)]
		[AdvancedInspector.Descriptor("睡眠")]
		public void DoSleepTest()
		{
			TestSleep = true;
			Sleep();
		}
        //模块重置排序
		public void ResetSortInfo(string sortLayerName,int sortOrder)
		{
			mResetSort = true;
			mSortingLayerName = sortLayerName;
			mSortingOrder = sortOrder;
		}


        private void SetEnableCall(ParticleSystemController par)
        {
            par.gameObject.SetActive(false);
        }

		public void Wakeup(bool isRespawn = false)
		{
			// isRespawn forces a full wake even when the effect is already awake; otherwise a
			// second Wakeup only logs a warning.
			if (!isRespawn && m_hasAwake == AwakeState.eAwake)
			{
				Debug.LogWarningFormat("{0} has already awaken", name);
				return;
			}
			m_hasAwake = AwakeState.eAwake;
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}

			DOWakeup(isRespawn);

            if (mResetSort)
            {
                if (gameObject.activeSelf)
                {
                    // Includes inactive children, so renderers that are switched on later still
                    // carry the override.
                    Renderer[] rendererList = this.GetComponentsInChildren<Renderer>(true);
                    for (int i = 0; i < rendererList.Length; i++)
                    {
                        rendererList[i].sortingLayerName = mSortingLayerName;
                        rendererList[i].sortingOrder = mSortingOrder;
                    }
                }
            }
            for(int i = 0;i < m_LineRendererAnimation.Length; i++)
            {
                m_LineRendererAnimation[i].Wakeup();
            }
		}
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Group("初始化", 1)]
		[AdvancedInspector.Descriptor("初始化粒子配置")]
		public void DoInitEditor()
		{
			InitEditor();
		}

		public virtual void DOSleepSelf()
		{
			enabled = false;
			if (m_SleepHandler != null)
			{
				m_SleepHandler(this);
			}
			else
			{
				EffectObjectBase effectBase = GetComponentInParent<EffectObjectBase>();
				if (effectBase != null)
				{
					effectBase.DestroyEffect();
				}
				else
				{
					PoolSystem.PooledAsset pooledAsset = GetComponent<PoolSystem.PooledAsset>();
					if (pooledAsset != null)
					{
                        pooledAsset.Despawn();
					}
					else
					{
						CloneUtility.DestoryGameObject(gameObject);
					}
				}
			}
		}

		public virtual void InitEditor()
		{
		}
		public virtual void Pause()
		{
		}
		public virtual void Resume()
		{
		}

		public void Kill()
		{
			// Detaching while keeping world position means destroying the old parent doesn't take
			// this object with it. With a positive SleepDelay, DOSleep runs without updating the
			// wake state, and the object is destroyed SleepDelay seconds later, for example 0.5
			// seconds by default.
			transform.SetParent(null, true);
			if (SleepDelay > 0f)
			{
				DOSleep();
				Destroy(gameObject, SleepDelay);
			}
			else
			{
				Destroy(gameObject);
			}
		}
		public void SetSystemActive(bool active)
		{
            gameObject.SetActive(active);
			if (HasTrailRenderer)
			{
				// Trail renderers are looked up once and cached on first use.
				if (m_TrailRenderers == null)
				{
					m_TrailRenderers = GetComponentsInChildren<TrailRenderer>();
				}

				for (int i = 0; i < m_TrailRenderers.Length; i++)
				{
					m_TrailRenderers[i].Clear();
				}
			}
		}

		/// <summary>
		/// Clearing the handler keeps a recycled instance from calling back into its previous
		/// owner.
		/// </summary>
		public void OnRecycle()
		{
			m_hasAwake = AwakeState.eNone;
			m_SleepHandler = null;

			if (HasTrailRenderer)
			{
				if (m_TrailRenderers == null)
				{
					m_TrailRenderers = GetComponentsInChildren<TrailRenderer>();
				}

				for (int i = 0; i < m_TrailRenderers.Length; i++)
				{
					m_TrailRenderers[i].Clear();
				}
			}
		}

		public virtual void SetCurrentLifeTime(float time)
		{
			Lifetime = time;
		}
	}
}
