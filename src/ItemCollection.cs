/*
 * Plain data for one item collection: title, reward strings, display, done and lock flags, an
 * unlock level and the items it contains.
 */
using System.Collections.Generic;

public class ItemCollection
{
    public ItemCollection(string title, string[] rewards, bool isDisplay, bool isDone, bool isLocked, int lvl, List<CollectItem> items)
    {
        this.title = title;
        this.rewards = rewards;
        this.isDisplay = isDisplay;
        this.isDone = isDone;
        this.isLocked = isLocked;
        // The lvl argument is stored as unlockLvl; ItemCollectionsWidget passes -1 for the
        // collections it creates unlocked.
        this.unlockLvl = lvl;
        this.items = items;
    }

    public string title { get; set; }
    public string[] rewards { get; set; }
    public bool isDisplay { get; set; }
    public bool isDone { get; set; }
    public bool isLocked { get; set; }
    public int unlockLvl { get; set; }
    public List<CollectItem> items { get; set; }
}
