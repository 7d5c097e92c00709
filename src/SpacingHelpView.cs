/*
 * Empty help item that only takes up space. "Init" copies width and height from a SpacingHelpModel
 * into the LayoutElement's preferred size, which a parent layout group reads, and "Destroy"
 * removes the object.
 */
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SpacingHelpView : HelpView, IGameComponent
{
    //--- UI

    public UnityEngine.UI.LayoutElement layout;

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                Init((SpacingHelpModel)args[1]);
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

    private void Init(SpacingHelpModel model)
    {
        layout.preferredWidth = model.Width;
        layout.preferredHeight = model.Height;
    }

}
