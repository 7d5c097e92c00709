/*
 * Help item with an icon over two rows of cells: "Init" fills the rows from a TableHelpModel and
 * picks the icon, and "Destroy" removes the object.
 */
using System;
using System.Diagnostics;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TableHelpView : HelpView, IGameComponent
{
    //--- UI

    public Image icon;
    public UnityEngine.UI.Text[] topRows;
    public UnityEngine.UI.Text[] bottomRows;

    public Sprite[] iconSprites;

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Init":
                this.model = (IHelp)args[1];
                Init((TableHelpModel)args[1]);
                break;
            case "Destroy":
                Destroy();
                break;
        }
    }

    private void Init(TableHelpModel model)
    {
        for (int i = 0; i < model.Cells.Length; i++)
        {
            // Each cell is split on '_': the part before goes to the top row and the part after to
            // the bottom row, e.g. "3_days" gives "3" over "days". A cell without '_' fails on
            // [1], and each row needs at least Cells.Length labels.
            topRows[i].text = model.Cells[i].Split('_')[0];
            bottomRows[i].text = model.Cells[i].Split('_')[1];
        }

        // Uses the same icon names and slots 0 to 2 as the header help; an unknown name keeps the
        // current sprite.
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

        icon.SetNativeSize();
    }
}
