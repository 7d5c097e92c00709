/*
 * Shows a card symbol with its reward value and suit colors, and can make the symbol's gradient
 * blink. SetSymbol works everything out from the sprite name, read as a name and a suit separated
 * by an underscore. DoBlink starts a coroutine that toggles the gradient using a counter shared
 * with the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SymbolView : MonoBehaviour
{
    public Image symbol;
    public Text reward;
    public GradientColor imageGradient;
    private int countBlink = 5;

    public void SetSymbol(Sprite sprite)
    {
        symbol.sprite = sprite;
        // For example, "King_H" gives a reward of 500, red text and a dark red gradient. A name
        // without an underscore makes the suit lookup throw, and an unknown name or suit keeps the
        // earlier text or colors.
        var symbolName = sprite.name.Split('_')[0];
        var symbolSuit = sprite.name.Split('_')[1];

        switch (symbolName)
        {
            case "Ace":
                reward.text = "1000";
                break;
            case "King":
                reward.text = "500";
                break;
            case "Queen":
                reward.text = "200";
                break;
            case "Jack":
                reward.text = "100";
                break;
        }

        switch (symbolSuit)
        {
            case "D":
            case "H":
                reward.color = new Color32(255, 0, 0, 255);
                imageGradient.firstColor = new Color32(126, 0, 0, 255);
                imageGradient.secondColor = new Color32(28, 0, 0, 255);
                break;
            case "S":
            case "C":
                reward.color = new Color32(0, 0, 255, 255);
                imageGradient.firstColor = new Color32(1, 0, 30, 255);
                imageGradient.secondColor = new Color32(14, 21, 169, 255);
                break;
        } 
    }

    public void DoBlink()
    {
        // Restarting resets the shared counter, so a blink that is already running is pushed back
        // to 5 as well, and both coroutines count down the same value.
        countBlink = 5;
        StartCoroutine(Blink(UnityEngine.Random.Range(1, 1000)));
    }

    IEnumerator Blink(int rnd)
    {
        // Counts from 5 down to 0 in six steps of 0.1 s. The gradient is off at odd counts and on
        // at even ones, so it ends enabled.
        while (countBlink >= 0)
        {
            bool isShow = false;
            if (countBlink % 2 == 0)
            {
                isShow = true;
            }
            if (isShow)
            {
                imageGradient.enabled = true;
            }
            else
            {
                imageGradient.enabled = false;
            }
            countBlink--;
            yield return new WaitForSeconds(.1f);
        }
        yield break;
    }
}
