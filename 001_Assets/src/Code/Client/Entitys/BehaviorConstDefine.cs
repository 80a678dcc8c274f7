namespace GameLogic
{
    /// <summary>
    /// Const values are compiled into callers, so rebuild the users after changing them.
    /// </summary>
    public static class BehaviorConstDefine
    {
        // Command layers of the player's behaviour tree: main and move (eCommandLayer).
        public const int CONST_INIT_BEHAVIOR_TREE_PLAYER = 2;
    }
}
