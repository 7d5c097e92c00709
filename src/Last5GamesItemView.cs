/*
 * Shows one past game result: W on colors[0] when true, L on colors[1] when false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Last5GamesItemView : MonoBehaviour 
{
    public Text info;
    public Image bkg;
    public Color[] colors;

    public void SetItem(bool res)
    {
        if(res)
        {
            info.text = "W";
            bkg.color = colors[0];           
        }
        else
        {
            info.text = "L";
            bkg.color = colors[1];
        }
    }
}
