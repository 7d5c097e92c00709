/*
 * Holds one display flag for the add-friend widget. A "refresh" command passed to Do sets
 * IsDisplay, and every set of IsDisplay raises OnRefreshed with the new value; the named
 * constructor passes saveEnable false to the base.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;

public class AddFriendWidget : Widget
{
    private bool isDisplay = false;
    public event MainGameController.DChanged OnRefreshed;

    public AddFriendWidget()
    {
        // The empty handler keeps OnRefreshed non-null, so the IsDisplay setter can invoke it even
        // when nothing else has subscribed.
        OnRefreshed += delegate (object[] a) { };
    }

    public AddFriendWidget(string name, bool isDisplay):base(name, false)
    {
        this.isDisplay = isDisplay;
        OnRefreshed += delegate (object[] a) { };
    }

    public bool IsDisplay
    {
        get { return this.isDisplay; }
        set
        {
            this.isDisplay = value;
            OnRefreshed(value);
        }
    }

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            // args[1] must be a boxed bool or the cast throws InvalidCastException; commands other
            // than "refresh" are ignored.
            case "refresh": IsDisplay = ((bool)args[1]); break;
        }
    }
}
