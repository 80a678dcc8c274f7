/*
 * Keeps a list of child Image components beside sprite layout settings (character width, baseline
 * and horizontal alignment) on top of CSGUIHUDText. SetColor tints the active images, and
 * disabling the component hides all of them.
 */
using System.Collections.Generic;
using PoolSystem;
using UnityEngine;
using AdvancedInspector;
using UnityEngine.UI;
using Priveza;
using Rennolia;
using Rennolia.Game;
using TextAnchor = UnityEngine.TextAnchor;

namespace VELNOZO
{
	[AdvancedInspector.AdvancedInspector]
	public class CSGUIHUDSpriteText : CSGUIHUDText
	{
		public enum eAlignhorizontal
		{
			eLeft,
			eCenter,
		}

		[Inspect]
		[SerializeField]
		protected Transform SpritePrefab;

		protected List<UnityEngine.UI.Image> ChildImages = new List<UnityEngine.UI.Image>();

		[Inspect]
		[SerializeField]
		public int CharWidth = 36;

		[Inspect]
		[SerializeField]
		public float BaseLine = 25;

		[Inspect]
		public eAlignhorizontal mAlignhorizontal;

		private void Awake()
		{
			if(this_rectTransform == null)
			{
				this_rectTransform = GetComponent<RectTransform>();
			}
		}

		private void OnEnable()
		{
		}

		public void ResetChild()
		{
			for (int i = 0; i < ChildImages.Count; ++i)
			{
				ChildImages[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Hiding every child here means a respawned instance starts with no images showing.
		/// </summary>
		private void OnDisable()
		{
			ResetChild();
		}
		
		public override void SetColor(Color color)
		{
			for (int i = 0; i < ChildImages.Count; ++i)
			{
				Image image = ChildImages[i];
				if (!image.gameObject.activeSelf)
				{
					// Tinting stops at the first inactive image, so the active images must sit at
					// the front of ChildImages.
					break;
				}
				image.color = color;
			}
		}

		public bool GetSprite(char c, out Sprite sp)
		{
			sp = null;
			return false;
		}

		public override void SetText(string text)
		{

		}
	}
}
