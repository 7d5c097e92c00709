namespace ru.evrevex.logic
{
	/// <summary>
	/// A logic ticked every frame; args[0] is the frame's delta time.
	/// </summary>
	public interface IUnityLogic
	{
		void OnUpdate(params object[] args);
	}
}
