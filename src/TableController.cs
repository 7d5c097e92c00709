/*
 * Sets the table sprite and layout colors by table name and drives two looping pulse animations,
 * one per layout index. SetTable applies the colors and then rebuilds paused sequences from them.
 * SetLayoutAnim later restarts or pauses those sequences. SetTable must run first, since the
 * sequence arrays hold nulls until SetSequence fills them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ru.evrevex.logic;

public class TableController : GameComponentBase, IGameComponent
{
    public Image table;

    public Sprite[] tables;

    public Image[] layoutImg;

    public Text[] layoutText;

    public Color32[] layoutColors;

    private Sequence[] imgLayoutSequence = new Sequence[2];

    private Sequence[] txtLayoutSequence = new Sequence[2];

    public override event DLogicEvent OnResult;

    public void SetTable(params object[] args)
    {
        // Arguments arrive wrapped: the first element is itself an object array whose first entry
        // is the table name.
        args = args[0] as object[];

        // A name that matches no sprite keeps the current table sprite but still updates the
        // colors.
        foreach (Sprite table in tables)
        {
            if (table.name == (string)args[0])
            {
                this.table.sprite = table;
                break;
            }
        }

        SetLayoutColor((string)args[0]);
    }

    private void SetLayoutColor(string name)
    {
        int colorIndex = 0;
        // Unknown names fall back to palette 0, and "xo" needs at least five layoutColors entries.
        switch (name)
        {
            case "default":
            case "black_spades":
                colorIndex = 0;
                break;
            case "neon_blue":
                colorIndex = 1;
                break;
            case "neon_red":
                colorIndex = 2;
                break;
            case "cowboy":
                colorIndex = 3;
                break;
            case "xo":
                colorIndex = 4;
                break;
        }

        foreach (Image layoutImg in layoutImg)
        {
            layoutImg.color = layoutColors[colorIndex];
        }
        foreach (Text layoutText in layoutText)
        {
            layoutText.color = new Color32(layoutColors[colorIndex].r, layoutColors[colorIndex].g, layoutColors[colorIndex].b, 150);
        }

        // Runs after the colors are set, because each text sequence captures the text's current
        // RGB.
        SetSequence(0);
        SetSequence(1);
    }

    public void SetLayoutAnim(params object[] args)
    {
        args = args[0] as object[];

        // Mode 0 restarts layout 1, mode 1 restarts layout 0, mode 2 restarts both, and -1 pauses
        // everything and restores full opacity. Any other value does nothing.
        int layoutAnimMode = (int)args[0];

        if (layoutAnimMode == -1)
        {
            PauseSequences();
            SetDefaultState();
            return;
        }

        switch (layoutAnimMode)
        {
            case 0:
                imgLayoutSequence[1].Restart(true, -1f);
                txtLayoutSequence[1].Restart(true, -1f);
                break;

            case 1:
                imgLayoutSequence[0].Restart(true, -1f);
                txtLayoutSequence[0].Restart(true, -1f);
                break;

            case 2:
                imgLayoutSequence[0].Restart(true, -1f);
                txtLayoutSequence[0].Restart(true, -1f);
                imgLayoutSequence[1].Restart(true, -1f);
                txtLayoutSequence[1].Restart(true, -1f);
                break;
        }
    }

    private void SetSequence(int index)
    {
        // The old sequence is killed first so its endless loop does not keep tweening alongside
        // the new one.
        if (imgLayoutSequence[index] != null) imgLayoutSequence[index].Kill();
        imgLayoutSequence[index] = DOTween.Sequence();
        // Image alpha fades to 0.5 and back to 1, one second each way, looping forever but paused
        // until SetLayoutAnim restarts it.
        imgLayoutSequence[index].Append(layoutImg[index].DOFade(0.5f, 1f));
        imgLayoutSequence[index].Append(layoutImg[index].DOFade(1, 1f));
        imgLayoutSequence[index].SetLoops(-1);
        imgLayoutSequence[index].Pause();

        if (txtLayoutSequence[index] != null) txtLayoutSequence[index].Kill();
        txtLayoutSequence[index] = DOTween.Sequence();
        // Text alpha pulses between 50 and 150 of 255, using the RGB read at build time.
        txtLayoutSequence[index].Append(layoutText[index].DOColor(new Color32(((Color32)layoutText[index].color).r, ((Color32)layoutText[index].color).g, ((Color32)layoutText[index].color).b, 50), 1f));
        txtLayoutSequence[index].Append(layoutText[index].DOColor(new Color32(((Color32)layoutText[index].color).r, ((Color32)layoutText[index].color).g, ((Color32)layoutText[index].color).b, 150), 1f));
        txtLayoutSequence[index].SetLoops(-1);
        txtLayoutSequence[index].Pause();
    }

    public void PauseSequences(params object[] args)
    {
        imgLayoutSequence[0].Pause();
        txtLayoutSequence[0].Pause();

        imgLayoutSequence[1].Pause();
        txtLayoutSequence[1].Pause();
    }

    private void SetDefaultState()
    {
        // Tweens of 0.01 seconds snap image alpha back to 1 and text alpha back to 150.
        layoutImg[0].DOFade(1f, 0.01f);
        layoutImg[1].DOFade(1f, 0.01f);

        layoutText[0].DOColor(new Color32(((Color32)layoutText[0].color).r, ((Color32)layoutText[0].color).g, ((Color32)layoutText[0].color).b, 150), 0.01f);
        layoutText[1].DOColor(new Color32(((Color32)layoutText[1].color).r, ((Color32)layoutText[1].color).g, ((Color32)layoutText[1].color).b, 150), 0.01f);
    }
}
