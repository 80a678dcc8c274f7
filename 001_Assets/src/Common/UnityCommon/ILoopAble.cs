/*
 * Lifecycle hooks that mirror Unity's Start, Update, LateUpdate, FixedUpdate and OnDestroy
 * callbacks.
 */
namespace UnityCommon
{
    public interface ILoopAble
    {
        void OnStart();
        void OnUpdate();
        void OnLateUpdate();
        void OnFixedUpdate();
        void OnDestroy();
    }
}
