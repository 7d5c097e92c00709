/*
 * Turns the panel's clicks and toggle changes into OnResult events, re-enables the buttons on
 * request and localizes labels by name.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public partial class DailyBonusView{

    public void OnButtonClick(string name)
    {
        // Both buttons lock before reporting, so a second click can't send another event until
        // RefreshButtons or ShowTotalWin unlocks them.
        buySpin.interactable = false;
        closeDailyBonus.interactable = false;

        OnResult(this, new LogicEventArgs("btn_" + name));
    }


    public void OnValueChange()
    {
        OnResult(this, new LogicEventArgs("btn_check_share",shareToggle.isOn));
    }

    public void RefreshButtons(params object[] args)
    {
        args = args[0] as object[];
        buySpin.interactable = (bool)args[0];
        closeDailyBonus.interactable = (bool)args[0];
    }

    #region Localization

    public void Localization(params object[] args)
    {
        for (int i = 0; i < textObjects.Length; i++)
        {

            if (textObjects[i] != null)
            {
                string objName = textObjects[i].name;
                // The label's GameObject name is the lookup key, and null slots are skipped.
                textObjects[i].text = TextManager.GetString(objName);
            }
        }
    }

    #endregion
}
