/*
 * Help header showing an icon and a line of text: "Init" stores the model and fills both from a
 * HeaderHelpModel, "Destroy" removes the object, and other commands are ignored.
 */
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class HeaderHelpView : HelpView, IGameComponent
{
    //--- UI

    public Image icon;
    public UnityEngine.UI.Text text;

    public Sprite[] iconSprites;

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                Init((HeaderHelpModel)args[1]);
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

    private void Init(HeaderHelpModel model)
    {
        // Icon names map to sprite slots 0 to 2; an unknown name keeps the current sprite.
        switch (model.Icon)
        {
            case "collections":
                icon.sprite = iconSprites[0];
                break;
            case "friends":
                icon.sprite = iconSprites[1];
                break;
            case "time bonus":
                icon.sprite = iconSprites[2];
                break;
        }

        // Resizes the icon to the pixel size of its sprite.
        icon.SetNativeSize();

        text.text = model.Text;
    }
}
