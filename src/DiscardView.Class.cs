/*
 * References and layout tables for the discard pile view.
 */
using UnityEngine;
using ru.evrevex.logic;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DiscardView : GameComponentBase, IGameComponent
{
    public RectTransform container;
    public Transform opponentHandPosition;
    public List<CardView> cards;
    public Button discardButton;


    public GameObject[] cardBackObjects;

    /// <summary>
    /// Container offsets indexed by the pile-size level from SetDiscardCount, 0 to 3; for example,
    /// level 0 puts the container at (0, -17).
    /// </summary>
    float[] posContainerX = new float[]{0, 2, -1, 0};
    float[] posContainerY = new float[]{-17f, -8, -2, 0};

    public override event DLogicEvent OnResult;
}
