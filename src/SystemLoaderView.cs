/*
 * A loading overlay driven by global events. Show picks the main sprite and the localized message
 * from the state string, plays the show animation, and restarts a coroutine that cycles colors
 * across the parts. Hide stops the cycle, resets every part and plays the hide animation. An
 * animation event reports end_system_loader_show back to the logic.
 */
using System.Collections;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SystemLoaderView : AssignerBase, IAssigner
{
    public Image mainImage;
    public Sprite[] mainImageSprites;
    public LoaderPartView[] parts;
    public Color[] colors;
    public Text message;
    public Animation animation;
    private string state = string.Empty;
    private bool isLoading = false;

    public override void _Start()
    {
        base._Start();
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_system_loader_panel":
                Show((string)args.Args[0]);
                break;
            case "on_hide_system_loader_panel":
                Hide();
                break;
        }
    }

    private void Show(string state)
    {
        Debug.Log(state);
        this.state = state;
        // WAITING... and RECONNECTING... use sprites 1 and 2, and any other state uses sprite 0.
        // The message key is LOADING_ followed by the state.
        switch (state)
        {
            case "WAITING...":
                mainImage.sprite = mainImageSprites[1];
                break;
            case "RECONNECTING...":
                mainImage.sprite = mainImageSprites[2];
                break;
            default:
                mainImage.sprite = mainImageSprites[0];
                break;
        }
        message.text = TextManager.GetString("LOADING_" + state);

        animation.Play("SystemLoaderShow");

        isLoading = true;

        // Stopping first keeps a single cycle running. A stop by name only affects coroutines
        // started by name, so both calls use the string form.
        StopCoroutine("RefreshColor");
        StartCoroutine("RefreshColor");
    }

    private void Hide()
    {
        isLoading = false;
        StopCoroutine("RefreshColor");
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].Reset();
        }

        animation.Play("GamePanelHide");
    }

    IEnumerator RefreshColor()
    {
        // Each pass gives part i the color at (startIndex + i) mod the part count, then moves
        // startIndex down by one. With four parts, the first pass uses colors 3, 0, 1, 2 and the
        // next 2, 3, 0, 1, so the pattern shifts one part every 0.15 s. colors needs at least as
        // many entries as parts.
        int startIndex = parts.Length-1;

        while (isLoading)
        {
            int i, index = startIndex;
            for (i=0; i<parts.Length; i++)
            {
                parts[i].InitRecolor(colors[index]);
                index++;
                if (index >= parts.Length) index = 0;
            }

            yield return new WaitForSeconds(0.15f);

            startIndex--;
            if (startIndex<0) startIndex = parts.Length - 1;
        }
    }

    public void AnimationEventTrigget(string nameAnim)
    {
        // The animation name is not checked; any trigger sends the event.
        SendActiveLogic("end_system_loader_show");
    }

}
