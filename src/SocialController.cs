/*
 * Abstract MonoBehaviour base for social controllers, declaring virtual profile, deep-link and
 * request result events, a login flag, and a Do method that does nothing.
 */
using ru.evrevex.spades;
using UnityEngine;

public abstract class SocialController : MonoBehaviour, ISocialController
{
	public virtual event MainGameController.DChanged OnProfileResult;

	public virtual event MainGameController.DChanged OnDeepLinkResult;

	public virtual event MainGameController.DChanged OnRequestResult;

	public virtual bool IsLoggedIn
	{
		get;
		set;
	}

	protected SocialController()
	{
	}

	public virtual void Do(params object[] args)
	{
	}
}
