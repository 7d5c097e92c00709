/*
 * Reward help item with an icon, a main text and an info line: "Init" fills them from a
 * RewardHelpModel, "Destroy" removes the object, and other commands are ignored.
 */
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class RewardHelpView : HelpView, IGameComponent
{
    //--- UI

    public Image icon;
    public UnityEngine.UI.Text text;
    public UnityEngine.UI.Text info;

    public Sprite[] iconSprites;

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                Init((RewardHelpModel)args[1]);
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

    private void Init(RewardHelpModel model)
    {
        // Five icon names map to sprite slots 0 to 4, so iconSprites needs five entries; an
        // unknown name leaves the sprite as it was.
        switch (model.Icon)
        {
            case "coins":
                icon.sprite = iconSprites[0];
                break;
            case "exp":
                icon.sprite = iconSprites[1];
                break;
            case "daily bonus":
                icon.sprite = iconSprites[2];
                break;
            case "free spin":
                icon.sprite = iconSprites[3];
                break;
            case "safe":
                icon.sprite = iconSprites[4];
                break;
        }

        // Resizes the icon to the pixel size of its sprite.
        icon.SetNativeSize();

        text.text = model.Text;
        info.text = model.Info;
    }
}
