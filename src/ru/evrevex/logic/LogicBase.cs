namespace ru.evrevex.logic
{
	/// <summary>
	/// Plain logic: every step does nothing until a subclass overrides it.
	/// </summary>
	public abstract class LogicBase : ILogic
	{
		public ILogicController Parent { get; set; }

		public bool Active { get; set; }

		public virtual void OnEnter(params object[] args)
		{
		}

		public virtual void OnExit(params object[] args)
		{
		}

		public virtual void Do(params object[] args)
		{
		}

		public virtual void Init()
		{
		}

		public virtual void Refresh()
		{
		}
	}
}
