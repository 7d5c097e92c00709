/*
 * Keeps the player's received gifts. "refresh" replaces the list from a server array, "delete"
 * removes one gift by id and raises OnRefreshed with it, and "clean" drops gifts with negative
 * ids; Do calls Save after each.
 */
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using System.Collections.Generic;

public class MyGiftsWidget : Widget
{
    public List<MyGiftsItem> items;
    public event MainGameController.DChanged OnRefreshed;

    public MyGiftsWidget()
    {

    }

    public MyGiftsWidget(string name, bool saveEnable = true) : base(name, saveEnable)
    {
        items = new List<MyGiftsItem>();
        // The empty handler lets Delete raise OnRefreshed even when nothing else has subscribed.
        OnRefreshed += delegate (object[] a) { };      
    }

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "refresh":
                Refresh((Hashtable[])args[1]);
                Save();
                break;
            case "delete":
                Delete((string)args[1]);
                Save();
                break;
            case "clean":
                Clean();
                Save();
                break;
        }
    }

    private void Refresh(Hashtable[] gifts)
    {
        // The list is cleared first, so IsAdded only filters duplicate giftIds within this one
        // array, and the first occurrence wins.
        Delete();
        for (int i = 0; i < gifts.Length; i++)
        {
            // giftId and giftType go through ToString, so they can arrive as boxed integers or
            // numeric strings. A giftType outside 0 to 255 makes byte.Parse throw
            // OverflowException.
            if (IsAdded(int.Parse(gifts[i]["giftId"].ToString())) == false)
            {
                items.Add(new MyGiftsItem(
                (string)gifts[i]["name"],
                (string)gifts[i]["sender"],
                (string)gifts[i]["dateIn"],
                (string)gifts[i]["dateOut"],
                byte.Parse(gifts[i]["giftType"].ToString()),
                int.Parse(gifts[i]["giftId"].ToString())
                ));
            }
        }
    }

    private void Clean()
    {
        // Walks backwards so that RemoveAt doesn't shift an unvisited item into the current slot
        // and skip it.
        for (int i = items.Count - 1; i > -1; i--)
        {
            if (items[i].id < 0)
            {
                items.RemoveAt(i);
            }
        }
    }

    private void Delete()
    {
        while (items.Count > 0)
        {
            items.RemoveAt(0);
        }
    }

    private void Delete(string id)
    {
        MyGiftsItem found = null;
        foreach (var item in items)
        {
            // The id string is parsed on every comparison, so a non-numeric id throws
            // FormatException only when the list is non-empty. With no match, nothing is removed
            // and no event is raised.
            if (item.id == int.Parse(id))
            {
                found = item;
                break;
            }
        }
        if (found != null)
        {
            items.Remove(found);
            OnRefreshed(found);
        }
    }

    private bool IsAdded(int id)
    {
        foreach (var item in items)
        {
            if (item.id == id)
            {
                return true;
            }
        }
        return false;
    }
}
