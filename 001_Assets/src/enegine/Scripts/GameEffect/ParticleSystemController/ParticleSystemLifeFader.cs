/*
 * Extends the looping controller so that looping particle systems stop emitting when sleep begins,
 * letting live particles play out during the sleep delay. AutoFetchFadeout, run from InitEditor,
 * collects the looping systems on this object, or on its children when it has none. DOSleep then
 * pauses them after starting the delayed sleep, and DOWakeup resumes their emission and restarts
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace GameEffects
{
	public class ParticleSystemLifeFader : ParticleSystemLoopController
	{
		protected List<Color> OriginAlpha;
		[AdvancedInspector.Group("睡眠配置", 1)]
		[AdvancedInspector.Descriptor("睡眠时停止发射的粒子")]
		[SerializeField]
		protected List<ParticleSystem> StopEmission = new List<ParticleSystem>();
		protected Coroutine FadeoutCoroutine;

		public override void InitEditor()
		{
			base.InitEditor();
			AutoFetchFadeout();
		}

		public void AutoFetchFadeout()
		{
			StopEmission = new List<ParticleSystem>();

			ParticleSystem[] system = gameObject.GetComponents<ParticleSystem>();
			if (system == null || system.Length == 0)
			{
				system = gameObject.GetComponentsInChildren<ParticleSystem>();
			}
			for (int i = 0; i < system.Length; i++)
			{
				ParticleSystem p = system[i];
				if (p.main.loop)
				{
					// Only systems that are looping at fetch time are collected; since Pause
					// clears their loop flag, refetching during sleep would miss them.
					StopEmission.Add(p);
				}
			}
		}

		protected override void Awake()
		{
			bool hasAwake = false;
			if (StopEmission.Count > 0)
			{
				hasAwake = true;
			}
		}

		[HideInInspector]
		protected override void DOSleep()
		{
			base.DOSleep();
            Pause();
		}

		public override void Pause()
		{
			for (int i = 0; i < StopEmission.Count; i++)
			{
				var p = StopEmission[i];
				if (p != null)
				{
				    var emission = p.emission;
                    emission.enabled = false;
                    var main = p.main;
                    main.loop = false;
				}
			}
		}

        public override void Resume()
        {
            for (int i = 0; i < StopEmission.Count; i++)
            {
                var p = StopEmission[i];
                if (p != null)
                {
                    var emission = p.emission;
                    emission.enabled = true;
                    // Play(true) restarts the system and its children, so the effect is visible
                    // again right after waking.
                    p.loop = true;
                    p.Play(true);
                }
            }
        }

        public override void DOWakeup(bool flag)
        {
            base.DOWakeup(flag);
            Resume();
        }
		protected override void KillAllCoroutines()
		{
			if (FadeoutCoroutine != null)
			{
				StopCoroutine(FadeoutCoroutine);
				FadeoutCoroutine = null;
			}
			base.KillAllCoroutines();
		}
	}
}
