/*
 * Adapts an AI state to externally supplied callbacks. Each lifecycle override forwards to its
 * delegate and passes the name of the previous or next state, or an empty string when there is
 * none. Arguments are passed on unchanged. Update and message handling are forwarded the same way,
 * and a message reaches its callback only as its type cast to int.
 */
namespace GameState.AI
{
	public class AIStateLua : AIState
	{
		public delegate void EnterCallbackDelegate(string name, object[] args);

		public delegate void LeaveCallbackDelegate(string name);

		public delegate bool PreconditionCallbackDelegate(string name, object[] args);

		public delegate void SelfUpdateCallbackDelegate();

		public delegate bool OnAIMessageCallbackDelegate(int type);

		public AIStateLua.EnterCallbackDelegate EnterCallback;

		public AIStateLua.LeaveCallbackDelegate LeaveCallback;

		public AIStateLua.PreconditionCallbackDelegate PreconditionCallback;

		public AIStateLua.SelfUpdateCallbackDelegate SelfUpdateCallback;

		public AIStateLua.OnAIMessageCallbackDelegate OnAIMessageCallback;

		public AIStateLua()
		{
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			this.mNextTick = 3.40282347E+38f;
			string str = string.Empty;
			if (oldstate != null)
			{
				str = oldstate.GetName();
			}
			if (this.EnterCallback != null)
			{
				this.EnterCallback(str, args);
			}
		}

		/// <summary>
		/// The callback gets the next state's name, or an empty string when leaving to no state.
		/// </summary>
		public override void Leave(AIState newstate)
		{
			string str = string.Empty;
			if (newstate != null)
			{
				str = newstate.GetName();
			}
			if (this.LeaveCallback != null)
			{
				this.LeaveCallback(str);
			}
		}

		/// <summary>
		/// Unlike the other hooks, PreconditionCallback is invoked without a null check, so it has
		/// to be assigned before the manager tests this state.
		/// </summary>
		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			string str = string.Empty;
			if (oldstate != null)
			{
				str = oldstate.GetName();
			}
			return this.PreconditionCallback(str, args);
		}

		public override void SelfUpdate()
		{
			if (this.SelfUpdateCallback != null)
			{
				this.SelfUpdateCallback();
			}
		}

		/// <summary>
		/// Without OnAIMessageCallback the result is true. With it, the callback's bool is returned
		/// as is.
		/// </summary>
		public override bool OnAIMessage(AIMessage message)
		{
			if (this.OnAIMessageCallback != null)
			{
				return this.OnAIMessageCallback((int)message.type);
			}
			return true;
		}
	}
}
