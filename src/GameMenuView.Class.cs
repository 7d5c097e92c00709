/*
 * References for the in-game menu panel: layout parts for single mode or bet and points mode,
 * option toggles, its animation, and labels localized by GameObject name.
 */
using UnityEngine;
using ru.evrevex.logic;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class GameMenuView : AssignerBase, IAssigner
{
    public GameObject spacing;

    public Button restartButton;

    public GameObject betInfoObj;
    public GameObject pointsInfoObj;

    public Text betInfoText;
    public Text pointsInfoText;

    public GameMenuOptionItemView[] options;

    public Animation animation;

    public Text[] textObjects;


}
