/*
 * Base controller that holds the single active logic and switches it with exit and enter
 * callbacks.
 */
namespace ru.evrevex.logic
{
	#region ILogicController
	public abstract class LogicControllerBase : ILogicController
    {
		protected LogicControllerBase()
		{
		}

        #region ILogicController implementation

        public virtual ILogic Active { get; set; }

        /// <summary>
        /// The old logic is flagged inactive and gets OnExit before the new one is flagged and gets
        /// OnEnter, both with the same args; passing null only exits.
        /// </summary>
        public void SetActiveLogic (ILogic logic, params object[] args)
		{
			if (Active != null)
			{
				Active.Active = false;
				Active.OnExit (args);
			}
			Active = logic;
			
			if (Active != null)
			{
				Active.Active = true;
				Active.OnEnter (args);
			}
		}
		
		#endregion

    }
	#endregion
}
