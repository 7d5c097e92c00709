/*
 * Shows recent results from a string, one item per character, where '1' is a win and any other
 * character a loss. Items beyond the string length are hidden, and Start hides all items until
 * Refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Last5GamesView : MonoBehaviour 
{
    public Last5GamesItemView[] items;
    
    void Start()
    {
        for(int a = 0; a < items.Length; a++)
        {
            items[a].gameObject.SetActive(false);
        }
    }

    public void Refresh(string last5Games)
    {
        int count = last5Games.Length;
        for(int a = 0; a < items.Length; a++)
        {
            if(a < count)
            {
                items[a].gameObject.SetActive(true);
                items[a].SetItem(last5Games[a] == '1' ? true : false);
            }
            else
            {
                items[a].gameObject.SetActive(false);
            }
        }
    }
}
