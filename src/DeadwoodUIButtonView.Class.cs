using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class DeadwoodUIButtonView : MonoBehaviour 
{
    public Button mainButton;

    /// <summary>
    /// Every image here is tinted together to show the button state.
    /// </summary>
    public Image[] images;
}
