/*
 * State for a deck of 24 card views built inside a container and dealt toward hand positions.
 */
using UnityEngine;
using ru.evrevex.logic;
using System.Collections.Generic;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DeckView : GameComponentBase, IGameComponent
{
    const int COUNT_CARD = 24;

    public GameObject cardPrefab;
    public Transform container;
    public Transform[] positionsInHand;

    List<FlatCardView>  cards;

    /// <summary>
    /// Number of cards instantiated so far.
    /// </summary>
    int currentCountCard;
   
    bool firstUpdate;
}
