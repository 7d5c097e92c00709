/*
 * Keeps the player's item collections. The named constructor seeds seven collections of five items
 * each, and Do then applies either a server snapshot ("refresh") or a single-item count change
 * ("set_count_item"), calling Save after either one. Both paths find an item by parsing an id such
 * as "3_1" into list indices 3 and 1, so they depend on each seeded id matching the item's
 * position. Only seeding sets isLocked and isDone; neither command changes them.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;

public class ItemCollectionsWidget : Widget
{
    public List<ItemCollection> collections;

    /// <summary>
    /// Creates no collections, unlike the named constructor. Json.NET, which SelfPlayer uses to
    /// restore saved state, calls a public parameterless constructor and then fills collections
    /// from the saved JSON.
    /// </summary>
    public ItemCollectionsWidget()
    {

    }

    /// <summary>
    /// Seeds collections 0 through 6 in order, and each id "c_i" must stay equal to collection
    /// index c and item index i. Collections 0 and 1 start unlocked with unlock level -1, while 2
    /// to 6 start locked with unlock levels 3, 5, 7, 9 and 11. Every item starts with count 0 and
    /// progress 0.
    /// </summary>
    public ItemCollectionsWidget(string name, bool saveEnable = true) : base(name, saveEnable)
    {
        collections = new List<ItemCollection>();

        // The same variable is pointed at a fresh list before each collection, so each
        // ItemCollection gets its own item list.
        List<CollectItem> collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("0_0", "0_0_item", 0, "0_0_quest", 0, 10));
        collectionItems.Add(new CollectItem("0_1", "0_1_item", 0, "0_1_quest", 0, -1));
        collectionItems.Add(new CollectItem("0_2", "0_2_item", 0, "0_2_quest", 0, 3));
        collectionItems.Add(new CollectItem("0_3", "0_3_item", 0, "0_3_quest", 0, 10));
        collectionItems.Add(new CollectItem("0_4", "0_4_item", 0, "0_4_quest", 0, -1));
        collections.Add(new ItemCollection("0_title", new string[] { "1000_c", "1000_e" }, true, false, false, -1, collectionItems));

        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("1_0", "1_0_item", 0, "1_0_quest", 0, -1));
        collectionItems.Add(new CollectItem("1_1", "1_1_item", 0, "1_1_quest", 0, 5));
        collectionItems.Add(new CollectItem("1_2", "1_2_item", 0, "1_2_quest", 0, 35));
        collectionItems.Add(new CollectItem("1_3", "1_3_item", 0, "1_3_quest", 0, 5));
        collectionItems.Add(new CollectItem("1_4", "1_4_item", 0, "1_4_quest", 0, 15));
        collections.Add(new ItemCollection("1_title", new string[] { "2500_c", "2500_e" }, true, false, false, -1, collectionItems));
        
        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("2_0", "2_0_item", 0, "2_0_quest", 0, 100));
        collectionItems.Add(new CollectItem("2_1", "2_1_item", 0, "2_1_quest", 0, 15));
        collectionItems.Add(new CollectItem("2_2", "2_2_item", 0, "2_2_quest", 0, 3));
        collectionItems.Add(new CollectItem("2_3", "2_3_item", 0, "2_3_quest", 0, -1));
        collectionItems.Add(new CollectItem("2_4", "2_4_item", 0, "2_4_quest", 0, -1));
        collections.Add(new ItemCollection("2_title", new string[] { "5000_c", "5000_e" }, true, false, true, 3, collectionItems));

        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("3_0", "3_0_item", 0, "3_0_quest", 0, 7));
        collectionItems.Add(new CollectItem("3_1", "3_1_item", 0, "3_1_quest", 0, 75));
        collectionItems.Add(new CollectItem("3_2", "3_2_item", 0, "3_2_quest", 0, 100));
        collectionItems.Add(new CollectItem("3_3", "3_3_item", 0, "3_3_quest", 0, -1));
        collectionItems.Add(new CollectItem("3_4", "3_4_item", 0, "3_4_quest", 0, 10));
        collections.Add(new ItemCollection("3_title", new string[] { "5000_c", "10K_e", "50_db" }, true, false, true, 5, collectionItems));

        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("4_0", "4_0_item", 0, "4_0_quest", 0, 14));
        collectionItems.Add(new CollectItem("4_1", "4_1_item", 0, "4_1_quest", 0, 250));
        collectionItems.Add(new CollectItem("4_2", "4_2_item", 0, "4_2_quest", 0, 1000));
        collectionItems.Add(new CollectItem("4_3", "4_3_item", 0, "4_3_quest", 0, -1));
        collectionItems.Add(new CollectItem("4_4", "4_4_item", 0, "4_4_quest", 0, 300));
        collections.Add(new ItemCollection("4_title", new string[] { "7500_c", "25K_e", "100_db" }, true, false, true, 7, collectionItems));

        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("5_0", "5_0_item", 0, "5_0_quest", 0, 30));
        collectionItems.Add(new CollectItem("5_1", "5_1_item", 0, "5_1_quest", 0, 5));
        collectionItems.Add(new CollectItem("5_2", "5_2_item", 0, "5_2_quest", 0, 300));
        collectionItems.Add(new CollectItem("5_3", "5_3_item", 0, "5_3_quest", 0, 100));
        collectionItems.Add(new CollectItem("5_4", "5_4_item", 0, "5_4_quest", 0, 50));
        collections.Add(new ItemCollection("5_title", new string[] { "15K_c", "50K_e", "1_fs" }, true, false, true, 9, collectionItems));

        collectionItems = new List<CollectItem>();
        collectionItems.Add(new CollectItem("6_0", "6_0_item", 0, "6_0_quest", 0, 7));
        collectionItems.Add(new CollectItem("6_1", "6_1_item", 0, "6_1_quest", 0, 1500));
        collectionItems.Add(new CollectItem("6_2", "6_2_item", 0, "6_2_quest", 0, 1000));
        collectionItems.Add(new CollectItem("6_3", "6_3_item", 0, "6_3_quest", 0, -1));
        collectionItems.Add(new CollectItem("6_4", "6_4_item", 0, "6_4_quest", 0, 50));
        collections.Add(new ItemCollection("6_title", new string[] { "25K_c", "100K_e", "150_db" }, true, false, true, 11, collectionItems));

    }

    public override void Do(params object[] args)
    {
        // args[0] names the command; an unknown command falls through without saving.
        switch ((string)args[0])
        {
            case "refresh":
                // args[1] must be a Hashtable[]; a single Hashtable or any other array type makes
                // the cast throw.
                Refresh((Hashtable[])args[1]);
                Save();
                break;
            case "set_count_item":
                // args[1] is an id like "1_2", and args[2] is a boxed int that is either a count
                // or one of the codes -1 and -2 that SetItemCount treats specially.
                SetItemCount((string)args[1], (int)args[2]);
                Save();
                break;
        }
    }

    private void Refresh(Hashtable[] items)
    {
        // Every item is zeroed first, so an item missing from the snapshot ends at count 0 and
        // progress 0 instead of keeping an old value.
        for (int i = 0; i < collections.Count; i++)
        {
            for (int j = 0; j < collections[i].items.Count; j++)
            {
                collections[i].items[j].count = 0;
                collections[i].items[j].currentValueProgress = 0;
            }
        }

        for (int i = 0; i < items.Length; i++)
        {
            // Example: an entry with id "3_1", count 2 and progress 40 sets
            // collections[3].items[1] to count 2 and progress 40. An index beyond the seeded lists
            // throws ArgumentOutOfRangeException, which leaves earlier entries applied, later ones
            // at zero, and the Save in Do skipped.
            int collectionIndex = int.Parse(((string)items[i]["id"]).Split('_')[0]);
            int itemIndex = int.Parse(((string)items[i]["id"]).Split('_')[1]);
            // Going through ToString lets count and progress arrive as boxed integers of any width
            // or as numeric strings.
            int count = int.Parse(items[i]["count"].ToString());
            int currProg = int.Parse(items[i]["progress"].ToString());
            collections[collectionIndex].items[itemIndex].count = count;
            collections[collectionIndex].items[itemIndex].currentValueProgress = currProg;
        }
    }

    /// <summary>
    /// Parses the id the same way Refresh does. A count of -1 decrements, -2 increments and any
    /// other value is assigned, so -1 and -2 themselves can't be stored this way. Example: "1_2"
    /// with -2 and a current count of 4 gives 5. The result isn't clamped, so decrementing a count
    /// of 0 gives -1.
    /// </summary>
    private void SetItemCount(string item, int count)
    {
        int collectionIndex = int.Parse(item.Split('_')[0]);
        int itemIndex = int.Parse(item.Split('_')[1]);
        switch (count)
        {
            case -1:
                collections[collectionIndex].items[itemIndex].count--;
                break;
            case -2:
                collections[collectionIndex].items[itemIndex].count++;
                break;
            default:
                collections[collectionIndex].items[itemIndex].count = count;
                break;
        }

    }
}
