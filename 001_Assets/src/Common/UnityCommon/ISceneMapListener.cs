namespace UnityCommon
{
    // Controls and models registered to the GameModeManager hear the scene map being entered, left and loaded.
    public interface ISceneMapListener
    {
        void EnterSceneMap(bool isLoadFromNewMap);

        void LeaveSceneMap(bool isLoadFromNewMap);

        void OnSceneLoadStart();

        void OnSceneLoadFinish();
    }
}
