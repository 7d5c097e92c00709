/*
 * Maps a collection id and an item id to a sprite: the collection id picks one of seven
 * inspector-assigned arrays, and the item id, parsed as an int, indexes it.
 */
using UnityEngine;

public class CollectionFactory : MonoBehaviour
{
    public Sprite[] rocknrollCollectionSprites;
    public Sprite[] mafiaCollectionSprites;
    public Sprite[] wildWestCollectionSprites;
    public Sprite[] holywoodCollectionSprites;
    public Sprite[] clockCollectionSprites;
    public Sprite[] baseballCollectionSprites;
    public Sprite[] usaSymbolsCollectionSprites;

    public Sprite GetSprite(string collectionId, string itemId)
    {
        // Ids are not in field order: "1" selects wildWestCollectionSprites and "2" selects
        // mafiaCollectionSprites, so ("2", "3") returns mafiaCollectionSprites[3]. Unknown
        // collection ids give null, while a non-numeric or out-of-range item id throws.
        switch (collectionId)
        {
            case "0":
                return rocknrollCollectionSprites[int.Parse(itemId)];
            case "1":
                return wildWestCollectionSprites[int.Parse(itemId)];
            case "2":
                return mafiaCollectionSprites[int.Parse(itemId)];
            case "3":
                return holywoodCollectionSprites[int.Parse(itemId)];
            case "4":
                return clockCollectionSprites[int.Parse(itemId)];
            case "5":
                return baseballCollectionSprites[int.Parse(itemId)];
            case "6":
                return usaSymbolsCollectionSprites[int.Parse(itemId)];
            default:
                return null;
        }
    }
}
