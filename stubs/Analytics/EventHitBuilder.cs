// Stand-in for the Google Analytics plug-in's EventHitBuilder: holds an event's category and action.
public class EventHitBuilder
{
	private string eventCategory = string.Empty;
	private string eventAction = string.Empty;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		this.eventCategory = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		this.eventAction = eventAction;
		return this;
	}

	public string GetEventCategory()
	{
		return eventCategory;
	}

	public string GetEventAction()
	{
		return eventAction;
	}
}
