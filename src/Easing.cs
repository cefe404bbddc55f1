/// <summary>
/// Easing curves: t is the time so far, b the start value, c the change and d the duration.
/// </summary>
public static class Easing
{
    public static double CubicEaseInOut(double t, double b, double c, double d)
    {
        if ((t /= d / 2) < 1)
        {
            return c / 2 * t * t * t + b;
        }
        return c / 2 * ((t -= 2) * t * t + 2) + b;
    }
}
