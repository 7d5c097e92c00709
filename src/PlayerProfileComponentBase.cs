/*
 * Profile panel component that hides by scaling its RectTransform to zero instead of switching
 * renderers, and fills its Text objects with localized strings.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileComponentBase : GameComponentBase, IGameComponent
{
    public string name;
    public RectTransform rectTransform; 
    public Text[] textObjects;

    public virtual event MainGameController.DChanged OnButtonClick;

    public override void Show(params object[] args)
    {
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public override void Hide(params object[] args)
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public void Localization()
    {
        foreach (Text txt in textObjects)
        {
            if(txt != null)
            {
                // The GameObject name of each Text is the lookup key, so renaming an object in the
                // scene changes which string it shows.
                string key = txt.name;
                txt.text = TextManager.GetString(key);
            }
        }
    }
}
