/*
 * Plays a banner effect for a "gin" or "undercut" knock. It picks the sprite and size, bobs the
 * image while it fades in, then shrinks it and flies it to a target point before raising
 * OnTransitionEnd. A second path, driven frame by frame, uses InitTransition and InitResize, and
 * Update polls the moving and resizing flags to lerp position and scale by hand. Both paths act on
 * the same rectTransform, and the manual path shares one duration field, smoothAnimation, between
 * move and resize. Any other knock type raises OnTransitionEnd at once without showing anything,
 * so a caller waiting on the event still gets it.
 */
using DG.Tweening;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraPointsView : MonoBehaviour
{
    public RectTransform rectTransform;
    public Image image;
    public Sprite[] sprites;

    bool moving;
    Vector3 startPosition;
    Vector3 endPosition;
    /// <summary>
    /// Progress of the manual move from 0 to 1; Transition adds deltaTime / smoothAnimation to it
    /// each frame.
    /// </summary>
    float f_position;

    bool resizing;
    float f_size;
    private Vector3 startSize;
    private Vector3 endSize;
    public event MainGameController.DChanged OnTransitionEnd;
    /// <summary>
    /// One duration in seconds shared by move and resize, re-read every frame, so the last Init
    /// call sets it for both: InitTransition(p, 1) followed by InitResize(s, 0.2) makes the move
    /// also finish in about 0.2 s.
    /// </summary>
    private float smoothAnimation = 0.2f;
    // Use this for initialization
    void Start()
    {
        // The empty handler keeps OnTransitionEnd non-null, so the direct invocations below need
        // no null check once Start has run.
        OnTransitionEnd += delegate (object[] a) { };
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            Transition();
        }

        if (resizing)
        {
            Resize();
        }
    }

    /// <summary>
    /// Показать эффект если это GIN или UNDERCUT
    /// </summary>
    /// <param name="knockType"></param>
    /// <param name="endPosition"></param>
    public void Show(string knockType, Vector3 endPosition)
    {
        switch (knockType)
        {
            case "gin":
                image.sprite = sprites[0];
                // Width and height each get fixed padding, giving 623 x 592 for gin and 1055 x 528
                // for undercut.
                image.rectTransform.sizeDelta = new Vector2(559 + 64, 566 + 26);// w h                
                break;
            case "undercut":
                image.sprite = sprites[1];// UNDERCUT
                image.rectTransform.sizeDelta = new Vector2(991 + 64, 464 + 64);
                break;
            default:
                // Nothing to show, but the end event is still raised so the caller's sequence goes
                // on.
                OnTransitionEnd(this);// выходим и отдаем команду, что анимация завершена!!!
                return;
        }
        // Resets to transparent, centred and full scale, because a previous run leaves scale at
        // zero and position at the old target.
        image.color = new Color32(255, 255, 255, 0);
        rectTransform.localPosition = new Vector3(0, 0, 0);
        rectTransform.localScale = new Vector3(1, 1, 1);

        // Endless 0.8 s loop of four 0.2 s steps (down 10, back, up 10, back); it runs until the
        // fade completes and kills it.
        Sequence bob = DOTween.Sequence();
        bob.Append(rectTransform.DOLocalMoveY(-10, 0.2f));
        bob.Append(rectTransform.DOLocalMoveY(0, 0.2f));
        bob.Append(rectTransform.DOLocalMoveY(10, 0.2f));
        bob.Append(rectTransform.DOLocalMoveY(0, 0.2f));
        bob.SetLoops(-1);
        Sequence fade = DOTween.Sequence();
        fade.SetDelay(0.1f);
        // OnComplete is attached to the fade sequence, so it fires after the 0.1 s delay plus the
        // 2 s fade to full opacity.
        fade.Append(image.DOColor(new Color32(255, 255, 255, 255), 2)).OnComplete(() =>
        {
            // The bob must stop first, or its Y tweens would fight DOMove; DOMove below uses the
            // world-space endPosition parameter, not the field of the same name.
            bob.Kill();
            // SIZE
            rectTransform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.75f);
            // MOVE
            rectTransform.DOMove(endPosition, 0.75f).OnComplete(() =>
            {
                // Runs when the 0.75 s move ends; zero scale hides the banner before the end event
                // is raised.
                rectTransform.localScale = new Vector3(0, 0, 0);
                OnTransitionEnd(this);// конец анимации!!!
            });
        });
    }


    IEnumerator Init(Vector3 endPosition)
    {
        yield return new WaitForSeconds(0.1f);
        InitTransition(endPosition, 1f);
        InitResize(new Vector2(0, 0), 1f);
    }

    /// <summary>
    /// Скрыть эффект
    /// </summary>
    public void Hide()
    {
        // Hides by zero scale, so the object stays active and Update keeps running.
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    #region MOVE
    /// <summary>
    /// Starts the manual move from the current world position; Update calls Transition each frame
    /// while moving is true.
    /// </summary>
    public void InitTransition(Vector3 end, float _smoothAnimation = 0.2f)
    {
        f_position = 0;
        smoothAnimation = _smoothAnimation;
        startPosition = rectTransform.position;
        endPosition = end;
        moving = true;
    }

    // edit to the rectTransform.position
    void Transition()
    {
        // With smoothAnimation 0.2 at 60 fps each frame adds about 0.083, so the move takes about
        // 12 frames.
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1)
        {
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            // On the last step the end point is set exactly, the flag is cleared so this branch
            // runs once, and OnTransitionEnd is raised.
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, 1);
            moving = false;
            OnTransitionEnd(this);
        }
    }
    #endregion

    #region RESIZE
    /// <summary>
    /// Инициализация увеличения обьекта
    /// </summary>
    /// <param name="end"></param>
    /// <param name="_smoothAnimation"></param>
    public void InitResize(Vector2 end, float _smoothAnimation = 0.2f)
    {
        smoothAnimation = _smoothAnimation;
        f_size = 0;
        // end is a Vector2, so endSize gets z = 0; Resize also lerps as Vector2, so the z of
        // localScale becomes 0 during the resize.
        startSize = rectTransform.localScale;
        endSize = end;
        resizing = true;
    }
    // edit rectTransform.localScale
    void Resize()
    {
        f_size += Time.deltaTime / smoothAnimation;
        if (f_size < 1)
        {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, f_size);
        }
        else
        {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, 1);
            // Unlike the move, a finished resize raises no event.
            resizing = false;
        }
    }
    #endregion
}
