/*
 * Runs the in-game menu. It listens for global logic events to show or hide the panel, update
 * option toggles and relocalize labels, and it sends button clicks and option changes back with
 * SendActiveLogic. _Start wires every option item's click to OnOptionsItemClick before the first
 * localization.
 */
using UnityEngine;
using ru.evrevex.logic;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class GameMenuView : AssignerBase, IAssigner {

    public override void _Start()
    {
        base._Start();
        for (int i = 0; i < options.Length; i++)
        {
            options[i].OnButtonClick += OnOptionsItemClick;
        }

        Localization();
    }

    void OnOptionsItemClick(params object[] args)
    {
        // Forwarded as "mod_changed_options" with the option name and its new state.
        SendActiveLogic(new object[]{"mod_changed_options",new object[]{(string)args[0],(bool)args[1]}});
    }

    #region Handle Methods

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {

        switch (args.EventName)
        {
            case "on_show_game_menu_panel":

                // The arguments must be a bool and two strings: single mode, bet text and points
                // text.
                Show((bool)args[0], (string)args[1], (string)args[2]);

                break;

            case "on_hide_game_menu_panel":

                Hide();

                break;

            case "on_show_options":

                Refresh(args.Args);

                break;

            case "on_localization":

                Localization();

                break;
        }
    }

    void Show(bool isSingle, string bet, string points)
    {
        // Single mode shows the restart button and hides bet and points; otherwise the reverse
        // applies, with the given texts and a different show clip.
        if (isSingle)
        {
            restartButton.gameObject.SetActive(true);
            spacing.SetActive(true);

            betInfoObj.SetActive(false);
            pointsInfoObj.SetActive(false);

            animation.Play("GameMenuAnimation_SHOW3");
        }
        else
        {
            restartButton.gameObject.SetActive(false);
            spacing.SetActive(false);

            betInfoObj.SetActive(true);
            pointsInfoObj.SetActive(true);

            betInfoText.text = bet;
            pointsInfoText.text = points;

            animation.Play("GameMenuAnimation_SHOW2");
        }
    }

    void Hide()
    {
        animation.Play("GameMenuAnimation_HIDE");
    }


   

    #endregion

    #region UI Events

    public void OnClick(string name)
    {
        // The command name is "mod_" followed by the button's name argument, sent with empty event
        // arguments.
        SendActiveLogic(new object[]{"mod_" + name, new LogicEventArgs()});
    }

    public void OnAnimationTrigger(string name)
    {
        switch (name)
        {
            case "show":
                break;
            case "hide":
                break;
        }
    }

    #endregion

    void Refresh(object[] args)
    {
        string nameOptions = (string)args[0];

        // Only sound, music and vibration are applied; any other name is ignored.
        switch (nameOptions)
        {
            case ("sound"):
            case ("music"):
            case ("vibration"):
                SetOptions(nameOptions, (bool)args[1]);
                break;
        }
    }

    void SetOptions(string name, bool isActive)
    {
        foreach (GameMenuOptionItemView item in options)
        {
            // Stops at the first item with a matching name; if none matches, nothing changes.
            if (item.name == name)
            {
                item.SetOption(isActive);
                break;
            }
        }
    }

    #region Localization

    void Localization()
    {
        for (int i = 0; i < textObjects.Length; i++)
        {

            // Null slots are skipped, and each label's GameObject name is its text key.
            if (textObjects[i] != null)
            {
                string objName = textObjects[i].name;
                textObjects[i].text = TextManager.GetString(objName);
            }
        }
    }

    #endregion

}
