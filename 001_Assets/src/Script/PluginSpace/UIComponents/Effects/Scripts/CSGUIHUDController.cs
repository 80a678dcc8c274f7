/*
 * Animates floating HUD text or an image that tracks a point in the 3D map. WorldPosition is kept
 * in map world space, and each frame it is projected through the map camera to the screen and back
 * out through the UI camera to place this UI element. Setup runs SetBornPosition, then
 * SetDirection, then SetText and StartTween. Update then counts down two independent delays: after
 * FlowDelay the anchor drifts for FlowLife seconds, and after FadeOutDelay the color fades until
 * the instance despawns to its pool. Nothing moves while either camera is missing.
 */
using UnityEngine;
using PoolSystem;
using DG.Tweening;
using UnityEngine.UI;
using AdvancedInspector;
using GameState;
using System.Collections.Generic;
using Priveza;
using System.Text;

namespace VELNOZO
{
	public class CSGUIHUDController : HUDPooledAsset
	{
		internal RectTransform this_rectTransform;

		[Inspect]
		internal void TestTween()
		{
			// Inspector action: picks a random vector in the unit cube, normalizes it and replays
			// the tween along it.
			Vector3 randomDir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f),Random.Range(-1.0f, 1.0f));
			SetDirection(randomDir.normalized);
			StartTween();
		}

		[SerializeField]
		public Color BaseColor = Color.white;

		/// <summary>
		/// Map world-space anchor of this element; _Update converts it to a UI position every
		/// frame.
		/// </summary>
		protected Vector3 WorldPosition;
		
		[SerializeField]
		public UnityEngine.UI.Text HUDText;

		[SerializeField]
		public UnityEngine.UI.Image HUDImage;

		public RectTransform TweenTransform;

		[Group("Flow")]
		[SerializeField]
		public float FlowVel = 5;
		
		[Group("Flow")]
		[SerializeField]
		public float Gravity = -1;
		
		[Group("Flow")]
		[SerializeField]
		public float FlowDelay = 1;
		
		[Group("Flow")]
		[SerializeField]
		public float FlowLife = 0;
		
		[Group("Flow")]
		[SerializeField]
		public float FlowAngle = 45;
		
		protected float Delta = 0;

		protected float FadeUpDelta = 0;
		
		/// <summary>
		/// +1 or -1 from the direction's camera-space x; it chooses which side the fixed flow and
		/// punch angles tilt toward.
		/// </summary>
		private float Sign = 1;
		[Group("Fade")]
		[SerializeField]
		public float FadeOutSpeed = 1;
		
		[Group("Fade")]
		[SerializeField]
		public float FadeOutDelay = 1;
		
		[Group("Fade")]
		[SerializeField]
		public bool FadeUp = false;
		
		[Group("Fade")]
		[SerializeField]
		public float FadeUpSpeed = 100;
		
		protected float _mFadeOutDelayValue = 0;
		
		protected float _mFlowDelayValue = 0;
		
		protected float _mFlowLifeValue = 0;
		
		protected float _mFadeLife = 0;
		
		[Group("Punch Scale")]
		[SerializeField]
		public float PunchScaleDuration = 1;
		
		[Group("Punch Scale")]
		[SerializeField]
		public Vector3 PunchScaleValue;
		
		[Group("Punch Scale")]
		[SerializeField]
		public int PunchVibrato = 10;
		
		[Group("Punch Scale")]
		[SerializeField]
		public float PunchElasticity = 1;
		
		[Group("Punch Position")]
		[Inspect]
		[SerializeField]
		public float PunchMinPower = 0;
		
		[Group("Punch Position")]
		[Inspect]
		[SerializeField]
		public float PunchMaxPower = 0;
		
		[Group("Punch Position")]
		[Inspect]
		[SerializeField]
		public float RandomRange = 1.0f;
		
		[Group("Punch Position")]
		[Inspect]
		[SerializeField]
		public float PunchFixAngle = 45.0f;
		
		[Group("Punch Position")]
		[Inspect]
		[SerializeField]
		public bool isFixAngle = true;
		
		private bool IsPunch = false;
		
		internal virtual void StartTween()
		{
			if(!enabled)
				enabled =true;
			if (HUDImage != null)
				HUDImage.color = BaseColor;
			
			// _mFadeLife starts at 1 and is used directly as alpha, so with FadeOutSpeed 1 the
			// fade takes one second once FadeOutDelay has passed.
			_mFadeLife = 1;
			_mFadeOutDelayValue = FadeOutDelay;
			_mFlowDelayValue = FlowDelay;
			_mFlowLifeValue = FlowLife;
			
			// Kills any tween still running on TweenTransform so that a reused instance does not
			// stack punches.
			TweenTransform.DOKill(false);
			
			if (PunchScaleDuration > 0)
			{
				TweenTransform.localScale = Vector3.one;
				TweenTransform.DOPunchScale(PunchScaleValue, PunchScaleDuration, PunchVibrato, PunchElasticity);
			}
		}
		protected override void Awake()
		{
			this_rectTransform = GetComponent<RectTransform>();
			if (TweenTransform == null)
			{
				TweenTransform = this_rectTransform;
			}
		}
		
		protected override void OnDestroy()
		{
			TweenTransform.DOKill(false);
			base.OnDestroy();
		}
		
		public virtual void SetBornPosition(Vector3 pos)
		{
			WorldPosition = pos;
			Delta = 0;
			FadeUpDelta = 0;
		}
		
		private Vector3 FontDir;

		private Vector3 CurPos;

		/// <summary>
		/// SetBornPosition must come before this call, because it overwrites WorldPosition and
		/// would discard the punch offset added here. Without a map camera this returns early, and
		/// FontDir keeps its previous value.
		/// </summary>
		public virtual void SetDirection(Vector3 dir)
		{
			if (!GameFrame.hasMapCamera)
			{
				return;
			}
			IsPunch = false;
			//屏幕左右作为飘的参照
			dir = GameFrame.mainMapCamera.worldToCameraMatrix * dir;
			Sign = Mathf.Sign(dir.x);
			dir.y = -dir.z;
			dir.z = 0;
			
			if(PunchMinPower > 0)
			{
				if(isFixAngle)
				{
					// Fixed angle replaces the direction with up rotated by Sign times
					// -PunchFixAngle about z. For example, Sign 1 and 45 give about (0.71, 0.71,
					// 0), up and to the right.
					dir = Quaternion.AngleAxis(Sign * -PunchFixAngle, Vector3.forward) * Vector3.up;
				}
				Vector3 offset = Quaternion.AngleAxis((int)Random.Range(0, 360), Vector3.up) * Vector3.up;
				Vector3 dirOffset = offset * Random.Range(-RandomRange, RandomRange);
				// The punch displaces WorldPosition once, by a random power between PunchMinPower
				// and PunchMaxPower plus the random offset. PunchMinPower of 0 or below skips it.
				WorldPosition += dir * Random.Range(PunchMinPower, PunchMaxPower) + dirOffset;
			}
			
			FontDir = dir;
		}
		
		public void FlowUpdate()
		{
			if (_mFlowLifeValue <= 0)
				return;
			_mFlowLifeValue -= deltaTime;
			// Gravity is a constant term, not accumulated. With FlowVel 5, Gravity -1 and 0.02 s
			// frames, the anchor moves 0.08 units per frame.
			Delta = FlowVel * deltaTime + Gravity * deltaTime;
			if (!isFixAngle)
			{
				WorldPosition += FontDir * Delta;
			}
			else
			{
				// Fixed-angle flow ignores FontDir and moves along the map camera's up, tilted
				// FlowAngle toward Sign about the camera's forward axis.
				Vector3 dir = Quaternion.AngleAxis(Sign * -FlowAngle, GameFrame.mainMapCamera.transform.forward) * GameFrame.mainMapCamera.transform.up;
				WorldPosition +=  dir * Delta;
			}
		}
		
		public  void DeSpawnUpdate()
		{
			_mFadeLife -= deltaTime * FadeOutSpeed;
			Color c = BaseColor;
			c.a = Mathf.Max(_mFadeLife, 0);
			// Despawns only once the fade life goes negative and a spawn pool is attached; without
			// a pool the element stays at alpha 0.
			if (_mFadeLife < 0 && mSpawnPool != null)
			{
				Despawn();
				return;
			}
			if (HUDText != null)
			{
				HUDText.color = c;
			}
			if (HUDImage != null)
			{
				HUDImage.color = c;
			}
			
			if(FadeUp && isFixAngle)
			{
				// The anchor is projected into UI-camera world space, lifted FadeUpSpeed units per
				// second in y, then projected back to map world space. The round trip keeps the
				// screen depth.
				Vector3 pos = GameFrame.mainMapCamera.WorldToScreenPoint(WorldPosition);
				pos = GameFrame.UICamera.ScreenToWorldPoint(pos);
				FadeUpDelta = FadeUpSpeed * deltaTime;
				pos.y += FadeUpDelta;
				WorldPosition = pos;
				WorldPosition = GameFrame.UICamera.WorldToScreenPoint(WorldPosition);
				WorldPosition = GameFrame.mainMapCamera.ScreenToWorldPoint(WorldPosition);
			}
		}
		
		private float deltaTime;

        public virtual void Update()
        {                   
			// Cached once per frame, because FlowUpdate and DeSpawnUpdate read this field rather
			// than Time.deltaTime.
			deltaTime = Time.deltaTime;
			_Update ();
		}

		public void _Update()
		{
			if (!GameFrame.hasMapCamera || !GameFrame.hasUICamera)
			{
				return;
			}
			_mFlowDelayValue -= deltaTime;
			if (_mFlowDelayValue < 0)
			{
				FlowUpdate();
			}
			_mFadeOutDelayValue -= deltaTime;
			if (_mFadeOutDelayValue < 0)
			{
				DeSpawnUpdate();
			}
			var screenPos = GameFrame.mainMapCamera.WorldToScreenPoint(WorldPosition);
            screenPos = GameFrame.UICamera.ScreenToWorldPoint(screenPos);
            // The world position is set first, then local z is zeroed so the element stays on its
            // parent's plane.
            transform.position =new Vector3( screenPos.x, screenPos.y, screenPos.z);
            Vector3 localPos = transform.localPosition;
			localPos.z = 0;
			transform.localPosition = localPos;
        }
		
		public virtual void SetText(string text)
		{
			if (HUDText != null)
			{
				HUDText.color = BaseColor;
				// Every character of the text must be a key in CharRemapping, since the dictionary
				// indexer throws on a missing key.
				if (CharRemapping != null)
				{
					stringBuilder.Length = 0;
					for (int i = 0; i < text.Length; ++i)
					{
						stringBuilder.Append(CharRemapping[text[i]]);
					}
					text = stringBuilder.ToString();
				}
				HUDText.text = text;
			}
			
		}
		
		
		/// <summary>
		/// Static and shared by every instance; SetText clears it before each use.
		/// </summary>
		public static StringBuilder stringBuilder = new StringBuilder();
		
		internal Dictionary<char, char> CharRemapping;
		
		public override void Despawn()
		{
			if (HUDText != null)
			{
				HUDText.text = string.Empty;
			}
			TweenTransform.DOKill(false);
			// Disabling stops Update until StartTween enables the component again.
			enabled = false;
			base.Despawn();
		}
		
	}
}
