/*
 * Logic base for the Unity side that adds an empty OnUpdate hook to LogicBase.
 */
namespace ru.evrevex.logic
{
	public class UnityLogicBase : LogicBase, ILogic, IUnityLogic
    {
		#region IModeLogic implementation
		
		public UnityLogicBase()
		{
		}
		
		public virtual void OnUpdate (params object[] args)
		{
		}
		#endregion
		
	}
}
