/*
 * Holds one counter. Each set of Count stores the value, calls Save and then raises OnRefreshed
 * with it, and SelfPlayer pushes new balances in through Do's "refresh" command.
 */
using ru.evrevex.spades;
using UnityEngine;

public class BalanceWidget : Widget
{

    private int count;

    public BalanceWidget()
    {
        OnRefreshed += delegate (object[] a) { };
    }

    public BalanceWidget(string name, int count, bool saveEnable=true) : base(name, saveEnable)
    {
        this.count = count;
        OnRefreshed += delegate (object[] a) { };
    }

    public event MainGameController.DChanged OnRefreshed;

    public int Count
    {
        get
        {
            return this.count;
        }

        set
        {
            this.count = value;
            Save();
            OnRefreshed(value);
        }
    }

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            // args[1] must be a boxed int; a boxed long or other numeric type makes this cast
            // throw.
            case "refresh": Count = ((int)args[1]); break;
        }
    }
}
