/*
 * Swaps a button's displayed sprite between a selected and an unselected look by setting the
 * image's override sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VELNOZO
{
	public class VELNOZOButton : MonoBehaviour
	{
		
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Group ("components")]
		public Sprite selecteSprite;
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Group ("components")]
		public Sprite UnSelecteSprite;
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Group ("components")]
		public Image btnImage;

		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// Each state changes the image only when its sprite is assigned, so a missing sprite
		/// leaves whatever override was set last; btnImage is expected to be assigned.
		/// </summary>
		public void SetOnSelected (bool isSelected)
		{
			if (isSelected && selecteSprite != null) {
				btnImage.overrideSprite = selecteSprite;
			}
			if (!isSelected && UnSelecteSprite != null) {
				btnImage.overrideSprite = UnSelecteSprite;
			}
		}
	}
}
