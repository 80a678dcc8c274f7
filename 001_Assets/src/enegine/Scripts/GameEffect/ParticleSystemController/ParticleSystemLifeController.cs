/*
 * Sleeps an effect after a fixed lifetime. DOWakeup resets the timer and enables Update only for
 * non-looping effects, and Update calls Sleep once the elapsed time passes Lifetime.
 */
using UnityEngine;
namespace GameEffects
{
	public class ParticleSystemLifeController : ParticleSystemController
	{
		protected float LifetimePassed;
		public override void InitEditor()
		{
			base.InitEditor();
			Loop = false;
			Lifetime = 0f;

			ParticleSystem[] system = gameObject.GetComponents<ParticleSystem>();
			if (system == null || system.Length == 0)
			{
				system = gameObject.GetComponentsInChildren<ParticleSystem>();
			}

			if (system.Length == 0)
			{
				Lifetime = 0;
				Loop = true;
			}
			else
			{

				foreach (ParticleSystem p in system)
				{
					if (p.main.loop)
					{
						Lifetime = 0;
						Loop = true;
					}
                    else
                    {
                        // A looping system zeroes Lifetime and sets Loop, but a later non-looping
                        // one can raise it again. For example, systems of 1.5 s with a 0.2 s delay
                        // and of 1.0 s end at 1.7 + 0.1 = 1.8.
                        float d = p.duration + p.startDelay;
                        if (d > Lifetime)
                        {
                            Lifetime = d;
                        }
                    }
				}
				Lifetime += 0.1f;
			}
		}

		private void Update()
		{
			if (Lifetime < float.Epsilon || m_hasAwake != AwakeState.eAwake)
			{
				return;
			}
			LifetimePassed += Time.deltaTime;
			if (LifetimePassed > Lifetime)
			{
				Sleep();
			}
		}

		protected override void Awake()
		{
            // fix bug 沉睡中的粒子需要不能执行update
			enabled = false;
		}

		public override void DOWakeup(bool isRespawn)
		{
			LifetimePassed = 0f;
			enabled = !Loop;
		}
	}
}
