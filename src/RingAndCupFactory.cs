/*
 * Looks up a sprite by exact name, returning the first match or null.
 */
using UnityEngine;

public class RingAndCupFactory : MonoBehaviour
{
    public Sprite[] sprites;

    public Sprite GetSprite(string title)
    {
        foreach (Sprite spr in sprites)
        {
            if (spr.name == title)
                return spr;
        }
        return null;
    }
}
