/*
 * A game-is-starting popup showing prize, bet and scores with a countdown. Global events show or
 * hide it, and showing also starts the countdown from SECONDS_DEFAULT, which Update steps once per
 * second. When the count goes past zero, the timer stops and end_game_is_starting goes to the
 * logic; the panel stays up until a hide event. Buttons send mod_game_ followed by their action
 * name.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SystemGameIsStartingView : AssignerBase, IAssigner
{
    public Text prize;
    public Text bet;
    public Text scores;
    public Text seconds;
    public Animation animation;
    public Text[] textObjects;

    private int SECONDS_DEFAULT = 10;

    private int currentSeconds;
    private float delayTimer;
    private bool timerOn;
    private bool isShow;

    public override void _Start()
    {
        base._Start();

        Localization();
        isShow = false;
    }

    void Update()
    {
        if (timerOn)
        {
            delayTimer += Time.deltaTime;
            if (delayTimer >= 1f)
            {
                // Resetting to zero instead of subtracting one second drops the excess, so each
                // tick comes on the first frame after a full second since the last one.
                delayTimer = 0;
                SetSeconds();
            }
        }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_game_is_starting":
                // A second show while the panel is visible is ignored and does not restart the
                // countdown.
                if (isShow) return;
                Show((string)args.Args[0], (string)args.Args[1], (string)args.Args[2]);
                StartTimer();
                break;
            case "on_hide_game_is_starting":
                Hide();
                StopTimer();
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    public void OnClick(string action)
    {
        SendActiveLogic("mod_game_" + action);
    }

    private void Show(string prize, string bet, string scores)
    {
        isShow = true;
        this.prize.text = prize;
        this.bet.text = bet;
        this.scores.text = scores;
        animation.Play("GamePanelShow");
    }

    private void Hide()
    {
        isShow = false;
        animation.Play("GamePanelHide");
    }

    private void StartTimer()
    {
        currentSeconds = SECONDS_DEFAULT;
        seconds.text = currentSeconds.ToString();
        delayTimer = 0;
        timerOn = true;
    }

    private void StopTimer()
    {
        timerOn = false;
    }

    private void SetSeconds()
    {
        // Starting from 10, the display reads 9 down to 0. On the eleventh tick the count reaches
        // -1, so the end event comes about 11 seconds after the start.
        currentSeconds--;
        if (currentSeconds < 0)
        {
            StopTimer();
            SendActiveLogic("end_game_is_starting");
            return;
        }
        seconds.text = currentSeconds.ToString();
    }

    private void Localization()
    {
        foreach (Text t in textObjects)
        {
            // Each Text's GameObject name is its localization key; null entries are skipped.
            if (t != null)
            {
                string name = t.name;
                t.text = TextManager.GetString(name);
            }
        }
    }
}
