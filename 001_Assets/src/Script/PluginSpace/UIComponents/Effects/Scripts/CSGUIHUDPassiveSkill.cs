/*
 * Shows a passive skill's name and icon as a pop-up in local UI space. It replaces the base
 * class's world-projected flow with a DOTween sequence and leaves Update empty. SetText looks up
 * the skill by numeric id, and the skill's textFlow picks the icon and the one visible name style.
 * StartTween places the element at a random point around the spawn center at _initScale, then
 * plays a sequence that shrinks it to 1, moves it to a random end point, and fades the canvas
 * group out, despawning when the fade ends.
 */
using UnityEngine;
using System;
using PoolSystem;
using DG.Tweening;
using UnityEngine.UI;
using AdvancedInspector;
using Priveza;
using System.Collections.Generic;
using GameState;
using ConfigData;
using TMPro;

namespace VELNOZO
{
	//被动技能飘字
	public class CSGUIHUDPassiveSkill : CSGUIHUDController
	{
		private enum FlowType
		{
			Add = 1,
			Sub,
		}
		
		[SerializeField]
		[AdvancedInspector.Group("初始配置",1)]
		[Descriptor(Name = "Canvas Group")]
		private CanvasGroup _canvasGroup;
		
		[SerializeField]
		[AdvancedInspector.Group("初始配置",1)]
		[Descriptor(Name = "图标")]
		private Image _iconImg;
		
		[SerializeField]
		[AdvancedInspector.Group("初始配置",1)]
		[Descriptor(Name = "技能名称样式列表")]
		private List<TextMeshProUGUI> _txtMeshProList = new List<TextMeshProUGUI>();
		
		[SerializeField]
		[AdvancedInspector.Group("初始配置",1)]
		[Descriptor(Name = "图标名称")]
		private string _iconName = "skillFlow_";
		
		[SerializeField]
		[AdvancedInspector.Group("初始配置",1)]
		[Descriptor(Name = "出生大小")]
		private float _initScale = 2.5f;
		
		[SerializeField]
		[AdvancedInspector.Group("出生与消失配置",2)]
		[Descriptor(Name = "出生坐标范围中点")]
		private Vector3 _bornCenterPos = new Vector3(-150.0f, -90.0f, 0.0f);
		
		[SerializeField]
		[AdvancedInspector.Group("出生与消失配置",2)]
		[Descriptor(Name = "出生随机x,y半径（x轴,y轴）")]
		private Vector2 _bornPosRange = new Vector2(50, 50);
		
		[SerializeField]
		[AdvancedInspector.Group("出生与消失配置",2)]
		[Descriptor(Name = "x轴偏移随机范围（min,max）")]
		private Vector2 _offsetXRange = new Vector2(50, 150);
		
		[SerializeField]
		[AdvancedInspector.Group("出生与消失配置",2)]
		[Descriptor(Name = "y轴偏移随机范围（min,max）")]
		private Vector2 _offsetYRange = new Vector2(50, 150);
		
		[SerializeField]
		[AdvancedInspector.Group("动画",3)]
		[Descriptor(Name = "缩放时间")]
		private float _scaleDuration = 0.3f;
		
		[SerializeField]
		[AdvancedInspector.Group("动画",3)]
		[Descriptor(Name = "移动时间")]
		private float _moveDuration = 0.7f;
		
		[SerializeField]
		[AdvancedInspector.Group("动画",3)]
		[Descriptor(Name = "消失时间")]
		private float _fadeDuration = 0.1f;
		
		[SerializeField]
		[AdvancedInspector.Group("动画",3)]
		[Descriptor(Name = "x轴动画飘动类型")]
		private FlowType _flowXType = FlowType.Sub;
		
		[SerializeField]
		[AdvancedInspector.Group("动画",3)]
		[Descriptor(Name = "y轴动画飘动类型")]
		private FlowType _flowYType = FlowType.Sub;
		
		/// <summary>
		/// Kept empty so the base camera projection and countdowns never move this element.
		/// </summary>
		public override void Update()
		{        
			
		}
		
		internal override void StartTween()
		{
			Reset();	
			PackSequence();		
		}
		
		public override void SetText(string text)
		{
			int skillId;
			// The text is parsed as a skill id; non-numeric text or an unknown skill leaves the
			// display unchanged.
			if(int.TryParse(text, out skillId))
			{
				skillconfig skill = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(skillId, true);
				if(null == skill)
				{
					return;
				}
				int flowIndex = skill.textFlow;			
				if(null != _iconImg)
				{
					VELNOZOImage csImg =_iconImg.GetComponent<VELNOZOImage>();			
					// The icon name is _iconName followed by textFlow, for example skillFlow_3 for
					// textFlow 3. A textFlow of 0 or below sets no icon.
					if(null != csImg && null != _iconName && 0 < flowIndex)
					{
						csImg.SetIcon(String.Format("{0}{1}", _iconName, flowIndex));
					}
				}			
				for(int i = 0; i < _txtMeshProList.Count; i ++)
				{				
					TextMeshProUGUI txtMeshPro = _txtMeshProList[i];
					if(null != txtMeshPro)
					{
						// textFlow selects one style by 1-based position: textFlow 2 shows only
						// the second list entry with the skill name and hides the rest. Values
						// outside the list hide them all.
						if(flowIndex == i + 1)
						{
							txtMeshPro.text = skill.name;
						}
						
						txtMeshPro.gameObject.SetActive(flowIndex == i + 1);
					}			
				}		
			}
		}
		
		public override void SetBornPosition(Vector3 pos)
		{
			// Vector3.zero keeps the current center. Any other position replaces _bornCenterPos,
			// so later spawns of this instance reuse it.
			if(Vector3.zero == pos)
			{
				return;
			}		
			_bornCenterPos = pos;
		}
		
		public override void SetDirection(Vector3 dir)
        { }
		
		//随机出生坐标,随机出生坐标出生之后会马上走一些像素，取出生坐标缩放之前的位置
		private Vector3 RandomBornPos()
		{			
			// With center (-150, -90) and radius (50, 50), x falls in -200..-100 and y in
			// -140..-40.
			float x = UnityEngine.Random.Range(-_bornPosRange.x, _bornPosRange.x);
			float y = UnityEngine.Random.Range(-_bornPosRange.y, _bornPosRange.y);
			Vector3 bornPos = _bornCenterPos + new Vector3(x, y, 0);		
			return bornPos;
		}
		
		//随机消失坐标
		private Vector3 RandomDiePos(Vector3 bornPos)
		{		
			float x = UnityEngine.Random.Range(_offsetXRange.x, _offsetXRange.y);
			float y = 0;		
			// An x offset smaller than the born x radius adds the born y radius to the y range.
			// For example, radius 50 with x offset 40 draws y from 100 to 200 instead of 50 to
			// 150.
			if(_bornPosRange.x > x)
			{
				float min = _offsetYRange.x + _bornPosRange.y;
				float max = _offsetYRange.y + _bornPosRange.y;
				y = UnityEngine.Random.Range(min, max);
			}
			else
			{
				y = UnityEngine.Random.Range(_offsetYRange.x, _offsetYRange.y);
			}
			float flowX = _flowXType == FlowType.Add ? 1 : -1;
			float flowY = _flowYType == FlowType.Add ? 1 : -1;
			x = bornPos.x + flowX * x;
			y = bornPos.y	+ flowY * y;
			Vector3 diePos = new Vector3(x, y, 0);		
			return diePos;
		}
		
		//初始化参数
		private void Reset()
		{
			// Reset sets position and scale on transform while the sequence tweens TweenTransform;
			// they are the same object when no separate TweenTransform is assigned.
			transform.localPosition = RandomBornPos();
			transform.localScale = Vector3.one * _initScale;
			//透明度
			if(null != _canvasGroup)
			{
				_canvasGroup.alpha = 1f;
			}
		}
		
		//销毁
		private void SeqComplete()
		{
			Despawn();		
		}
		
		//缩放、移动、渐变
		private void PackSequence()
		{
			if(null == _canvasGroup)
			{
				// Without a canvas group there is no fade to finish the sequence, so the element
				// despawns at once.
				SeqComplete();
				return;
			}
			
			// Scale, move and fade run one after another, 1.1 s with defaults (0.3 + 0.7 + 0.1).
			// The move target comes from the born position Reset has just set, so Reset must run
			// first.
			Tween tTween = TweenTransform.DOScale(1 , _scaleDuration).SetEase(Ease.OutBack);
			
			//			 这里使用相对坐标而不是绝对坐标
			
			Tween mTween = TweenTransform.DOLocalMove(RandomDiePos(TweenTransform.localPosition), _moveDuration, false);
			// Completion of the fade is the sequence's only despawn path.
			Tween aTween = _canvasGroup.DOFade(0.0f, _fadeDuration).OnComplete(SeqComplete);
			
			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(tTween);
			mySequence.Append(mTween);
			mySequence.Append(aTween);
			mySequence.SetAutoKill(true);
		}
	}
}
