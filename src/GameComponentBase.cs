/*
 * Base MonoBehaviour for game components that shows or hides them by toggling renderers, and
 * exposes the OnResult event that assigners subscribe to.
 */
using UnityEngine;
using ru.evrevex.logic;

public abstract class GameComponentBase : MonoBehaviour, IGameComponent
{
	#region IGameComponent implementation

	public virtual event DLogicEvent OnResult;

	#endregion

	public virtual bool IsShow
	{
		get;
		set;
	}

	public virtual void Show(params object[] args)
	{
		SetRenderer(true);
	}

	public virtual void Hide(params object[] args)
	{
		SetRenderer(false);
	}

	/// <summary>
	/// Touches only the object itself and its direct children; grandchildren keep their state, and
	/// the empty catch blocks skip objects without a Renderer.
	/// </summary>
	private void SetRenderer(bool enable)
	{
		try
		{
			transform.GetComponent<Renderer>().enabled = enable;
		} catch { }

		for( int i = 0; i < transform.childCount; i ++)
		{
			try
			{
				transform.GetChild(i).GetComponent<Renderer>().enabled = enable;
			} catch { }
		}
	}

	public virtual void Do (params object[] args)
	{
	}
}
