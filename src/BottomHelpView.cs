/*
 * Help item with no content of its own: "Init" only stores the model, "Destroy" removes the
 * object, and any other command is ignored.
 */
using System.Diagnostics;
using ru.evrevex.spades.models;
using Debug = UnityEngine.Debug;

public class BottomHelpView : HelpView, IGameComponent
{
    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

}
