using ru.evrevex.logic;

/// <summary>
/// A script that an assigner on the same GameObject drives: the assigner listens to OnResult and
/// calls the script's public methods by name.
/// </summary>
public interface IGameComponent
{
	event DLogicEvent OnResult;

	void Do(params object[] args);
}
