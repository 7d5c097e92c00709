/*
 * Shows a number label and flies it along a two-point DOTween Catmull-Rom path. When each move
 * finishes it raises OnTransitionEnd with a tag built from eventName. Show and Hide switch
 * visibility by scale, so the object stays active.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using DG.Tweening;

public class DeadwoodCountView : MonoBehaviour {
    public RectTransform rectTransform;
    public Text count;
    public string eventName;

    bool moving;
    float smoothAnimation = 0.2f;

    Vector3 startPosition;
    Vector3 endPosition;

    float f_position;

    /// <summary>
    /// Start adds an empty handler, so the completion callbacks can invoke the event without
    /// checking for null.
    /// </summary>
    public event MainGameController.DChanged OnTransitionEnd;

    void Start()
    {
        OnTransitionEnd += delegate (object[] a) { };
    }

    public void Show(int deadwoodCount)
    {
        count.text = deadwoodCount.ToString();
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public void Hide()
    {
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Bends the path through (0, 0, endValue.z) on the way to endValue over 1.5s with OutCubic
    /// easing, then reports eventName + "_first".
    /// </summary>
    public void DoFirstMove(Vector3 endValue)
    {
        float x = 0;
        float y = 0;
        float z = endValue.z;

        var path = new Vector3(x, y, z);

        rectTransform.DOPath(new[] { path, endValue }, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            OnTransitionEnd(new object[] { eventName + "_first" });
        });
    }

    /// <summary>
    /// Same as DoFirstMove, but the via-point is at x -400 and at y -50 for "deadwood1" or 50
    /// otherwise, so two counters curve in opposite directions.
    /// </summary>
    public void DoSecondMove(Vector3 endValue)
    {
        float x = -400;
        float y = eventName == "deadwood1" ? -50 : 50;
        float z = endValue.z;

        var path = new Vector3(x, y, z);

        rectTransform.DOPath(new[] { path, endValue }, 1.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            OnTransitionEnd(new object[] { eventName + "_second"});
        });
    }
}
