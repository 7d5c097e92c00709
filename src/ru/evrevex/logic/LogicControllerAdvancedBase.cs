/*
 * Controller that keeps named ILogic instances, switches the active one by name and broadcasts
 * global events to every subscriber of OnGlobalEvent. Logics are registered with Add, which makes
 * this controller their parent, and are looked up by name through the indexer or SetActiveLogic.
 */
using System.Collections;
using System.Collections.Generic;

namespace ru.evrevex.logic
{
	#region ILogicControllerAdvanced
	public abstract class LogicControllerAdvancedBase : LogicControllerBase, IEnumerable, ILogicController, ILogicControllerAdvanced
    {
		#region IReducer implementation
		
		public virtual event DLogicEvent OnGlobalEvent;

		public virtual void DoGlobalEvent (object sender, LogicEventArgs args)
		{
			// Raising the event with no subscribers does nothing.
			if (OnGlobalEvent != null)
			{
				OnGlobalEvent.Invoke(sender, args);
			}
		}
		
		public virtual void DoGlobalEvent (object sender, string event_name)
		{
			DoGlobalEvent (sender, new LogicEventArgs(event_name));
		}
		
		public virtual void DoGlobalEvent (object sender, string event_name, params object[] args)
		{
			DoGlobalEvent (sender, new LogicEventArgs(event_name, args));
		}
		
		public void SetActiveLogic(string name, params object[] args)
		{
			UnityEngine.Debug.LogWarning(name);

			// An empty name deactivates the current logic without activating another; an unknown
			// name throws KeyNotFoundException from the dictionary.
			SetActiveLogic(name == string.Empty ? null : logics[name], args);
		}
			
		#endregion

		protected LogicControllerAdvancedBase()
		{
		}


		public virtual ILogic this[string name]
		{
			get
			{
				return logics[name];
			}
		}
		
		public void Remove(string name)
		{
			logics.Remove(name);
		}
						
		public void Add(string name, ILogic logic)
		{
            // Parent is set before insertion, so a duplicate name still reassigns the parent even
            // though Dictionary.Add then throws ArgumentException.
            logic.Parent = this;

			logics.Add(name, logic);
		}
		
		#region IModeController implementation
		public IUnityLogic UnityActive
		{
			get
			{
				// Null when nothing is active or when the active logic is not an IUnityLogic.
				return Active as IUnityLogic;
			}
		}
		#endregion
		
		#region IEnumerable implementation
		
		private Dictionary<string, ILogic> logics = new Dictionary<string, ILogic>();

		/// <summary>
		/// Visits the registered logics as name and logic pairs.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			return logics.GetEnumerator();
		}

		#endregion
		
		#region ILogic implementation
		public virtual void Do (params object[] args)
		{
		}

		public virtual void Init ()
		{
		}

		public virtual void OnUpdate (params object[] args)
		{
		}

		public virtual void Refresh ()
		{
		}

		#endregion
	}
	#endregion
}
