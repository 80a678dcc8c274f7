/*
 * Numeric ids of action classes, stored as ushort. ActionPool maps each id to the class whose
 * typeid returns it, and eNone marks a class that is left unregistered. The ids fall into ranges:
 * flow and messaging below 20, creature and animator from 20, effects and sound from 40, camera
 * from 60, and story and scene from 80.
 */
namespace ActionSystem
{
    public enum ActionType : ushort
    {
        eNone = 0,

        Idle = 1,
        Wait = 2,
        WaitMs = 3,
        WaitEx = 4,
        UntilTrue = 5,
        StopThisActionRunner = 6,
        SendGameMessage = 7,
        SendServerMessage = 8,
        SendUIMessage = 9,
        OnAIManagerEvent = 10,
        EnablePlayerInput = 11,
        StartBehaviorTreeInChildren = 12,
        OnCommandHit = 13,
        Sequence = 14,

        HideCreature = 20,
        SetCreatureVisible = 21,
        SetCreatureNodeActive = 22,
        RunAnimator = 23,
        PauseAnimator = 24,
        EnableAnimator = 25,

        PlayEffectBase = 40,
        PlayEffectOnGameObject = 41,
        GhostMotion = 42,
        BulletTime = 43,
        EnableBuff = 44,
        PlaySoundEffect = 45,
        StopSoundEffect = 46,

        ShakeCamera = 60,
        PunchCamera = 61,
        ZoomCamera = 62,
        RadialBlurCamera = 63,
        SetCameraParams = 64,
        SwitchToMapCamera = 65,
        SwitchToSpawnCamera = 66,

        StoryStart = 80,
        StoryEnd = 81,
        JumpOpen = 82,
        ShowSceneObjects = 83,
    }
}
