using UnityEngine;
using ru.evrevex.spades;

public class ParabolaTransition : MonoBehaviour
{
    public RectTransform rectTransform;

    bool moving;
    Vector3 startPosition;
    Vector3 endPosition;
    float f_position;
    public event MainGameController.DChanged OnEndTransition;
    float a, b, c;

    float smoothAnimation = 0.75f;

    void Start()
    {
        OnEndTransition += delegate (object[] d) { };
    }
    void Update()
    {
        if (moving)
            Transition();
    }

    /// <summary>
    /// Always starts from the current local position, so a restart mid-flight begins a new arc from
    /// where it is.
    /// </summary>
    public void InitTransition(Vector3 end)
    {
        f_position = 0f;
        startPosition = rectTransform.localPosition;
        endPosition = end;
        GetParabolaCoef(startPosition, endPosition);
        moving = true;
    }

    void Transition()
    {
        // A whole flight takes 0.75 s, whatever the distance.
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1f)
            rectTransform.localPosition = ParabolaLerp(startPosition, new Vector3(endPosition.x, endPosition.y, endPosition.z), f_position);
        else
        {
            rectTransform.localPosition = ParabolaLerp(startPosition, new Vector3(endPosition.x, endPosition.y, endPosition.z), 1f);
            moving = false;
            // Fires once per flight, with this object as the only argument.
            OnEndTransition(new object[] { this });
        }
    }

    Vector3 ParabolaLerp(Vector3 from, Vector3 to, float t)
    {
        t = Mathf.Clamp01(t);
        var x_val = from.x + (to.x - from.x) * t;
        // The y value comes from the parabola, or from a lerp on a vertical move, and z is
        // always 0.
        return new Vector3(x_val,
                           from.x == to.x ? from.y + (to.y - from.y) * t : GetY(x_val),
                           0);
    }

    float GetY(float x)
    {
        return a * (x * x) + b * x + c;
    }

    /// <summary>
    /// Fits a parabola through the start, the x midpoint at y 0, and the end. For example, (-100,
    /// 50) to (100, 50) gives a = 0.005, b = 0, c = 0. If start and end share x, x1 - x0 is 0 and
    /// the coefficients become infinite or NaN, so ParabolaLerp does not use them.
    /// </summary>
    void GetParabolaCoef(Vector3 startPosition, Vector3 endPosition)
    {
        var x0 = startPosition.x;
        var y0 = startPosition.y;
        var x1 = (endPosition.x + x0) / 2f;
        var y1 = 0f;
        var x2 = endPosition.x;
        var y2 = endPosition.y;
        a = (y2 - (x2 * (y1 - y0) + x1 * y0 - x0 * y1) / (x1 - x0)) / (x2 * (x2 - x0 - x1) + x0 * x1);
        b = (y1 - y0) / (x1 - x0) - a * (x0 + x1);
        c = (x1 * y0 - x0 * y1) / (x1 - x0) + a * x0 * x1;
    }
}
