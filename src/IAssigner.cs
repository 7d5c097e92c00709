/// <summary>
/// Calls methods of the game components beside it: args[0] is "Method" or "Script.Method", the
/// rest are the method's arguments.
/// </summary>
public interface IAssigner
{
	void Do(params object[] args);

	void DoMethod(params object[] args);
}
