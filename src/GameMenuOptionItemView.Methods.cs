/*
 * Toggles an option icon between full and half opacity and reports the option name and new state
 * through OnButtonClick.
 */
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class GameMenuOptionItemView : MonoBehaviour {

    void Start()
    {
        // An empty handler keeps the event non-null, so OnClick can invoke it when no other
        // subscriber exists.
        OnButtonClick += (a)=>{};

        SetOption(true);
    }

    public event MainGameController.DChanged OnButtonClick;

    public void SetOption(bool isActive)
    {
        this.isActive = isActive;

        if (isActive)
        {
            icon.color = new Color(1, 1, 1, 1);
            disableIcon.enabled = false;
        }
        else
        {
            icon.color = new Color(1, 1, 1, 0.5f);
            disableIcon.enabled = true;
        }
    }

    #region UI Evetns

    public void OnClick()
    {
        if (isActive)
        {
            SetOption(false);
        }
        else
        {
            SetOption(true);
        }

        // The state sent is the one after toggling.
        OnButtonClick(new object[] {name,isActive});
    }

    #endregion
}
