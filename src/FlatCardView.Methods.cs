/*
 * Animates a flat card each frame from Update with Euler rotation, local or world movement, and
 * alpha fades of mainSpr. InitRotate and both InitTransition overloads set a start, an end and a
 * flag. The step methods then advance a 0 to 1 factor by Time.deltaTime / smoothAnimation until it
 * reaches 1. Fades run as coroutines.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.logic;
using UnityEngine.UI;

/// <summary>
/// Статус: Актуальный
/// </summary>
public partial class FlatCardView : MonoBehaviour
{
    void Awake()
    {
        currentAlpha = 1;
        // rectTransform is set in Awake, so InitRotate or InitTransition may follow Instantiate at
        // once.
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (rotating)
        {
            Rotate();
        }

        if (moving)
        {
            Transition();
        }

        if (moving_global)
        {
            GlobalTransition();
        }
    }

    public void InitRotate(Vector3 end)
    {
        f_rotate = 0f;

        startRotate = rectTransform.rotation.eulerAngles;

        endRotate = end;

        rotating = true;
    }

    void Rotate()
    {
        // With smoothAnimation at 0.2 the rotation lasts about 0.2 s; at 60 fps f_rotate grows by
        // about 0.083 per frame and reaches 1 in 12 frames.
        f_rotate += Time.deltaTime / smoothAnimation;

        if (f_rotate < 1)
        {
            // Angles are lerped component by component in degrees, with no wrapping.
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, f_rotate);
        }
        else 
        {
            // The last step lands exactly on the end value and clears the flag, stopping further
            // updates.
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, 1f);
            rotating = false;
        }
    }

    public void InitTransition(Vector3 end)
    {
        f_position = 0f;
        startPosition = rectTransform.localPosition;
        endPosition = end;
        // Clearing the world move leaves only one movement writing the position.
        moving_global = false;
        moving = true;
    }

    public void InitTransition(Vector3 start, Vector3 end)
    {
        f_position = 0f;
        startPosition = start;
        endPosition = end;
        moving = false;
        moving_global = true;
    }

    void Transition()
    {
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1)
        {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else 
        {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1f);
            moving = false;
        }
    }

    void GlobalTransition()
    {
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1)
        {
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, 1f);
            moving_global = false;
        }

    }

    public void HideAlpha(float t)
    {
        currentAlpha = 1;
        timeShowing = t;
        StartCoroutine(Hidding());
    }

    IEnumerator Hidding()
    {
        // Alpha was just reset to 1, so the counter starts at the full time t.
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);

        while (countertime > 0)
        {
            // Alpha falls linearly; with t at 0.2 it is 0.75 after 0.05 s. The last frame can
            // overshoot below zero.
            currentAlpha = (countertime -= Time.deltaTime) / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    public void ShowAlpha(float t)
    {
        currentAlpha = 0;
        timeShowing = t;
        StartCoroutine(Showing());
    }

    IEnumerator Showing()
    {
        // Alpha was reset to 0, so the counter starts at zero and alpha climbs to 1, possibly
        // slightly above on the last frame.
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);

        while (countertime < timeShowing)
        {
            currentAlpha = (countertime += Time.deltaTime) / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    protected void SetColor(float alpha)
    {
        Color c = new Color(1, 1, 1, alpha);
        mainSpr.color = c;
    }
}
