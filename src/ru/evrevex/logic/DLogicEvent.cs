namespace ru.evrevex.logic
{
	/// <summary>
	/// Handler of global events and component results.
	/// </summary>
	public delegate void DLogicEvent(object sender, LogicEventArgs args);
}
