/*
 * Load flags naming Unity lifecycle points, plus None and Loaded.
 */
using GameEffects;
using GameLogic;
using GameState;
using Framework;
using UnityEngine;

namespace GameDLLBridge
{

	public enum GameDLLComponentLoadFlag
	{
		None,
		Awake,
		OnEnable,
		Start,
		Loaded,
	}
}
