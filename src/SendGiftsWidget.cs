/*
 * Holds a fixed, in-memory gift catalogue. The named constructor fills a list of seven categories
 * and a flat list of gift items. Each item is tagged with one of the same GiftCategories values,
 * so the two lists are matched by that value. Item ids have the form category_item, which the
 * item's two id helpers split apart. Nothing here overrides Do or calls Save, so the catalogue is
 * rebuilt from code on every construction, and the class itself changes nothing but the IsAllowed
 * flag afterward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ru.evrevex.spades.models;
using ru.evrevex.providers.network;

public class SendGiftsWidget : Widget
{
    /// <summary>
    /// Backing field for IsAllowed; it starts false, and this class never calls Save when it
    /// changes.
    /// </summary>
    private bool isAllowed;

    /// <summary>
    /// Kept in insertion order, not id order: within each category the entries run by
    /// non-decreasing cost, which is why 0_8 comes before 0_7 and 1_9 sits among the 200 costs.
    /// </summary>
    public List<SendGiftItem> items;
    /// <summary>
    /// Items link to these entries only through the shared GiftCategories value, never by list
    /// index or title.
    /// </summary>
    public List<SendGiftCategory> categories;

    /// <summary>
    /// Leaves name, items and categories null, so an instance built this way has no catalogue until
    /// the lists are assigned.
    /// </summary>
    public SendGiftsWidget() { }
    /// <summary>
    /// Passes name and saveEnable to Widget, then builds both lists from scratch, so each call
    /// yields a fresh, independent catalogue.
    /// </summary>
    public SendGiftsWidget(string name, bool saveEnable = true) : base(name, saveEnable) {
        // The first argument becomes the category title, and the sprite header is left empty for
        // every category.
        categories = new List<SendGiftCategory>();
        categories.Add(new SendGiftCategory("food", string.Empty, GiftCategories.FOOD));
        categories.Add(new SendGiftCategory("drinks", string.Empty, GiftCategories.DRINKS));
        categories.Add(new SendGiftCategory("hats", string.Empty, GiftCategories.HATS));
        categories.Add(new SendGiftCategory("blingblings", string.Empty, GiftCategories.BLING_BLINGS));
        categories.Add(new SendGiftCategory("romantics", string.Empty, GiftCategories.ROMANTICS));
        categories.Add(new SendGiftCategory("toys", string.Empty, GiftCategories.TOYS));
        categories.Add(new SendGiftCategory("sports", string.Empty, GiftCategories.SPORTS));

        // Each item gets an id as category_item, a display title, a lifetime value, its
        // GiftCategories tag, a cost string kept verbatim with its suffix, and a count of -1. The
        // numeric prefix of each id matches the category's position in the categories list: HATS
        // is at index 2, and its items use ids 2_0 to 2_9.
        items = new List<SendGiftItem>();
        items.Add(new SendGiftItem("0_0", "Apple", 0, GiftCategories.FOOD, "25_c", -1));
        items.Add(new SendGiftItem("0_1", "Cherry", 0, GiftCategories.FOOD, "25_c", -1));
        items.Add(new SendGiftItem("0_2", "Donut", 0, GiftCategories.FOOD, "25_c", -1));
        items.Add(new SendGiftItem("0_3", "Ice cream", 0, GiftCategories.FOOD, "50_c", -1));
        items.Add(new SendGiftItem("0_4", "Cake", 0, GiftCategories.FOOD, "100_c", -1));
        items.Add(new SendGiftItem("0_5", "Strawberry", 0, GiftCategories.FOOD, "100_c", -1));
        items.Add(new SendGiftItem("0_6", "Hamburger", 0, GiftCategories.FOOD, "100_c", -1));
        items.Add(new SendGiftItem("0_8", "French fries", 0, GiftCategories.FOOD, "100_c", -1));
        items.Add(new SendGiftItem("0_7", "Steak", 0, GiftCategories.FOOD, "500_c", -1));

        items.Add(new SendGiftItem("1_0", "Sosa-Cola", 0, GiftCategories.DRINKS, "100_c", -1));
        items.Add(new SendGiftItem("1_1", "Coffee", 0, GiftCategories.DRINKS, "150_c", -1));
        items.Add(new SendGiftItem("1_2", "Mojito cocktail", 0, GiftCategories.DRINKS, "200_c", -1));
        items.Add(new SendGiftItem("1_9", "Energy drink", 0, GiftCategories.DRINKS, "200_c", -1));
        items.Add(new SendGiftItem("1_3", "Milk", 0, GiftCategories.DRINKS, "250_c", -1));
        items.Add(new SendGiftItem("1_4", "Beer", 0, GiftCategories.DRINKS, "300_c", -1));
        items.Add(new SendGiftItem("1_5", "Whiskey", 0, GiftCategories.DRINKS, "500_c", -1));
        items.Add(new SendGiftItem("1_6", "Champagne", 1, GiftCategories.DRINKS, "1000_c", -1));
        items.Add(new SendGiftItem("1_7", "Cognac", 1, GiftCategories.DRINKS, "1000_c", -1));
        items.Add(new SendGiftItem("1_8", "Calvados", 2, GiftCategories.DRINKS, "2500_c", -1));

        items.Add(new SendGiftItem("2_0", "Cowboy hat", 1, GiftCategories.HATS, "1000_c", -1));
        items.Add(new SendGiftItem("2_1", "Snapback", 1, GiftCategories.HATS, "1500_c", -1));
        items.Add(new SendGiftItem("2_2", "Propeller hat", 1, GiftCategories.HATS, "1500_c", -1));
        items.Add(new SendGiftItem("2_3", "Magister hat", 1, GiftCategories.HATS, "1500_c", -1));
        items.Add(new SendGiftItem("2_4", "Winter hat", 1, GiftCategories.HATS, "1500_c", -1));
        items.Add(new SendGiftItem("2_5", "Magic hat", 2, GiftCategories.HATS, "2500_c", -1));
        items.Add(new SendGiftItem("2_9", "Apollo creed hat", 2, GiftCategories.HATS, "2500_c", -1));
        items.Add(new SendGiftItem("2_6", "Football helmet", 2, GiftCategories.HATS, "2500_c", -1));
        items.Add(new SendGiftItem("2_7", "Firefighter helmet", 3, GiftCategories.HATS, "5000_c", -1));
        items.Add(new SendGiftItem("2_8", "Robot helmet", 5, GiftCategories.HATS, "10000_c", -1));

        items.Add(new SendGiftItem("3_0", "Cat charm", 2, GiftCategories.BLING_BLINGS, "2500_c", -1));
        items.Add(new SendGiftItem("3_1", "Lizard brooch", 3, GiftCategories.BLING_BLINGS, "5000_c", -1));
        items.Add(new SendGiftItem("3_8", "Diamond shamrock", 5, GiftCategories.BLING_BLINGS, "7500_c", -1));
        items.Add(new SendGiftItem("3_2", "Ace of spades", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        items.Add(new SendGiftItem("3_3", "Cornucopia", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        items.Add(new SendGiftItem("3_4", "King's crown", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        items.Add(new SendGiftItem("3_5", "Golden gun", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        items.Add(new SendGiftItem("3_9", "Golden watch", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        items.Add(new SendGiftItem("3_6", "King's ransom", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
        // This entry has the highest lifetime (30) and the highest cost in the catalogue; no code
        // here validates or caps either value.
        items.Add(new SendGiftItem("3_7", "Pouch of diamonds", 30, GiftCategories.BLING_BLINGS, "50000_c", -1));

        items.Add(new SendGiftItem("4_0", "Heart cup", 1, GiftCategories.ROMANTICS, "100_c", -1));
        items.Add(new SendGiftItem("4_1", "Kiss", 1, GiftCategories.ROMANTICS, "250_c", -1));
        items.Add(new SendGiftItem("4_2", "Teddy bear", 1, GiftCategories.ROMANTICS, "250_c", -1));
        items.Add(new SendGiftItem("4_8", "Love lemonade", 1, GiftCategories.ROMANTICS, "350_c", -1));
        items.Add(new SendGiftItem("4_3", "Roses", 1, GiftCategories.ROMANTICS, "500_c", -1));
        items.Add(new SendGiftItem("4_4", "Peonies", 1, GiftCategories.ROMANTICS, "500_c", -1));
        items.Add(new SendGiftItem("4_5", "Chamomile", 1, GiftCategories.ROMANTICS, "500_c", -1));
        items.Add(new SendGiftItem("4_6", "Box of sweets", 3, GiftCategories.ROMANTICS, "2500_c", -1));
        items.Add(new SendGiftItem("4_7", "Diamond ring", 30, GiftCategories.ROMANTICS, "25000_c", -1));

        items.Add(new SendGiftItem("5_0", "Duck", 0, GiftCategories.TOYS, "200_c", -1));
        items.Add(new SendGiftItem("5_1", "Einstein doll", 1, GiftCategories.TOYS, "500_c", -1));
        items.Add(new SendGiftItem("5_8", "Funny glove", 1, GiftCategories.TOYS, "750_c", -1));
        items.Add(new SendGiftItem("5_2", "Magic 8-ball", 1, GiftCategories.TOYS, "1000_c", -1));
        items.Add(new SendGiftItem("5_3", "Bunny slippers", 1, GiftCategories.TOYS, "1000_c", -1));
        items.Add(new SendGiftItem("5_4", "Red mad robot", 1, GiftCategories.TOYS, "1500_c", -1));
        items.Add(new SendGiftItem("5_9", "Piggy bank", 1, GiftCategories.TOYS, "2000_c", -1));
        items.Add(new SendGiftItem("5_5", "Clockwork teeth", 1, GiftCategories.TOYS, "2500_c", -1));
        items.Add(new SendGiftItem("5_6", "Joystick", 3, GiftCategories.TOYS, "2500_c", -1));
        items.Add(new SendGiftItem("5_7", "Hoverboard", 7, GiftCategories.TOYS, "10000_c", -1));

        // Every sports item shares the same lifetime and cost, so here the order simply follows
        // the id.
        items.Add(new SendGiftItem("6_0", "Bowling", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_1", "Weightlifting", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_2", "Basketball", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_3", "Hockey", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_4", "Skating", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_5", "Baseball", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_6", "Boxing", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_7", "Football", 7, GiftCategories.SPORTS, "10000_c", -1));
        items.Add(new SendGiftItem("6_8", "Tennis", 7, GiftCategories.SPORTS, "10000_c", -1));
    }

    /// <summary>
    /// Plain get/set with no side effects; unlike TopRingWidget.RingName, assigning it does not
    /// save anything.
    /// </summary>
    public bool IsAllowed {
        get { return isAllowed; }
        set { isAllowed = value; }
    }
}

/// <summary>
/// One catalogue entry: the id is fixed at construction, while title, lifetime, category, cost and
/// count stay publicly settable.
/// </summary>
public class SendGiftItem
{
    /// <summary>
    /// Private, with no property; it is read only through GetCategoryId and GetItemId.
    /// </summary>
    string id;

    public SendGiftItem(string id, string title, int lifetime, GiftCategories categoty, string cost, int count) {
        this.id = id;
        this.title = title;
        this.lifetime = lifetime;
        this.category = categoty;
        this.cost = cost;
        this.count = count;
    }

    public string title { get; set; }
    public int lifetime { get; set; }
    public GiftCategories category { get; set; }
    public string cost { get; set; }
    public int count { get; set; }

    /// <summary>
    /// Returns the text before the first underscore, so "3_7" gives "3"; an id without an
    /// underscore returns the whole id.
    /// </summary>
    public string GetCategoryId() {
        return id.Split('_')[0];
    }

    /// <summary>
    /// Returns the text between the first and second underscore, so "3_7" gives "7"; an id with no
    /// underscore makes index 1 out of range and throws IndexOutOfRangeException.
    /// </summary>
    public string GetItemId() {
        return id.Split('_')[1];
    }
}

/// <summary>
/// Display record for one category: a title, a header sprite name and the GiftCategories value that
/// links it to items.
/// </summary>
public class SendGiftCategory
{
    public SendGiftCategory(string title, string sprHeader, GiftCategories categoty) {
        this.title = title;
        this.spriteHeader = sprHeader;
        this.category = categoty;
    }
    public string title { get; set; }
    public string spriteHeader { get; set; }
    public GiftCategories category { get; set; }
}
