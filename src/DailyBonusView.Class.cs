/*
 * Holds the daily bonus panel's scene references and its result event, and fills the localized
 * labels once on Start through Localization.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public partial class DailyBonusView:GameComponentBase, IGameComponent
{
    public Animation animation;
    public Animation megaBonusAnimation;
    public RowBonusController rowBonusController;
    public Toggle shareToggle;

    public Text totalWin;
    public Text friendsBonus;

    public Animation totalWinAnim;
    public Button buySpin;
    public Button closeDailyBonus;

    /// <summary>
    /// Labels whose GameObject names serve as text keys for Localization.
    /// </summary>
    public Text[] textObjects;

    public override event DLogicEvent OnResult;

    // Use this for initialization
    void Start()
    {
        Localization();
    }
}
