/*
 * Plain text help item: "Init" takes a TextHelpModel and sets the label's text and font size from
 * it, "Destroy" removes the object, and other commands are ignored.
 */
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TextHelpView : HelpView, IGameComponent
{
    //--- UI

    public UnityEngine.UI.Text text;

    //--- Main

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                Init((TextHelpModel)args[1]);
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

    private void Init(TextHelpModel model)
    {
        text.text = model.Text;
        text.fontSize = model.Size;
    }

}
