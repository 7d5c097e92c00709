/*
 * Plays gift animations between player seats and maps gift ids to names and sprites. Start
 * computes a screen ratio, parses the built-in JSON catalog into mainDict, and subscribes to each
 * GiftView's end-of-transition event. ShowGift starts GiftTransition at once when the target's
 * gift slot is idle; otherwise it queues the request for that target. When a slot finishes, its
 * handler dequeues the next request and replays it after a one-second Pause. GiftTransition places
 * and plays the sender's portal effect and moves the target's GiftView from the sender's start
 * marker to the target's end marker, using the sprite from GetGiftSprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GiftFactory : MonoBehaviour
{
    /// <summary>
    /// gifts, positionsEnd and the queues are indexed by target seat minus one; positionsStart and
    /// portalsFx are indexed by sender seat minus one.
    /// </summary>
    public GiftView[] gifts;
    public RectTransform[] positionsStart;
    public RectTransform[] positionsEnd;
    public ParticleSystem[] portalsFx;

    public Sprite[] foodSprites;
    public Sprite[] drinksSprites;
    public Sprite[] hatsSprites;
    public Sprite[] blingblingsSprites;
    public Sprite[] romanticsSprites;
    public Sprite[] toysSprites;
    public Sprite[] sportsSprites;

    /// <summary>
    /// Portal offsets with one entry each for senders 1 and 2, divided by coefScreen in
    /// GiftTransition.
    /// </summary>
    float[] coefX = { -0.5f, -0.5f };
    float[] coefY = { 2.67f, -2.745f };
    float coefScreen = 1f;
    Dictionary<string, submodel> mainDict;
    /// <summary>
    /// Catalog keyed by category name. Each category has a numeric id and items as [item id,
    /// display name] pairs, and the display name doubles as the sprite name.
    /// </summary>
    string giftResponse =
        "{\"food\":"
        + "{\"items\":"
        + "[[\"0\", \"Apple\"], [\"1\", \"Cherry\"], [\"2\", \"Donut\"], [\"3\", \"Ice cream\"], [\"4\", \"Cake\"], [\"5\", \"Strawberry\"], [\"6\", \"Hamburger\"], [\"7\", \"Steak\"], [\"8\", \"French fries\"]],\"id\":0},"
        + "\"drinks\":"
        + "{\"items\":"
        + "[[\"0\", \"Sosa-Cola\"], [\"1\", \"Coffee\"], [\"2\", \"Mojito cocktail\"], [\"3\", \"Milk\"], [\"4\", \"Beer\"], [\"5\", \"Whiskey\"], [\"6\", \"Champagne\"], [\"7\", \"Cognac\"],"
        + "[\"8\", \"Calvados\"], [\"9\", \"Energy drink\"]],\"id\":1},"
        + "\"hats\":"
        + "{\"items\":"
        + "[[\"0\", \"Cowboy hat\"], [\"1\", \"Snapback\"], [\"2\", \"Propeller hat\"], [\"3\", \"Magister hat\"], [\"4\", \"Winter hat\"], [\"5\", \"Magic hat\"], [\"6\", \"Football helmet\"], [\"7\", \"Firefighter hat\"],"
        + "[\"8\", \"Robot helmet\"],[\"9\", \"Apollo creed hat\"]],\"id\":2},"
        + "\"blingblings\":"
        + "{\"items\":"
        + "[[\"0\", \"Cat charm\"], [\"1\", \"Lizard brooch\"], [\"2\", \"Ace of spades\"], [\"3\", \"Cornucopia\"], [\"4\", \"King's crown\"], [\"5\", \"Golden gun\"], [\"6\", \"King's ransom\"], [\"7\", \"Pouch of diamonds\"], [\"8\", \"Diamond shamrock\"], [\"9\", \"Golden watch\"]],\"id\":3},"
        + "\"romantics\":"
        + "{\"items\":"
        + "[[\"0\", \"Heart cup\"], [\"1\", \"Kiss\"], [\"2\", \"Teddy bear\"], [\"3\", \"Roses\"], [\"4\", \"Peonies\"], [\"5\", \"Chamomile\"], [\"6\", \"Box of sweets\"], [\"7\", \"Diamond ring\"], [\"8\", \"Love lemonade\"]],\"id\":4},"
        + "\"toys\":"
        + "{\"items\":"
        + "[[\"0\", \"Duck\"], [\"1\", \"Einstein doll\"], [\"2\", \"Magic 8-ball\"], [\"3\", \"Bunny slippers\"], [\"4\", \"Red mad robot\"], [\"5\", \"Clockwork teeth\"], [\"6\", \"Joystick\"], [\"7\", \"Hoverboard\"], [\"8\", \"Funny glove\"], [\"9\", \"Piggy bank\"]],\"id\":5},"
        + "\"sports\":"
        + "{\"items\":"
        + "[[\"0\", \"Bowling\"], [\"1\", \"Weightlifting\"], [\"2\", \"Basketball\"], [\"3\", \"Hockey\"], [\"4\", \"Skating\"], [\"5\", \"Baseball\"], [\"6\", \"Boxing\"], [\"7\", \"Football\"], [\"8\", \"Tennis\"]],\"id\":6}}";
    
    /// <summary>
    /// Shape of one catalog category, filled by Json.NET from the matching JSON property names.
    /// </summary>
    private class submodel
    {
        public string[][] items { get; set; }
        public int id { get; set; }
    }

    /// <summary>
    /// One pending gift request, kept while the target's slot is busy.
    /// </summary>
    private class giftShowResposne
    {
        public int senderId;
        public int targetId;
        public string giftId;
        public giftShowResposne(int _senderId, int _targetId, string _giftId)
        {
            senderId = _senderId; targetId = _targetId; giftId = _giftId;
        }
    }

    /// <summary>
    /// One FIFO queue per target seat, so gifts to the same player play in arrival order and other
    /// players are not delayed.
    /// </summary>
    Queue<giftShowResposne> queuePlayer1;
    Queue<giftShowResposne> queuePlayer2;
    Queue<giftShowResposne> queuePlayer3;
    Queue<giftShowResposne> queuePlayer4;

    void Start()
    {
        // Height over width, e.g. 1080 / 1920 = 0.5625 on a landscape screen, so a coefX of -0.5
        // becomes about -0.889.
        coefScreen = Screen.height * 1f / (Screen.width * 1f);

        // Parsed once here; GetGiftSprite, GetCategorySprite and GetName all read this dictionary,
        // so they need Start to have run.
        mainDict = JsonConvert.DeserializeObject<Dictionary<string, submodel>>(giftResponse);

        queuePlayer1 = new Queue<giftShowResposne>();
        queuePlayer2 = new Queue<giftShowResposne>();
        queuePlayer3 = new Queue<giftShowResposne>();this.queuePlayer4 = new Queue<giftShowResposne>();
        for (int i = 0; i < gifts.Length; i++)
        {
            // The handler reads the first argument as the finished gift's index and clears its
            // busy flag before checking that seat's queue.
            gifts[i].OnEndTransition += delegate (object[] args)
            {
                giftShowResposne resp = null;
                Debug.Log((int)args[0]);
                gifts[(int)args[0]].transition = false;
                switch ((int)args[0])
                {
                    case 0:
                        if (queuePlayer1.Count > 0)
                        {
                            resp = queuePlayer1.Dequeue();
                        }
                        break;
                    case 1:
                        if (queuePlayer2.Count > 0)
                        {
                            resp = queuePlayer2.Dequeue();
                        }
                        break;
                    case 2:
                        if (queuePlayer3.Count > 0)
                        {
                            resp = queuePlayer3.Dequeue();
                        }
                        break;
                    case 3:
                        if (queuePlayer4.Count > 0)
                        {
                            resp = queuePlayer4.Dequeue();
                        }
                        break;
                }
                // With an empty queue the slot stays idle until the next ShowGift.
                if (resp != null)
                    StartCoroutine(Pause(resp));
            };
        }
    }

    IEnumerator Pause(giftShowResposne response)
    {
        // Marking the slot busy before the wait makes a ShowGift that arrives during the pause
        // queue its request instead of starting a second move.
        gifts[response.targetId - 1].transition = true;
        yield return new WaitForSeconds(1f);
        GiftTransition(response.senderId, response.targetId, response.giftId);
    }


    public void ShowGift(int senderId, int targetId, string giftId)
    {
        // transition is the per-target busy flag; it is set here and in Pause and cleared only by
        // the end-of-transition handler.
        if (!gifts[targetId - 1].transition)
        {
            gifts[targetId - 1].transition = true;
            GiftTransition(senderId, targetId, giftId);
        }
        else
        {
            // targetId is 1-based, so target 1 uses queuePlayer1.
            switch (targetId - 1)
            {
                case 0:
                    queuePlayer1.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 1:
                    queuePlayer2.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 2:
                    queuePlayer3.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
                case 3:
                    queuePlayer4.Enqueue(new giftShowResposne(senderId, targetId, giftId));
                    break;
            }
        }
    }

    void GiftTransition(int senderId, int targetId, string giftId)
    {
        float x = coefX[senderId - 1] / coefScreen;
        float y = coefY[senderId - 1] / coefScreen;
        // Sender 2 takes its vertical offset from its start marker's local y instead of from
        // coefY.
        if (senderId - 1 == 1)
        {
            float newY = positionsStart[1].transform.localPosition.y * -4.88f / -456f;
            y = (newY * 0.562f) / coefScreen;
        }
            
        // x and y come from the screen-scaled offsets, and z is fixed at 10.
        portalsFx[senderId - 1].transform.position = new Vector3(x, y, 10);
        portalsFx[senderId - 1].Play();
        gifts[targetId - 1].Show(positionsStart[senderId - 1].localPosition, positionsEnd[targetId - 1].localPosition, GetGiftSprite(giftId));
    }

    public void HideGifts()
    {
        for (int i = 0; i < gifts.Length; i++)
        {
            gifts[i].Hide();
        }
    }

    public void HideGift(int index)
    {
        gifts[index].Hide();
    }

    public Sprite GetGiftSprite(string id)
    { 
        // Ids have the form category_item. For example, "2_5" is category 2, hats, item "5", Magic
        // hat, so the sprite named "Magic hat" in hatsSprites is returned. An id without '_' or
        // with a non-numeric category throws.
        int categoryId = int.Parse(id.Split(new char[] { '_' })[0]);
        string itemId = id.Split(new char[] { '_' })[1];
        foreach (KeyValuePair<string, submodel> pair in mainDict)
        {
            if (pair.Value.id == categoryId)
            {
                for (int i = 0; i < pair.Value.items.Length; i++)
                {
                    if (pair.Value.items[i][0] == itemId)
                    {
                        switch (pair.Key)
                        {
                            case "food":
                                return GetSprite(pair.Value.items[i][1], foodSprites);
                            case "drinks":
                                return GetSprite(pair.Value.items[i][1], drinksSprites);
                            case "hats":
                                return GetSprite(pair.Value.items[i][1], hatsSprites);
                            case "blingblings":
                                return GetSprite(pair.Value.items[i][1], blingblingsSprites);
                            case "romantics":
                                return GetSprite(pair.Value.items[i][1], romanticsSprites);
                            case "toys":
                                return GetSprite(pair.Value.items[i][1], toysSprites);
                            case "sports":
                                return GetSprite(pair.Value.items[i][1], sportsSprites);
                        }
                    }
                }
                // A matching category without the item ends the search with null, as do an unknown
                // category and a sprite array that lacks the name.
                return null;
            }
        }
        return null;
    }

    public Sprite GetCategorySprite(string nameCategory)
    {      
        // A category's picture is the sprite of its first item, e.g. "food" uses the sprite named
        // "Apple".
        if (mainDict.ContainsKey(nameCategory) && mainDict[nameCategory].items.Length > 0)
            {
            switch (nameCategory)
            {
                case "food":
                    return GetSprite(mainDict[nameCategory].items[0][1], foodSprites);
                case "drinks":
                    return GetSprite(mainDict[nameCategory].items[0][1], drinksSprites);
                case "hats":
                    return GetSprite(mainDict[nameCategory].items[0][1], hatsSprites);
                case "blingblings":
                    return GetSprite(mainDict[nameCategory].items[0][1], blingblingsSprites);
                case "romantics":
                    return GetSprite(mainDict[nameCategory].items[0][1], romanticsSprites);
                case "toys":
                    return GetSprite(mainDict[nameCategory].items[0][1], toysSprites);
                case "sports":
                    return GetSprite(mainDict[nameCategory].items[0][1], sportsSprites);
            }
        }
        return null;
    }

    private Sprite GetSprite(string title, Sprite[] sprites)
    {
        // Compares the full sprite name exactly and returns the first match.
        foreach (Sprite spr in sprites)
        {
            if (spr.name == title)
                return spr;
        }
        return null;
    }

    public string GetName(string id)
    {
        // Parses the same category_item form as GetGiftSprite but returns the display name, or
        // "???" when the category or item is unknown.
        int categoryId = int.Parse(id.Split(new char[] { '_' })[0]);
        string itemId = id.Split(new char[] { '_' })[1];
        foreach (KeyValuePair<string, submodel> pair in mainDict)
        {
            if (pair.Value.id == categoryId)
            {
                for (int i = 0; i < pair.Value.items.Length; i++)
                {
                    if (pair.Value.items[i][0] == itemId)
                    {
                        return pair.Value.items[i][1];
                    }
                }
                return "???";
            }
        }
        return "???";
    }
}
