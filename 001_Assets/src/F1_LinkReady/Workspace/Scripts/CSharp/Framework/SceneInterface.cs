/*
 * Static entry points that pass scene commands on to the map, camera, loader, drop and mode
 * singletons. LoadSceneMap packs its arguments into a SceneEnterParam and stores it as the current
 * scene config. It then clears the asset cache and client drops, prepares the map for loading,
 * applies the loot settings and switches to arpg mode. The scene load itself is handed over as a
 * callback that waits for the player avatar init. Both Load_SceneData and LoadSceneMap finish by
 * running InitLootConfig for the given scene ID.
 */
using GameLogic;
using UnityCommon;
using SceneMap;
using GameState;
using Cameras;
using ConfigData;
using DG.Tweening;
using LuaInterface;

namespace Framework
{
	public static class SceneInterface
	{
		public static void SetSceneCamera(int cameraID)
		{		
			// PC 客户端是可以动态切换摄像机参数的，这里与服务器通知相同
			Singleton<SceneModel>.Instance().CurrentSceneConfig.camera_param_id = cameraID;
			
			var mapCamera = MapCamera.Instance;
			if ( mapCamera != null )
			{
				mapCamera.RestoreDefaultCameraParams( 0f, Ease.Linear );
			}
		}
			
		public static void HideSceneTriggerEffects()
		{		
			// Triggered effects are hidden only when a MapCamera instance exists, even though the
			// work is done by MapManager.
			var mapCamera = MapCamera.Instance;
			if ( mapCamera != null )
			{
				MapManager.Instance.HideAllTriggeredEffects ();
			}
		}

		public static void Load_SceneData( int sceneID )
		{
			SharedSingletonBehaviour<MapLoader>.Instance.LoadSceneData( sceneID );
			InitLootConfig( sceneID );
		}

		public static void LoadSceneMap( ushort param_1, ushort param_2, int param_3, int param_4, int param_5, string param_6, string param_7, int camera_id )
		{
			SceneModel model = Singleton<SceneModel>.Instance();
			
			SceneEnterParam param = new SceneEnterParam();
			param.Fb_id = param_1;
			param.Scene_id = param_2;
			param.Player_x = param_3;
			param.Player_y = param_4;
			param.IsTeleported = param_5;
			param.SceneName = param_6;
			param.MapName = param_7;
			param.camera_param_id = camera_id;

			// The new config replaces the current one before any clearing or preparation runs.
			model.CurrentSceneConfig = param;
			
			PoolSystem.AssetCacheManager.Clear ( false , false );
			DropObjectInterface.Clear_ClientDropObject();
			MapManager.Instance.PrepareForLoading( true );

			InitLootConfig( param_2 );

			GameModeManager.Instance.ChangeMode( GameModeName.arpg.ToString() );
			// DoLoadScene is passed to WaitUntilRecvPlayerAvatarInit rather than called here.
			GameModeManager.Instance.WaitUntilRecvPlayerAvatarInit( GameInterface.DoLoadScene );
		}
		
		public static void EnableSwitchSceneEffect()
		{
			var mapCamera = MapCamera.Instance;
			if (mapCamera != null)
			{
				mapCamera.EnableSwitchSceneEffect();
			}
		}
		
		///场景模式地形 0 >= LOD
		///其中0=无地形

		///场景模式布料 0 >= LOD
		///其中0=无布料
		public static void SetLOD(int LOD)
		{
			MapManager.Instance.SetLOD(LOD);
		}
		
		[NoToLua]
		public static void ClearSceneMap()
		{
			MapManager.Instance.PrepareForLoading( true );
		}

		/// <summary>
		/// true  收到场景资源准备完毕消息，现在可以加载动态资源了
		/// false 收到场景资源准备失败消息 
		/// </summary>
		public static void SetSceneAllReady( bool value )
		{
			MapManager.Instance.IsSceneAllReady = value;
		}

		public static void PreloadModelAssetList(int[] ids)
		{
			PreloadModelAssetLoader.Instance.PreloadModelAssetList(ids);
		}

		public static void PreloadEffectAssetList(int[] ids)
		{
			PreloadEffectAssetLoader.Instance.PreloadEffectAssetList(ids);
		}

		private static void InitLootConfig( int sceneID )
		{
			sceneconfig scene_config = Singleton<SceneModel>.Instance().GetSceneConfig( sceneID );
			// lootCD is scaled by 0.001 and negatives are clamped to 0, so 1500 gives 1.5 and -200
			// gives 0.
			DropObjectInterface.CollectCD = UnityEngine.Mathf.Max(scene_config.lootCD * 0.001f, 0f);
			// lootRange is scaled by 0.01 with a floor of 0.3, so 150 gives 1.5 and 20 gives 0.3
			// rather than 0.2.
			float lootRange = UnityEngine.Mathf.Max(0.3f, scene_config.lootRange * 0.01f);
			DropObjectInterface.CollectRange = lootRange;
			DropObjectInterface.IsOutSideLoot = scene_config.@field;
		}
	}
}
