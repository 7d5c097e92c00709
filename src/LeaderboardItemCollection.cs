/*
 * Keeps an ordered list of leaderboard entries and raises OnAdded or OnRemoved with the affected
 * entry wrapped in a one-element object array. The constructor attaches an empty handler to both
 * events, so Invoke always has a delegate to call. Clear and RemoveAll both empty the list, but
 * only RemoveAll notifies listeners. Remove and RemoveAt notify after the list has already
 * changed.
 */
using ru.evrevex.spades;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardItemCollection
{
    public List<LeaderboardItemModel> records = new List<LeaderboardItemModel>();

    public event MainGameController.DChanged OnAdded;

    public event MainGameController.DChanged OnRemoved;

    public LeaderboardItemModel this[int index]
    {
        get
        {

            return this.records[index];
        }
        protected set
        {
            this.records[index] = value;
        }
    }

    public LeaderboardItemCollection()
        : base()
    {
        OnAdded += new MainGameController.DChanged((object[] args) =>
        {
        }

        );
        OnRemoved += new MainGameController.DChanged((object[] args) =>
        {
        }

        );
    }

    public void Add(LeaderboardItemModel m)
    {
        records.Add(m);
        OnAdded.Invoke(new object[] { m });
    }

    public int Count
    {
        get
        {
            return records.Count;
        }
    }

    /// <summary>
    /// Linear scan that returns true as soon as any entry has the given Place; an empty list gives
    /// false.
    /// </summary>
    public bool ContaiansByPlace(int place)
    {
        foreach (LeaderboardItemModel r in records)
        {
            if (r.Place == place)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties the list without raising OnRemoved for the entries it drops.
    /// </summary>
    public void Clear()
    {
        records.Clear();
    }

    public bool Contains(LeaderboardItemModel item)
    {
        return records.Contains(item);
    }

    public void CopyTo(LeaderboardItemModel[] array, int arrayIndex)
    {
        records.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Listeners hear about every record before any is removed, so handlers still see the full
    /// list; the list is then emptied from the front.
    /// </summary>
    public void RemoveAll()
    {
        foreach (LeaderboardItemModel r in records)
        {
            OnRemoved.Invoke(new object[] { r });
        }
        while (records.Count > 0)
        {
            records.Remove(records[0]);
        }
    }

    public virtual void Remove(LeaderboardItemModel item)
    {
        records.Remove(item);
        OnRemoved.Invoke(new object[] { item });
    }

    public virtual void RemoveAt(int index)
    {
        // The entry is read before removal so it can be passed to OnRemoved; an out-of-range index
        // throws before anything changes.
        LeaderboardItemModel item = records[index];
        records.RemoveAt(index);
        OnRemoved.Invoke(new object[] { item });
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    public IEnumerator GetEnumerator()
    {
        return records.GetEnumerator();
    }
}
