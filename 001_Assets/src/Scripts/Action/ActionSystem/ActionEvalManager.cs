/*
 * Runs a named action tree once against a creature and reduces the result to yes or no. It uses
 * the singleton ActionGroupPool both for the tree data and for the runner's allocation.
 */
using GameLogic;

namespace ActionSystem
{
    public class ActionEvalManager
    {
        // an evaluation tree decides at once; one still running after this many ticks counts as failed
        public const int MaxTicks = 64;

        private readonly string mActionName;

        public ActionEvalManager(string actionName)
        {
            mActionName = actionName;
        }

        public bool Eval(Creature creature)
        {
            ActionGroupPool pool = UnityCommon.Singleton<ActionGroupPool>.Instance();
            ActionDataSource source = pool.GetActionDataSource(mActionName);
            if (source == null)
            {
                UnityEngine.Debug.LogErrorFormat("ActionEvalManager: no action tree named {0}", mActionName);
                return false;
            }
            // A fresh runner is made on each call, so evaluations share no runner state. The
            // finally block releases it even when Start or Update throws.
            ActionRunner runner = new ActionRunner(mActionName, source, pool.Alloc(mActionName));
            try
            {
                runner.Start(creature);
                ActionStatus status = runner.Status;
                // Start may already settle the status. Otherwise the runner is ticked until it
                // leaves Running or MaxTicks runs out; anything but Success returns false,
                // including a status still Running.
                for (int i = 0; i < MaxTicks && status == ActionStatus.Running; ++i)
                {
                    status = runner.Update();
                }
                return status == ActionStatus.Success;
            }
            finally
            {
                runner.Release();
            }
        }
    }
}
