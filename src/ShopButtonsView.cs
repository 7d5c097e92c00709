/*
 * Shows or hides a group of shop buttons by setting rectTransform's scale to one or zero, which
 * keeps the object active.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonsView : GameComponentBase, IGameComponent
{
    public RectTransform rectTransform;
    public Button[] buttons;

    public override event DLogicEvent OnResult;

    #region VISUAL ==================
    public void Show()
    {
        rectTransform.localScale = new Vector3(1, 1, 1);
    }
    public void Hide()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }
    #endregion
}
