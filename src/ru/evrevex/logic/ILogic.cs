namespace ru.evrevex.logic
{
	/// <summary>
	/// One state of a logic controller. Parent is set by the controller's Add; the controller sets
	/// Active and calls OnExit on the old logic before OnEnter on the new one, with the same args.
	/// </summary>
	public interface ILogic
	{
		ILogicController Parent { get; set; }

		bool Active { get; set; }

		void OnEnter(params object[] args);

		void OnExit(params object[] args);

		void Do(params object[] args);

		void Init();

		void Refresh();
	}
}
