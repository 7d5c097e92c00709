/*
 * Fills and shows the game-over score panel. ShowGameOver reads two scores from a nested argument
 * array, writes totals and winner or loser headers, moves the winner sticker, clears reward texts,
 * sets player names, switches the layout and plays the show clips. HideGameOver plays the hide
 * clip, and OnClick reports buttons as "btn_" plus the name.
 */
using UnityEngine;
using ru.evrevex.logic;
using DG.Tweening;
using UnityEngine.UI;

public partial class GameOverView : GameComponentBase, IGameComponent
{
    public RectTransform[] textToChangePosition;
    public RectTransform[] buttonsTransform;

    public RectTransform[] winnerStickerPositions;
    public Animation winnerStickerAnim;

    public GameObject timer;
    public GameObject timerText;

    public Text[] winnerHeaderText;
    public Text[] totalScoreText;

    public Animation animtaion;

    public Text[] rewardCoinsText;
    public Text[] playerNamesText;

    /// <summary>
    /// Anchored Y values for the two movable texts; the online layout places them higher than the
    /// single layout.
    /// </summary>
    float[] posYOnline = new float[] { -102f, -330.5f };
    float[] posYSingle = new float[] { -172.5f, -401.5f };

    public override event DLogicEvent OnResult;

    public void ShowGameOver(params object[] args)
    {
        // Unwraps the nested array; items 0 and 1 must be boxed ints.
        args = args[0] as object[];
        int scoreP1 = (int)args[0];
        int scoreP2 = (int)args[1];

        totalScoreText[0].text = "TOTAL " + scoreP1.ToString();
        totalScoreText[1].text = "TOTAL " + scoreP2.ToString();

        // A tie goes to the else branch: with 100 and 100, the first side reads LOSERS and the
        // sticker takes the second position.
        if (scoreP1 > scoreP2)
        {
            winnerHeaderText[0].text = "WINNERS";
            winnerHeaderText[1].text = "LOSERS";
            winnerStickerAnim.transform.localPosition = winnerStickerPositions[0].localPosition;
        }
        else 
        {
            winnerHeaderText[0].text = "LOSERS";
            winnerHeaderText[1].text = "WINNERS";
            winnerStickerAnim.transform.localPosition = winnerStickerPositions[1].localPosition;
        }

        SetRewardCoins();

        SetPlayerNames("Иван Сидоренко");

        // Passing true selects the single layout, which hides the timer and uses posYSingle.
        ChangePositionTexts(true);

        // Both clips start together, on the panel's own Animation and on the sticker's.
        GetComponent<Animation>().Play("ScoreRoundShow");

        winnerStickerAnim.Play("WinnerSticker_SHOW");
    }

    public void HideGameOver(params object[] args)
    {
        GetComponent<Animation>().Play("ScoreRoundHide");
    }


    private void ChangePositionTexts(bool isSingle)
    {
        if (isSingle == true)
        {
            timer.SetActive(false);
            timerText.SetActive(false);

            textToChangePosition[0].anchoredPosition = new Vector2(textToChangePosition[0].anchoredPosition.x, posYSingle[0]);
            textToChangePosition[1].anchoredPosition = new Vector2(textToChangePosition[1].anchoredPosition.x, posYSingle[1]);
        }
        else
        {
            timer.SetActive(true);
            timerText.SetActive(true);

            textToChangePosition[0].anchoredPosition = new Vector2(textToChangePosition[0].anchoredPosition.x, posYOnline[0]);
            textToChangePosition[1].anchoredPosition = new Vector2(textToChangePosition[1].anchoredPosition.x, posYOnline[1]);
        }

    }

    private void SetRewardCoins() {
        rewardCoinsText[0].text = string.Empty;
        rewardCoinsText[1].text = string.Empty;
        rewardCoinsText[2].text = string.Empty;
        rewardCoinsText[3].text = string.Empty;
    }

    private void SetPlayerNames(string name) {
        // Each name shows its first ten characters plus "..."; Substring throws if the name is
        // shorter than ten characters.
        playerNamesText[0].text = name.Substring(0,10) + "...";
        playerNamesText[1].text = name.Substring(0, 10) + "...";
        playerNamesText[2].text = name.Substring(0, 10) + "...";
        playerNamesText[3].text = name.Substring(0, 10) + "...";
    }

    #region UI Events

    public void OnClick(string name)
    {
        OnResult(this, new LogicEventArgs("btn_" + name));
    }

    #endregion
}
