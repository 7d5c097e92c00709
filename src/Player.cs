using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base player holding name, avatar, type and the widget map that subclasses fill.
/// </summary>
public class Player : ru.evrevex.spades.models.IPlayer
{
    string name;
    string avatar;
    ru.evrevex.spades.models.PlayerTypes playerType;

	public Player(string name, string avatar, ru.evrevex.spades.models.PlayerTypes playerType)
	{
		this.name = name;
		this.avatar = avatar;
		this.playerType = playerType;
	}

	Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget> widgets {get; set;}

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }
    
    public string Avatar
    {
        get
        {
            return avatar;
        }

        set
        {
            avatar = value;
        }
    }
    
    public ru.evrevex.spades.models.PlayerTypes PlayerType
    {
        get
        {
            return playerType;
        }

        set
        {
            playerType = value;
        }
    }

    /// <summary>
    /// Null until a subclass sets it; the base class never creates it. Kept out of JSON
    /// serialisation so widget objects are not written along with the player.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget> Widgets
    {
        get
        {
            return widgets;
        }

        set
        {
            widgets = value;
        }
    }

    /// <summary>
    /// Does nothing by default; subclasses decide what args must contain.
    /// </summary>
    public virtual void Refresh(params object[] args) {}
}
