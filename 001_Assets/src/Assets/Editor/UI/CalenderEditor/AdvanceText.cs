/*
 * Shows one floating text label and plays a three-stage DOTween animation on it. Create
 * instantiates a prefab under a parent and calls Init. Init calls TextReset, which places the
 * label, sets its scale and alpha and shows only the indexed text. StartTween builds the sequence,
 * and at the end it sets a completion flag that callers read through IsSeqCompelte. SeqReset
 * clears that flag and resets the label, so one instance can play again.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO {
	public class AdvanceText : MonoBehaviour
	{
	#region 特效设置 及面板参数设置
		#region 面板初始
		/// <summary>
		/// If this is null, PackSequence plays nothing and marks the sequence complete at once.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("初始配置", 0), AdvancedInspector.Descriptor(Name = "画布组")]
		public CanvasGroup _canvasGroup;

		/// <summary>
		/// TextReset shows only the entry at the given index and hides every other entry.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("初始配置", 0), AdvancedInspector.Descriptor(Name = "飘字文本列表(TextMeshPro)")]
		public List<TextMeshProUGUI> _txtMeshProList = new List<TextMeshProUGUI>();

		/// <summary>
		/// TextReset applies this scale, and the first stage scales down from it to _scale1Val.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("初始配置", 0), AdvancedInspector.Descriptor(Name = "初始大小")]
		public float _initScale = 2;
		#endregion
		#region 动画段1
		/// <summary>
		/// Each stage's time is multiplied by speedRatio, so a ratio of 2 turns 0.3s into 0.6s: a
		/// ratio above 1 slows the animation.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("第一阶段动画", 1), AdvancedInspector.Descriptor(Name = "时间")]
		public float _tweenerTime1 = 0.3f;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第一阶段动画", 1), AdvancedInspector.Descriptor(Name = "Y轴移动值")]
		public float _move1Y = 20;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第一阶段动画", 1), AdvancedInspector.Descriptor(Name = "移动效果类型")]
		public Ease _move1Ease = Ease.OutQuad;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第一阶段动画", 1), AdvancedInspector.Descriptor(Name = "缩放到的值")]
		public float _scale1Val = 1;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第一阶段动画", 1), AdvancedInspector.Descriptor(Name = "缩放效果类型")]
		public Ease _scale1Ease = Ease.InExpo;
		#endregion
		#region 动画段2
		[AdvancedInspector.Inspect, AdvancedInspector.Group("第二阶段动画", 2), AdvancedInspector.Descriptor(Name = "时间")]
		public float _tweenerTime2 = 0.4f;

		/// <summary>
		/// The end point is the position when PackSequence runs plus this offset, not the position
		/// after stage 1. With the defaults, stage 1 rises 20 and stage 2 ends 80 above the start,
		/// so it adds only 60 more.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("第二阶段动画", 2), AdvancedInspector.Descriptor(Name = "相对初始位置移动值")]
		public Vector3 move2Vec = new Vector3(10, 80, 0);

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第二阶段动画", 2), AdvancedInspector.Descriptor(Name = "移动效果类型")]
		public Ease _move2Ease = Ease.Linear;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第二阶段动画", 2), AdvancedInspector.Descriptor(Name = "缩放到的值")]
		public float _scale2Val = 0.8f;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第二阶段动画", 2), AdvancedInspector.Descriptor(Name = "渐隐到的值")]
		public float _fade2Val = 0.5f;

		#endregion
		#region 动画段3
		[AdvancedInspector.Inspect, AdvancedInspector.Group("第三阶段动画", 3), AdvancedInspector.Descriptor(Name = "时间")]
		public float _tweenerTime3 = 0.4f;

		/// <summary>
		/// This offset is also taken from the position before stage 1, not from where stage 2 ends.
		/// </summary>
		[AdvancedInspector.Inspect, AdvancedInspector.Group("第三阶段动画", 3), AdvancedInspector.Descriptor(Name = "相对初始位置移动值")]
		public Vector3 move3Vec = new Vector3(40, 90, 0);

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第三阶段动画", 3), AdvancedInspector.Descriptor(Name = "缩放到的值")]
		public float _scale3Val = 0.6f;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第三阶段动画", 3), AdvancedInspector.Descriptor(Name = "缩放效果类型")]
		public Ease _scale3Ease = Ease.Linear;

		[AdvancedInspector.Inspect, AdvancedInspector.Group("第三阶段动画", 3), AdvancedInspector.Descriptor(Name = "渐隐到的值")]
		public float _fade3Val;
		#endregion
	#endregion

		// 出生位置
		private Vector3 _initPos = Vector3.zero;

		// 是否已过期
		private bool _isComplete = false;

		// 文本下标
		private int _textIndex = 0;

		// --------------------------------------------------
		private void Awake()
		{
		}

		// --------------------------------------------------
		private void OnDestroy()
		{
		}

		// 创建
		public static AdvanceText Create(RectTransform parent, GameObject prefab, string msg, Vector3 pos, int index = 0)
		{
			// 实例化
			GameObject uiTextGameObj = GameObject.Instantiate(prefab);
			// worldPositionStays false keeps the prefab's local values until TextReset overwrites
			// them.
			uiTextGameObj.transform.SetParent(parent, false);
			// The prefab must carry an AdvanceText; otherwise this is null and Init throws a
			// NullReferenceException.
			AdvanceText advanceText = uiTextGameObj.GetComponent<AdvanceText>();
			advanceText.Init(msg, pos, index);
			return advanceText;
		}

		/// <summary>
		/// 外部初始化函数
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="pos"></param>
		/// <param name="index"></param>
		public void Init(string msg, Vector3 pos, int index = 0)
		{
			TextReset(msg, pos, index);
		}

		/// <summary>
		/// 设置出生位置
		/// </summary>
		/// <param name="pos"></param>
		public void SetBornPos(Vector3 pos)
		{
			this._initPos = pos;
		}

		/// <summary>
		/// 是否序列播放完毕
		/// </summary>
		/// <returns>Bool</returns>
		public bool IsSeqCompelte()
		{
			return _isComplete;
		}

		/// <summary>
		/// 序列重置
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="pos"></param>
		/// <param name="index"></param>
		public void SeqReset(string msg, Vector3 pos, int index = 0)
		{
			// Clearing the flag first makes a reused label read as incomplete until its new
			// sequence ends.
			_isComplete = false;
			TextReset(msg, pos, index);
		}

		/// <summary>
		/// 动画开始
		/// </summary>
		/// <param name="speedRatio">速率系数</param>
		public void StartTween(float speedRatio = 1f)
		{
			PackSequence(speedRatio);
		}

		/// <summary>
		/// 文本初始化（位置，缩放，画布渐隐值，显示哪个文本）
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="pos"></param>
		/// <param name="index"></param>
		public void TextReset(string msg, Vector3 pos, int index = 0)
		{
			_initPos = pos;
			transform.localPosition = pos;
			transform.localScale = Vector3.one * _initScale;
			if (null != _canvasGroup)
			{
				// A previous run faded the group, so alpha must go back to 1 before the label is
				// shown again.
				_canvasGroup.alpha = 1;
			}

			// If the index is outside the list, every text is hidden and msg is never assigned.
			for (int i = 0; i < _txtMeshProList.Count; ++i)
			{
				TextMeshProUGUI txt = _txtMeshProList[i];
				if (null != txt)
				{
					if (index == i)
					{
						txt.text = msg;
					}
					txt.gameObject.SetActive(index == i);
				}
			}
		}

		// 序列回调
		private void SeqCallBack()
		{
			_isComplete = true;
		}

		/// <summary>
		/// Dotween组合动画
		/// </summary>
		/// <param name="speedRatio">速率系数</param>
		private void PackSequence(float speedRatio = 1f)
		{
				if (null != _canvasGroup)
				{
					float tweenerTime1 = _tweenerTime1 * speedRatio;
					float tweenerTime2 = _tweenerTime2 * speedRatio;
					float tweenerTime3 = _tweenerTime3 * speedRatio;

					// Assumes the object has a RectTransform.
					RectTransform rtf = gameObject.GetComponent<RectTransform>();
					// 过程1: 文字显示-弹出
					Tweener tweener1 = rtf.DOLocalMoveY(rtf.localPosition.y + _move1Y, tweenerTime1).SetEase(_move1Ease);
					Tweener tweener2 = rtf.DOScale(_scale1Val, tweenerTime1).SetEase(_scale1Ease);
					// 过程2: 文字停留显示-上漂
					Tweener tweener3 = rtf.DOLocalMove(rtf.localPosition + move2Vec, tweenerTime2).SetEase(_move2Ease);
					Tweener tweener4 = rtf.DOScale(_scale2Val, tweenerTime2);
					Tweener tweener5 = _canvasGroup.DOFade(_fade2Val, tweenerTime2);
					// 过程3: 文字消失
					Tweener tweener6 = rtf.DOLocalMove(rtf.localPosition + move3Vec, tweenerTime3);
					Tweener tweener7 = rtf.DOScale(_scale3Val, tweenerTime3).SetEase(_scale3Ease);
					// The callback sits on the last stage's fade, so completion is reported after
					// stage 3 has finished.
					Tweener tweener8 = _canvasGroup.DOFade(_fade3Val, tweenerTime3).OnComplete(SeqCallBack);

					// 序列组合
					Sequence sequence = DOTween.Sequence();
					// Append starts a new stage after the previous one, and Join runs alongside
					// the last appended tween. With the defaults, the stages span 0–0.3s, 0.3–0.7s
					// and 0.7–1.1s.
					sequence.Append(tweener1);
					sequence.Join(tweener2);
					sequence.Append(tweener3);
					sequence.Join(tweener4);
					sequence.Join(tweener5);
					sequence.Append(tweener7);
					sequence.Join(tweener8);
					sequence.Join(tweener6);
					// The sequence is destroyed once it finishes, so each replay needs a new
					// StartTween call to build a fresh sequence.
					sequence.SetAutoKill();
				}
				else
				{
					// Without a canvas group, completion is reported at once, so code that polls
					// IsSeqCompelte does not wait forever.
					SeqCallBack();
				}
		}
	}
}
