/*
 * Declares a private static field for each of many delegate types, from System and UnityEvents
 * delegates through tween, loader, network, UI, chat, skill and audio callbacks, and exposes Init,
 * whose only work is to call Register. The fields have no initializers, so each starts as null.
 * Being static, each field is a single slot shared by the whole class rather than per instance.
 * Because the class is partial, the other parts of DelegateFactory can read and assign these
 * fields.
 */
using System;

public partial class DelegateFactory
{
    /// <summary>
    /// With no access modifier, every field here is private to DelegateFactory. Assigning one
    /// replaces the previous delegate for all code in the class.
    /// </summary>
    static System.Action actionCallback;
    static UnityEngine.Events.UnityAction unityActionCallback;
    static UnityEngine.Events.UnityAction<bool> unityActionBoolCallback;
    static System.Predicate<int> intPredicate;
    static System.Action<int> intActionCallback;
    static System.Comparison<int> intComparison;
    /// <summary>
    /// Each field is typed by a distinct delegate, so a field can hold only handlers matching that
    /// exact signature, even where two delegates look alike.
    /// </summary>
    static Lua.UIManager.VELNOZOWindowLuaLoaded windowLuaLoadedCallback;
    static System.Action<UnityEngine.GameObject> gameObjectActionCallback;
    static TouchEvent.TouchEventListener touchEventListener;
    static DG.Tweening.TweenCallback tweenCallback;
    static VELNOZO.UIMapSystem.SingleItem.OnBtnClickDelegate singleItemBtnClickCallback;
    static VELNOZO.UIMapSystem.UIAreaMapItem.OnFlyBtnClickDelegate areaMapFlyBtnClickCallback;
    static UnityEngine.RectTransform.ReapplyDrivenProperties reapplyDrivenPropertiesCallback;
    static UnityEngine.UI.InputField.OnValidateInput validateInputCallback;
    static UnityEngine.Events.UnityAction<float> unityActionFloatCallback;
    static UnityEngine.Canvas.WillRenderCanvases willRenderCanvasesCallback;
    static VELNOZO.OnPointerEventDelegate pointerEventCallback;
    static UnityEngine.Events.UnityAction<int> unityActionIntCallback;
    static Lua.UIManager.GameObjectLoaded gameObjectLoadedCallback;
    static Common.TimerComponent.TimeDelegate timerCallback;
    static VELNOZO.VELNOZOProgressbarBase.OnValueChangeDelegate progressbarValueChangeCallback;
    static NetWorkUnit.NetworkManagerBase.OnSocketErrorEventDelegate socketErrorCallback;
    static NetWorkUnit.NetworkManagerBase.OnSocketTimeoutDelegate socketTimeoutCallback;
    static Lua.EnhancedScrollerLua.GetPrefabIndex getPrefabIndexCallback;
    static Lua.EnhancedScrollerLua.GetCellHeight getCellHeightCallback;
    static GameCore.MsgDispatcher.EventHandler msgEventHandler;
    static VELNOZO.OnSlotEventDelegate slotEventCallback;
    static VELNOZO.VELNOZOListView.OnItemClippedDelegate listItemClippedCallback;
    static VELNOZO.VELNOZOListView.OnItemRefreshDelegate listItemRefreshCallback;
    static VELNOZO.VELNOZOProgressbarBase.OnFinishDelegate progressbarFinishCallback;
    static VELNOZO.VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate slowBarProcessFinishedCallback;
    static PointerDelegate pointerCallback;
    static VELNOZO.VELNOZOEntityBufferListenerBase.OnBuffClick buffClickCallback;
    static VELNOZO.BaseScrollView.BindDataDelegate bindDataCallback;
    /// <summary>
    /// UnityAction&lt;string, string&gt; and Action&lt;string, string&gt; take the same arguments
    /// but are unrelated delegate types, so each needs its own field and one cannot be assigned to
    /// the other.
    /// </summary>
    static UnityEngine.Events.UnityAction<string, string> unityActionStringStringCallback;
    static System.Action<string, string> stringStringActionCallback;
    static System.Action<string> stringActionCallback;
    static GameLogic.MovableSceneObject.MoveSpeedChangeCallback moveSpeedChangeCallback;
    static GameState.Command.AnyCommand.UpdateCallback commandUpdateCallback;
    static GameState.Command.AnyCommand.CompleteCallback commandCompleteCallback;
    static GameLogic.PlayerAvatar.EntityFilter entityFilter;
    /// <summary>
    /// LoadAssetRefCallback and LoadAssetCallback are generic, and each type argument (GameObject,
    /// Sprite, SpriteAnimation) is a separate closed delegate type with its own field.
    /// </summary>
    static Loaders.LoadAssetRefCallback<UnityEngine.GameObject> loadGameObjectRefCallback;
    static Loaders.NeedDownloadCallback needDownloadCallback;
    static Loaders.LoadAssetRefCallback<UnityEngine.Sprite> loadSpriteRefCallback;
    static Loaders.LoadSpawnPoolCallback loadSpawnPoolCallback;
    static Loaders.LoadAssetCallback<UnityEngine.GameObject> loadGameObjectCallback;
    /// <summary>
    /// GameInterface and SkillInterface declare delegates with the same names, so the game and
    /// skill prefixes keep these fields apart. The two sets are different types and are not
    /// interchangeable.
    /// </summary>
    static Framework.GameInterface.PlayerUserSkillRequest gamePlayerUserSkillRequest;
    static Framework.GameInterface.PlayerUserSkillResponse gamePlayerUserSkillResponse;
    static Framework.GameInterface.EntityUserSkillRequest gameEntityUserSkillRequest;
    static Framework.GameInterface.EntityUserSkillResponse gameEntityUserSkillResponse;
    /// <summary>
    /// Each UnityAction argument combination here (int, uint, long, ulong) is its own generic
    /// instantiation, which is why there are four fields instead of one.
    /// </summary>
    static UnityEngine.Events.UnityAction<int, int, int> unityActionIntIntIntCallback;
    static UnityEngine.Events.UnityAction<int, uint, uint> unityActionIntUIntUIntCallback;
    static UnityEngine.Events.UnityAction<int, long, long> unityActionIntLongLongCallback;
    static UnityEngine.Events.UnityAction<int, ulong, ulong> unityActionIntULongULongCallback;
    static Loaders.LoadAssetCallback<SpriteAnimation> loadSpriteAnimationCallback;
    static Helpers.ResourceHelper.OnDownloadCallback downloadCallback;
    static System.Action<int, int> intIntActionCallback;
    static Helpers.ResourceHelper.OnHttpReceivedCallback httpReceivedCallback;
    static System.Action<float, string, float> floatStringFloatActionCallback;
    static System.Action<string, int, int> stringIntIntActionCallback;
    static System.Action<string, int> stringIntActionCallback;
    static UnityEngine.Events.UnityAction<UnityEngine.GameObject> unityActionGameObjectCallback;
    static Framework.DropObjectInterface.OnRecvDropObjectPickup dropObjectPickupCallback;
    static Framework.MovieAnimationStage.PlaybackDelegate moviePlaybackCallback;
    static Framework.MovieAnimationStage.VoidDelegate movieVoidCallback;
    static Framework.ChatInterface.OnRecvSystemMessage systemMessageCallback;
    static Framework.ChatInterface.OnRecvPublicChatStruct publicChatCallback;
    static Framework.SkillInterface.PlayerUserSkillRequest skillPlayerUserSkillRequest;
    static Framework.SkillInterface.PlayerUserSkillResponse skillPlayerUserSkillResponse;
    static Framework.SkillInterface.EntityUserSkillRequest skillEntityUserSkillRequest;
    static Framework.SkillInterface.EntityUserSkillResponse skillEntityUserSkillResponse;
    static System.Action<Framework.StorySystem.eStoryState> storyStateActionCallback;
    /// <summary>
    /// These Application delegates are Unity's engine-level hooks for low-memory notices,
    /// advertising-identifier results and log messages.
    /// </summary>
    static UnityEngine.Application.LowMemoryCallback lowMemoryCallback;
    static UnityEngine.Application.AdvertisingIdentifierCallback advertisingIdentifierCallback;
    static UnityEngine.Application.LogCallback logCallback;
    /// <summary>
    /// Unity's PCMReaderCallback receives a float[] buffer to fill with samples, and
    /// PCMSetPositionCallback receives the new sample position. Both belong to procedurally
    /// generated AudioClips.
    /// </summary>
    static UnityEngine.AudioClip.PCMReaderCallback pcmReaderCallback;
    static UnityEngine.AudioClip.PCMSetPositionCallback pcmSetPositionCallback;

    /// <summary>
    /// Init is the public entry point and adds nothing beyond the call to Register. It sets none of
    /// the fields above, so any assignment has to come from Register or from elsewhere in the
    /// class.
    /// </summary>
    public static void Init()
    {
        // The whole result of Init depends on Register. Calling Init more than once runs Register
        // again each time, because Init itself has no guard against repeat calls.
        Register();
    }
}
