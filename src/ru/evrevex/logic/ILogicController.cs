/*
 * Declares a controller that holds one active logic and switches it with arguments.
 */
namespace ru.evrevex.logic
{
	public interface ILogicController
	{
		ILogic Active { get; }

		void SetActiveLogic(ILogic logic, params object[] args);
	}
}
