// Stand-in for PUN 1.x's PhotonPlayer: an actor of the room (or the local player before it joins
// one) with its custom properties, as the stand-in server reports them.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	/// <summary>The actor number in the room (1 or 2); -1 outside a room.</summary>
	public int ID { get; internal set; }
	public readonly bool IsLocal;
	/// <summary>Left the room by a lost connection and may rejoin.</summary>
	public bool IsInactive { get; internal set; }
	public Hashtable customProperties { get; internal set; }

	/// <summary>A copy of the custom properties.</summary>
	public Hashtable allProperties
	{
		get
		{
			var all = new Hashtable();
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)customProperties) all[e.Key] = e.Value;
			return all;
		}
	}

	internal PhotonPlayer(bool isLocal, int id, Hashtable properties)
	{
		IsLocal = isLocal;
		ID = id;
		customProperties = properties ?? new Hashtable();
	}

	/// <summary>Merges changed properties in; a null value removes its key.</summary>
	internal void Merge(Hashtable changed)
	{
		foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)changed)
		{
			if (e.Value == null) customProperties.Remove(e.Key);
			else customProperties[e.Key] = e.Value;
		}
	}

	public override string ToString()
	{
		return "#" + ID + (IsLocal ? " (local)" : string.Empty);
	}
}
