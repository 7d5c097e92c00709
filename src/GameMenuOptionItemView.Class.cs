/*
 * Toggle item in the game menu for one named option.
 */
using UnityEngine;
using ru.evrevex.logic;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class GameMenuOptionItemView : MonoBehaviour 
{

    /// <summary>
    /// This field hides the inherited Object.name and serves as the option key.
    /// </summary>
    public string name;

    public Image icon;
    public Image disableIcon;

    public Button button;

    bool isActive;


}
