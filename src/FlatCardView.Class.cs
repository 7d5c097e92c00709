using UnityEngine;
using ru.evrevex.logic;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class FlatCardView : MonoBehaviour
{

    public Image mainSpr;

    public Animation animation;

    RectTransform rectTransform;

    /// <summary>
    /// f_position is shared by local and global moves, so starting one kind ends the other.
    /// </summary>
    float f_position;
    bool  rotating = false;
    float f_rotate;
    Vector3 startRotate;
    Vector3 endRotate;

    bool moving_global = false;
    bool moving = false;
    Vector3 startPosition;
    Vector3 endPosition;

    /// <summary>
    /// Fade duration in seconds, set by HideAlpha or ShowAlpha.
    /// </summary>
    [Range(0,1)]
    public float timeShowing;
    float currentAlpha;

    /// <summary>
    /// Rotations and moves take this many seconds, 0.2.
    /// </summary>
    float smoothAnimation = 0.2f;
}
