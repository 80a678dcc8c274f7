/*
 * Told when a scene map is entered or left, and when a scene load starts or finishes.
 */
namespace UnityCommon
{
    public interface ISceneMapListener
    {
        void EnterSceneMap(bool isLoadFromNewMap);

        void LeaveSceneMap(bool isLoadFromNewMap);

        void OnSceneLoadStart();

        void OnSceneLoadFinish();
    }
}
