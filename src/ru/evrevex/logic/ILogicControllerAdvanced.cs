namespace ru.evrevex.logic
{
	/// <summary>
	/// A controller of named logics that broadcasts global events to its OnGlobalEvent subscribers.
	/// </summary>
	public interface ILogicControllerAdvanced
	{
		event DLogicEvent OnGlobalEvent;

		void DoGlobalEvent(object sender, LogicEventArgs args);

		void DoGlobalEvent(object sender, string event_name);

		void DoGlobalEvent(object sender, string event_name, params object[] args);

		void SetActiveLogic(string name, params object[] args);

		ILogic this[string name] { get; }

		void Add(string name, ILogic logic);

		void Remove(string name);

		void Init();

		void OnUpdate(params object[] args);

		ILogic Active { get; }
	}
}
