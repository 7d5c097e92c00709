/*
 * Event payload made of a name plus a positional argument array; the parameterless constructor
 * gives an empty name and an empty array.
 */
using System;

namespace ru.evrevex.logic
{
    #region LogicEventArgs
    public class LogicEventArgs : EventArgs
	{
		public LogicEventArgs(string eventName, params object[] args)
		{
			EventName = eventName;
			Args = args;
		}


		public LogicEventArgs()
			: this(string.Empty, new object[]{})
		{
		}

		public object[] Args { get; set; }
		
		public string EventName { get; set; }


		/// <summary>
		/// Reads and writes Args directly, so an index outside the array throws.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return Args[index];
			}
			set
			{
				Args[index] = value;
			}
		}
	}
    #endregion

}
