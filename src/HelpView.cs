/*
 * Base for help items. Show reparents the item under the Transform in args[0] and scales it to 1.
 * Hide reparents it and scales it to 0, so it stays in the hierarchy but is not seen. Destroy
 * removes its GameObject after 0.1 s.
 */
using System;
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class HelpView : GameComponentBase, IGameComponent
{
    //--- UI

    public RectTransform rectTransform;

    //--- Data

    public IHelp model;

    public override void Show(params object[] args)
    {
        transform.SetParent((Transform)args[0], false);

        rectTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    public override void Hide(params object[] args)
    {
        transform.SetParent((Transform)args[0], false);

        rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }

    public void Destroy()
    {
        UnityEngine.Object.Destroy(this.gameObject, 0.1f);
    }
}
