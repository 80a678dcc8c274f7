/*
 * Global event IDs for MsgDispatcher, grouped by area; each member's int value is its key in the
 * dispatcher. The values are implicit and sequential, so inserting or reordering members renumbers
 * every later one. Code that sends raw ints through SendMessage(int, ...) depends on those numbers
 * too.
 */
namespace GameCore
{
    public enum GlobalEventType
    {
        /// <summary>
        /// None is 0 and each member after it is one more, so Game_APP_Destroy is 1 and App_Pause
        /// is 2.
        /// </summary>
        None = 0,

        // application
        Game_APP_Destroy,
        App_Pause,
        ApplicationStartupLoadingFinish,
        APPLICATION_EVT_UPDATE_INITUI,
        APPLICATION_EVT_LUA_UPDATEFINISH,
        INSTALL_PROGRESS,
        UNZIP_PROGRESS,
        UNZIP_COMPLETE,
        INIT_ASSET_BUNDLE_PROGRESS,
        LUA_DESTROY,

        // network
        SOCKET_CONNECT,
        SOCKET_COMMUNICATE,
        SOCKET_ERROR_EVENT,
        RECV_LANTENCY,

        // game modes, scenes and levels
        EnterGameMode,
        LeaveGameMode,
        RequestLoadScene,
        PreLoadScene,
        PRELOAD_SCENE,
        OnSceneLoadStart,
        OnSceneLoadFinish,
        OnLevelLoadingStart,
        OnLevelLoadingProgress,
        OnLevelChanged,
        LOADING_PROGRESS,
        SCENE_LOAD_END,
        ON_MAP_LOAD_FINISH,
        UNITY_EVENT_SCENE_LOADED,
        UNITY_EVENT_SCENE_UNLOADED,
        UNITY_EVENT_SCENE_NEWSCENE_ACTIVATED,
        UNITY_EVENT_SCENE_LOAD_FINISH,
        UNITY_EVENT_SCENE_UNLOAD_FINISH,
        UNITY_EVENT_FRESH_PROGRESS,
        LEAVE_BATTLE,
        BACK_TO_CITY,

        // UI
        ShowMessageBox,
        BANNER_MESSAGE,
        SHOW_TIPS_MESSAGE,
        ON_CREATE_WINDOW,
        DIALOG_LOAD_FINISH,
        TAKE_BATTLEUI_FROM_POOL,
        /// <summary>
        /// GlobalEvents aliases this member and the next one, so both names reach the same
        /// handlers.
        /// </summary>
        MINIMAP_GET_TRANSFER_LIST,
        MINIMAP_ARRIVE_NEXT_TRANSFER_POINT,
        MovieComplete,

        // player and entities
        ePlayerAvatarUpdate,
        ePlayerCollectableEntity,
        MAINPLAYER_STATE_CHANGE,
        MAINPLAYER_DESTORYED,
        ENTITY_CHANGE_STATE,
        ON_FIGHT_VAULE_CHANGE,
        PLAYER_ATTACK_ME,
        REMOVE_TARGET_REFERENCE,
        ECS_DEAD,
        CHANNELING_SKILL,
        BULLET_TIME_START,
        BULLET_TIME_END,
    }
}
