/*
 * Animates a gift icon. Show places it at a start point and fades it in over about three seconds.
 * After a two-second wait, a coroutine flies it along a parabola to the end point, then
 * OnEndTransition is raised with its index. Update drives both animations each frame through the
 * moving and isApperancing flags: Show and the coroutine set them, and the step methods clear them
 * once their progress counters pass 1.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GiftView : MonoBehaviour
{
    public Image image;
    public RectTransform rectTransform;

    public bool transition;
    private bool moving = false;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float f_position = 0f;

    //-- Appearance

    private bool isApperancing;
    private Color endColor;
    private float f_color = 0f;

    //-- Parabola

    private float a;
    private float b;
    private float c;

    /// <summary>
    /// Passed back through OnEndTransition so a listener can tell which gift finished; it stays -1
    /// until a caller sets it.
    /// </summary>
    public int index = -1;

    /// <summary>
    /// Seconds the flight takes: progress grows by deltaTime / 0.75 each frame, so it reaches 1
    /// after 0.75 s.
    /// </summary>
    private float smoothAnimation = 0.75f;

    public event MainGameController.DChanged OnEndTransition;

    void Start()
    {
        // Subscribes an empty handler so that invoking OnEndTransition in ParabolaTransition does
        // not fail when nothing else listens.
        OnEndTransition += delegate (object[] d) { };
    }

    void Update()
    {
        if (moving)
        {
            ParabolaTransition();
        }

        if (isApperancing)
        {
            Apperance();
        }
    }

    public void Show(Vector3 start, Vector3 end, Sprite sprite)
    {
        rectTransform.localPosition = start;
        image.sprite = sprite;
        // Starts as fully transparent white so Apperance can fade the alpha up to 1.
        image.color = new Color(1f, 1f, 1f, 0f);
        image.enabled = true;

        InitApperance();

        StartCoroutine(InitTransition(end));
    }

    public void Hide()
    {
        image.enabled = false;
    }

    private void InitApperance()
    {
        f_color = 0f;
        endColor = new Color(1f, 1f, 1f, 1f);
        isApperancing = true;
    }

    private IEnumerator InitTransition(Vector3 end)
    {
        // The flight begins only after a two-second pause, so the gift first sits at its start
        // point while it fades in.
        yield return new WaitForSeconds(2f);

        f_position = 0f;
        // Takes the start from the current position, which Show has already set.
        startPosition = rectTransform.localPosition;
        endPosition = end;

        GetParabolaCoef(startPosition, endPosition);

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
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1f);

            moving = false;
        }
    }

    private void Apperance()
    {
        f_color += Time.deltaTime / 3f;

        if (f_color < 1f)
        {
            // Lerps from the current colour rather than the starting colour, so each frame closes
            // a growing share of the remaining gap and the fade eases out. f_color grows by
            // deltaTime / 3 and reaches 1 after three seconds.
            image.color = Color.Lerp(image.color, endColor, f_color);
        }
        else
        {
            image.color = Color.Lerp(image.color, endColor, 1f);

            isApperancing = false;
        }
    }

    private void ParabolaTransition()
    {
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1f)
        {
            rectTransform.localPosition = ParabolaLerp(startPosition, new Vector3(endPosition.x, endPosition.y, endPosition.z), f_position);
        }
        else
        {
            rectTransform.localPosition = ParabolaLerp(startPosition, new Vector3(endPosition.x, endPosition.y, endPosition.z), 1f);

            moving = false;

            // Fires once per flight, after the final position has been set.
            OnEndTransition(new object[] { index });
        }
    }

    private Vector3 ParabolaLerp(Vector3 from, Vector3 to, float t)
    {
        t = Mathf.Clamp01(t);

        // Only x moves linearly; y comes from the parabola, and z is left at 0.
        float dx = from.x + (to.x - from.x) * t;

        return new Vector3(dx, GetY(dx));
    }

    private float GetY(float x)
    {
        return a * x * x + b * x + c;
    }

    private void GetParabolaCoef(Vector3 startPosition, Vector3 endPosition)
    {
        float x1 = startPosition.x;
        float y1 = startPosition.y;
        // The middle point sits halfway between the start and end x at y = 0, so the arc passes
        // through height 0 there. Example: start (-200, -100) and end (200, -100) give a =
        // -0.0025, b = 0, c = 0, an arch peaking at y = 0 above both ends.
        float x2 = (endPosition.x + x1) / 2f;
        float y2 = 0f;
        float x3 = endPosition.x;
        float y3 = endPosition.y;

        // Solves for the quadratic through the three points; it divides by x2 - x1, so the start
        // and end must have different x.
        a = ((y3 - (x3 * (y2 - y1) + x2 * y1 - x1 * y2) / (x2 - x1)) / (x3 * (x3 - x1 - x2) + x1 * x2));
        b = (y2 - y1) / (x2 - x1) - a * (x1 + x2);
        c = ((x2 * y1 - x1 * y2) / (x2 - x1)) + a * x1 * x2;
    }
}
