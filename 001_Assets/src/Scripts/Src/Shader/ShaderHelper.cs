/*
 * Caches Unity shader property IDs in static properties and toggles two global shader keywords
 * that select effect tiers. Initialize must run before the ID properties are read, since each
 * stays 0 until then. It also applies scene level 1, which enables the mid keyword, and reapplies
 * the current high-effect flag.
 */
using Framework;
using UnityEngine;

namespace CustomShaders
{
	public static class ShaderHelper
	{
		#region propertys
		/// <summary>
		/// These hold integer IDs from Shader.PropertyToID, so material values can be set without
		/// string lookups.
		/// </summary>
		public static int _MainTex { get; private set; }
		//通用属性
		//闪白
		public static int _Flash { get; private set; }
		public static int _ZTest { get; private set; }
		public static int _Alpha { get; private set; }

		public static int _DissolvePercent { get; private set; }
		public static int _Intensity { get; private set; }
		public static int _MaskClip { get; private set; }
		public static int _NoiseTex { get; private set; }

		public static int _EdgeColor { get; private set; }
		public static int _EdgeWidth { get; private set; }

		public static int _TintColor { get; private set; }

		public static int _RimWidth { get; private set; }
		public static int _RimColor { get; private set; }
		public static int _RimPower { get; private set; }

		public static int _Color { get; private set; }

		/// <summary>
		/// Reads the noise texture from the EntityStaticPrefabs singleton on every access.
		/// </summary>
		public static Texture2D Texture2D_Reapper_Noise
		{
			get
			{
				return EntityStaticPrefabs.Instance.Texture2D_Reapper_Noise;
			}
		}

		#endregion

		//0:低画质,1:中画质,2:高画质
		public static int SceneShaderDetialLevel = -1;
		/// <summary>
		/// The IsHighEffect setter changes only this field and leaves the keyword alone, while
		/// EnableHighEffectModel updates both.
		/// </summary>
		static bool _isHighEffect = false;

		//是否是高画质的shader,高画质的shader才有五彩特效
		public static bool IsHighEffect
		{
			get
			{
				return _isHighEffect;
			}
			set
			{
				_isHighEffect = value;
			}
		}

		public static string _HighEffectKey = "_HIGH";
		public static string _MidEffectKey = "_MID";
		public static void Initialize()
		{
			_MainTex = Shader.PropertyToID("_MainTex");
			_Flash = Shader.PropertyToID("_Flash");
			_ZTest = Shader.PropertyToID("_ZTest");
			_Alpha = Shader.PropertyToID("_Alpha");
			_Intensity = Shader.PropertyToID("_Intensity");
			_MaskClip = Shader.PropertyToID("_MaskClip");
			_DissolvePercent = Shader.PropertyToID("_DissolvePercent");
			_NoiseTex = Shader.PropertyToID("_NoiseTex");

			_EdgeColor = Shader.PropertyToID("_EdgeColor");
			_EdgeWidth = Shader.PropertyToID("_EdgeWidth");

			_TintColor = Shader.PropertyToID("_TintColor");

			_RimWidth = Shader.PropertyToID("_RimWidth");
			_RimColor = Shader.PropertyToID("_RimColor");
			_RimPower = Shader.PropertyToID("_RimPower");

			_Color = Shader.PropertyToID("_Color");

			SetSceneShaderDetialLevel(1);
			EnableHighEffectModel(_isHighEffect);


		}



		/// <summary>
		/// Stores the flag, enables or disables the global high keyword to match, and returns the
		/// flag.
		/// </summary>
		public static bool EnableHighEffectModel(bool highEffect)
		{

			_isHighEffect = highEffect;

			if (highEffect == true)
			{
				Shader.EnableKeyword(_HighEffectKey);
			}
			else
			{
				Shader.DisableKeyword(_HighEffectKey);
			}

			return _isHighEffect;

		}

		public static void SetSceneShaderDetialLevel(int level)
		{
			// A repeated level is ignored. Any level above 0, such as 1 or 2, enables the mid
			// keyword, and 0 or below disables it.
			if (SceneShaderDetialLevel == level)
			{
				return;
			}

			SceneShaderDetialLevel = level;

			if (SceneShaderDetialLevel > 0)
			{
				Shader.EnableKeyword(_MidEffectKey);
			}
			else
			{
				Shader.DisableKeyword(_MidEffectKey);
			}
		}
	}
}
