/*
 * Drives one card on screen: it forwards face and back drawing to its CardFrankCreator and
 * animates rotation, position and scale by per-frame interpolation. Each Init method records a
 * start and end value, resets a progress value from 0 to 1 and raises a flag that Update checks.
 * Each tween then steps until progress reaches 1 and snaps to the end. Only the position tween
 * raises OnTransitionEnd, with the card as its single argument. Alpha fades run as coroutines that
 * recolor the whole face.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine.UI;

public class CardView : MonoBehaviour
{
    public Card model;
    public Animation animation;
    public CardFrankCreator cardFrankCreator;
    /// <summary>
    /// This is cached in Start, so the Init methods work only once Start has run.
    /// </summary>
    private RectTransform rectTransform;
    public Image topLayer;

    public bool isSelected;
    public bool isActivated;

    //Rotating params
    private bool rotating;
    private float f_rotate;
    private Vector3 startRotate;
    private Vector3 endRotate;

    //Transition params
    private bool moving;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float f_position;
    /// <summary>
    /// Each frame adds deltaTime divided by this value to progress, so 0.2 at 60 frames per second
    /// finishes in about 12 frames.
    /// </summary>
    private float smoothAnimation = 0.2f;

    //Resizing params
    private bool resizing;
    private float f_size;
    private Vector3 startSize;
    private Vector3 endSize;

    //Alpha changer
    [UnityEngine.Range(0f, 1f)]
    public float timeShowing;
    private float currentAlpha;
    public event MainGameController.DChanged OnTransitionEnd;
    public event MainGameController.DChanged OnCardTouch;
    public event MainGameController.DChanged OnCardSwipe;

    private void Start()
    {
        currentAlpha = 1f;
        rectTransform = GetComponent<RectTransform>();
        // The empty handlers keep the events non-null after Start, so they are raised without a
        // null check.
        OnTransitionEnd += delegate (object[] args) { };
        OnCardTouch += delegate (object[] args) { };
        OnCardSwipe += delegate (object[] args) { };
    }

    private void Update()
    {
        if(rotating)
        {
            Rotate();
        }

        if(moving)
        {
            Transition();
        }

        if(resizing)
        {
            Resize();
        }
    }

    /// <summary>
    /// Any exception while building the face, such as an unknown rank or an index past the end of a
    /// sprite array, is logged and swallowed. The face is then left partly set.
    /// </summary>
    public void SetSprite(string cardId)
    {
        try
        {
            cardFrankCreator.SetCard(cardId);
        }
        catch
        {
            Debug.LogError("Somthing wrong!");
        }
    }

    public void SetBack()
    {
        try
        {
            cardFrankCreator.SetBack();
        }
        catch
        {
            Debug.LogError("Somthing wrong!");
        }
    }

    public void Flip(string cardId, string animName = "NewCardFlip")
    {
        animation.Play(animName);
    }

    public void FlipEnd()
    {

    }

    public void SetFlipSprite()
    {
        SetSprite(model.CardId);
    }

    /// <summary>
    /// When the current z angle is above 180, the target becomes (0, 0, 360) and the end argument
    /// is ignored. A card at z 350 therefore turns forward 10 degrees to 360 instead of lerping
    /// back down.
    /// </summary>
    public void InitRotate(Vector3 end, float _smoothAnimation = 0.2f)
    {
        f_rotate = 0f;
        smoothAnimation = _smoothAnimation;
        startRotate = rectTransform.eulerAngles;
        if (startRotate.z > 180f)
        {
            endRotate = new Vector3(0, 0, 360);
        }
        else
        {
            endRotate = end;
        }
        rotating = true;
    }

    private void Rotate()
    {
        // smoothAnimation is shared with movement and resizing, so rotation uses whatever duration
        // was last set by one of them or by InitRotate.
        f_rotate += Time.deltaTime / smoothAnimation;
        if (f_rotate < 1f)
        {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, f_rotate);
        }
        else
        {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, 1f);
            rotating = false;
        }
    }

    public void InitTransition(Vector3 end, float _smoothAnimation = 0.2f)
    {
        f_position = 0f;
        smoothAnimation = _smoothAnimation;
        startPosition = rectTransform.localPosition;
        endPosition = end;
        moving = true;
    }

    /// <summary>
    /// Starts from the given position instead of the current one.
    /// </summary>
    public void InitTransition(Vector3 start, Vector3 end, float _smoothAnimation = 0.2f)
    {
        f_position = 0;
        smoothAnimation = _smoothAnimation;
        startPosition = start;
        endPosition = end;
        moving = true;
    }

    private void Transition()
    {
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1f)
        {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            // A Lerp at 1 lands exactly on the end, since progress may overshoot 1 on the last
            // frame.
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1f);
            moving = false;
            OnTransitionEnd(this);
        }
    }

    public void InitResize(Vector2 end, float _smoothAnimation = 0.2f)
    {
        smoothAnimation = _smoothAnimation;
        f_size = 0f;
        startSize = rectTransform.localScale;
        endSize = end;
        resizing = true;
    }

    private void Resize()
    {
        f_size += Time.deltaTime / smoothAnimation;
        if (f_size < 1f)
        {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, f_size);
        }
        else
        {
            rectTransform.localScale = Vector2.Lerp(startSize, endSize, 1f);
            resizing = false;
        }
    }

    /// <summary>
    /// Restarts a fade-out over t seconds from full alpha. StopAllCoroutines cancels a fade already
    /// running on this card, so the two fades do not fight.
    /// </summary>
    public void HideAlpha(float t)
    {
        currentAlpha = 1f;
        timeShowing = t;
        StopAllCoroutines();
        StartCoroutine(Hidding());
    }

    private IEnumerator Hidding()
    {
        // With currentAlpha reset to 1, the countdown starts at the full duration. Alpha is the
        // remaining time over the duration, so with t = 0.2 and 0.05 seconds gone, alpha is 0.75.
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0f, timeShowing);
        while (countertime > 0f)
        {
            countertime -= Time.deltaTime;
            currentAlpha = countertime / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    /// <summary>
    /// Fades in from alpha 0 over t seconds, mirroring HideAlpha.
    /// </summary>
    public void ShowAlpha(float t)
    {
        currentAlpha = 0f;
        timeShowing = t;
        StopAllCoroutines();
        StartCoroutine(Showing());
    }

    private IEnumerator Showing()
    {
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0f, timeShowing);
        while (countertime < timeShowing)
        {
            countertime += Time.deltaTime;
            currentAlpha = countertime / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    protected void SetColor(float alpha)
    {
        Color newColor = new Color(1f, 1f, 1f, alpha);
        if (cardFrankCreator != null)
        {
            cardFrankCreator.SetColor(newColor);
        }
    }

    public void SetColor(Color newColor)
    {
        if (cardFrankCreator != null)
        {
            cardFrankCreator.SetColor(newColor);
        }
    }

    public void SetCardActive(bool isActive)
    {
        // The top layer is shown over an inactive card and hidden for an active one.
        topLayer.enabled = !isActive;
    }

    public void CardTouch()
    {
        // Touch and swipe are forwarded with the card as the only argument.
        OnCardTouch(this);
    }

    public void CardSwipe()
    {
        OnCardSwipe(this);
    }
}
