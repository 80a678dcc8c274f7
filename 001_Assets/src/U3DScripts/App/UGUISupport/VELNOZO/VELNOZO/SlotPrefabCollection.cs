/*
 * Holds sprite arrays, a gray UI material, named tween settings and a list of color format strings
 * set in the inspector, and gives other code static access to them through the instance that last
 * ran Awake. Each static getter returns null when no instance exists or its array is unset;
 * otherwise it indexes the array directly, so the index must lie within that array.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;
using Common;


namespace VELNOZO 
{
	public class SlotPrefabCollection : MonoBehaviour 
	{
		public static SlotPrefabCollection Instance;
		[Descriptor (Name="道具精灵")]
		[SerializeField]
		public Sprite[]	SlotQualitySprite;


		[Group("宝石品质定义")]
		[Descriptor (Name="品质精灵")]
		[SerializeField]
		public Sprite[]	StoneQualitySprite;

		[Group("宝石小品质定义")]
		[Descriptor (Name="小品质框精灵")]
		[SerializeField]
		public Sprite[]	StoneSmallQualitySprite;

		[Group("宝石小精灵定义")]
		[Descriptor (Name="小宝石精灵")]
		[SerializeField]
		public Sprite[]	StoneSmallSprite;



		[Group("品质颜色")]
		[Descriptor (Name="品质颜色")]
		[SerializeField]
		public string[]	QualityColorFMT;

		[Group("UI材质")]
		[Descriptor (Name="变灰")]
		[SerializeField]
		public Material uiGrayMat;

		public UnityEngine.Sprite SpriteNULL;

		[Group("Tween动画")]
		[Descriptor (Name="通用Tween动画")]
		[SerializeField]
		public List<Common.DOTweenInfo>	mDOTweenInfo = new List<Common.DOTweenInfo>();


		public void Awake()
		{
			// Each Awake overwrites Instance, so with several components the last one to wake is
			// used.
			Instance = this;

		}



		public Common.DOTweenInfo GetDOTweenInfo( string id )
		{
			// Linear search that returns the first entry whose name matches id, or null when none
			// does.
			for( int i=0;i<mDOTweenInfo.Count;++i)
			{
				Common.DOTweenInfo item = mDOTweenInfo[i];
				if ( item.name == id )
				{
					return item;
				}
			}
			return null;
		}


		Sprite _GetQualitySprite( int index )
		{
			if ( SlotQualitySprite == null )
				return null;


			// An index outside the array throws IndexOutOfRangeException; only a null array
			// returns null.
			return SlotQualitySprite[index];
		}

		public static Sprite GetQualitySprite( int index )
		{
			if ( Instance  == null )
				return null;

			return Instance._GetQualitySprite( index );
		}


		Sprite _GetStoneQualitySprite( int index )
		{
			if ( StoneQualitySprite == null )
				return null;

			return StoneQualitySprite[index];
		}

		public static Sprite GetStoneQualitySprite( int index )
		{
			if ( Instance  == null )
				return null;

			return Instance._GetStoneQualitySprite( index );
		}

		Sprite _GetSmallStoneQualitySprite( int index )
		{
			if ( StoneSmallQualitySprite == null )
				return null;

			return StoneSmallQualitySprite[index];
		}

		public static Sprite GetSmallStoneQualitySprite( int index )
		{
			if ( Instance  == null )
				return null;

			return Instance._GetSmallStoneQualitySprite( index );
		}


		Sprite _GetStoneSmallSprite( int index )
		{
			if ( StoneSmallSprite == null )
				return null;

			return StoneSmallSprite[index];
		}

		public static Sprite GetStoneSmallSprite( int index )
		{
			if ( Instance  == null )
				return null;

			return Instance._GetStoneSmallSprite( index );
		}




	}	// end of class SlotPrefabCollection

}
