/*
 * Holds per-object tuning for a hit flash: changes to rim power and width, how long the flash
 * lasts and how strong it is. The values are serialized fields set in the inspector and exposed
 * only through getters, so reading code cannot change them at runtime.
 */
using UnityEngine;
using ActorSystem;
using AdvancedInspector;

public class FlashRimParamContainer : MonoBehaviour
{
    //受击白边边缘力度变化量
	[SerializeField]
	[Inspect]
    [Group("受击效果设置")]
    [Descriptor("闪白边缘力度变化量")]
	protected float mFlashRimPowerVariation = 0;
	public float FlashRimPowerVariation{get{return mFlashRimPowerVariation;}}
	
	//受击白边边缘宽度变化量
	[SerializeField]
    [Group("受击效果设置")]
    [Descriptor("闪白边缘宽度变化量")]
	protected float mFlashRimWidthVariation = 0.33f;
	public float FlashRimWidthVariation{get{return mFlashRimWidthVariation;}}

	[SerializeField]
	[Inspect]
    [Group("受击效果设置")]
    [Descriptor("闪白持续时间")]
	protected float mFlashDuration = 0.3f;
	public float FlashDuration{get{return mFlashDuration;}}
	
	[SerializeField]
	[Inspect]
    [Group("受击效果设置")]
    [Descriptor("闪白程度")]
	protected float mFlashValue = 0.1f;
	public float FlashValue{get{return mFlashValue;}}
}
