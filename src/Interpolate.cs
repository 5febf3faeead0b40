/*
 * Maps a progress value t through named easing curves and blends quaternions, vectors and floats
 * by the eased value. Every typed Get eases t first and then interpolates from from to to. The
 * core Get clamps t to 0..1 unless Range.Any is passed, then dispatches on the Interpolation value
 * to one curve. Every InOut curve runs the In curve over the first half and the Out curve over the
 * second, each squeezed into half of the output range. The Back and Elastic curves overshoot
 * outside 0..1 between the ends.
 */
using UnityEngine;

public static class Interpolate
{
    public enum Range
    {
        Clamped, Any
    };

    /// <summary>
    /// Euler's number in float precision, used by the logistic curve.
    /// </summary>
    const float E = 2.7182817f;
    const float HALF = 0.5f;
    const float ONE = 1f;
    const float TWO = 2f;
    const float HALF_PI = Mathf.PI * 0.5f;
    const float TWO_PI = Mathf.PI * 2f;

    /// <summary>
    /// Logistic maps t in 0..1 onto -6..6 before the sigmoid, so the raw curve spans about 0.0025
    /// to 0.9975; the ends are then forced to exactly 0 and 1.
    /// </summary>
    const float LOGISTIC_RANGE = 6f;

    /// <summary>
    /// The overshoot amount for the Back curves: with this value, BackEaseIn dips to about -0.1
    /// near t 0.42 before rising.
    /// </summary>
    const float BACK_VALUE = 1.70158f;

    /// <summary>
    /// The Elastic period is 0.3, and a phase shift of a quarter period makes ElasticEaseOut(0) =
    /// 2^0 * sin(-π/2) + 1 = 0 exactly.
    /// </summary>
    const float ELASTIC_P = 0.3f;
    const float ELASTIC_S = ELASTIC_P * 0.25f;

    /// <summary>
    /// BounceEaseOut splits 0..1 at these three limits into four parabolic arcs; 7.5625 is 2.75
    /// squared, so the first arc, 7.5625 * t^2, reaches 1 exactly at 1/2.75.
    /// </summary>
    const float BOUNCE_LIMIT_0 = 1f / 2.75f;
    const float BOUNCE_LIMIT_1 = 2f / 2.75f;
    const float BOUNCE_LIMIT_2 = 2.5f / 2.75f;
    const float BOUNCE_PRIMARY = 7.5625f;
    /// <summary>
    /// Each later arc is centred on its SECONDARY point, where it bottoms out at the matching
    /// TERTIARY height (0.75, 0.9375, 0.984375), and rises to 1 at both of its limits.
    /// </summary>
    const float BOUNCE_SECONDARY_1 = 1.5f / 2.75f;
    const float BOUNCE_SECONDARY_2 = 2.25f / 2.75f;
    const float BOUNCE_SECONDARY_3 = 2.625f / 2.75f;
    const float BOUNCE_TERTIARY_1 = 0.75f;
    const float BOUNCE_TERTIARY_2 = 0.9375f;
    const float BOUNCE_TERTIARY_3 = 0.984375f;


    /// <summary>
    /// Quaternion.Lerp clamps its t, so the overshoot of Back or Elastic is cut to 0..1 here,
    /// unlike in the Vector3 and Vector2 overloads.
    /// </summary>
    public static Quaternion Get (Quaternion from, Quaternion to, float t, Interpolation interpolation) {
        t = Get(t, interpolation);
        return Quaternion.Lerp(from, to, t);
    }

    public static Vector3 Get (Vector3 from, Vector3 to, float t, Interpolation interpolation) {
        t = Get(t, interpolation);
        // The lerp is written out per component with no clamping, so overshooting curves carry the
        // point past from and to.
        return new Vector3(
            from.x + (to.x - from.x) * t,
            from.y + (to.y - from.y) * t,
            from.z + (to.z - from.z) * t
        );
    }

    public static Vector2 Get (Vector2 from, Vector2 to, float t, Interpolation interpolation) {
        t = Get(t, interpolation);
        return new Vector2(
            from.x + (to.x - from.x) * t,
            from.y + (to.y - from.y) * t
            );
    }

    public static float Get (float from, float to, float t, Interpolation interpolation) {
	    // Mathf.Lerp clamps its t, so the overshoot from Back or Elastic is lost in this overload.
	    return Mathf.Lerp(from, to, Get(t, interpolation));
    }
	
    public static float Get (float t, Interpolation interpolation) {
        return Get(t, interpolation, Range.Clamped);
    }
	
    public static float Get (float t, Interpolation interpolation, Range range) {
        // Only Range.Clamped changes t; with Range.Any, values outside 0..1 reach the curves
        // unchanged.
        switch (range) {
            case Range.Clamped:
            t = Mathf.Clamp01(t);
            break;
        }
		
        switch (interpolation) {
		case Interpolation.Linear:
                return Linear(t);
			
		case Interpolation.Logistic:
                return Logistic(t);
			
		case Interpolation.SineEaseIn:
                return SineEaseIn(t);
            case Interpolation.SineEaseOut:
                return SineEaseOut(t);
            case Interpolation.SineEaseInOut:
                return SineEaseInOut(t);

            case Interpolation.QuadraticEaseIn:
                return QuadraticEaseIn(t);
            case Interpolation.QuadraticEaseOut:
                return QuadraticEaseOut(t);
            case Interpolation.QuadraticEaseInOut:
                return QuadraticEaseInOut(t);

            case Interpolation.CubicEaseIn:
                return CubicEaseIn(t);
            case Interpolation.CubicEaseOut:
                return CubicEaseOut(t);
            case Interpolation.CubicEaseInOut:
                return CubicEaseInOut(t);

            case Interpolation.QuarticEaseIn:
                return QuarticEaseIn(t);
            case Interpolation.QuarticEaseOut:
                return QuarticEaseOut(t);
            case Interpolation.QuarticEaseInOut:
                return QuarticEaseInOut(t);

            case Interpolation.QuinticEaseIn:
                return QuinticEaseIn(t);
            case Interpolation.QuinticEaseOut:
                return QuinticEaseOut(t);
            case Interpolation.QuinticEaseInOut:
                return QuinticEaseInOut(t);

            case Interpolation.ExpoEaseIn:
                return ExpoEaseIn(t);
            case Interpolation.ExpoEaseOut:
                return ExpoEaseOut(t);
            case Interpolation.ExpoEaseInOut:
                return ExpoEaseInOut(t);
			
		case Interpolation.CircularEaseIn:
                return CircularEaseIn(t);
            case Interpolation.CircularEaseOut:
                return CircularEaseOut(t);
            case Interpolation.CircularEaseInOut:
                return CircularEaseInOut(t);

		case Interpolation.BackEaseIn:
                return BackEaseIn(t);
            case Interpolation.BackEaseOut:
                return BackEaseOut(t);
            case Interpolation.BackEaseInOut:
                return BackEaseInOut(t);

            case Interpolation.ElasticEaseIn:
                return ElasticEaseIn(t);
            case Interpolation.ElasticEaseOut:
                return ElasticEaseOut(t);
            case Interpolation.ElasticEaseInOut:
                return ElasticEaseInOut(t);

            case Interpolation.BounceEaseIn:
                return BounceEaseIn(t);
            case Interpolation.BounceEaseOut:
                return BounceEaseOut(t);
            case Interpolation.BounceEaseInOut:
                return BounceEaseInOut(t);
			
		// Values with no case fall back to the linear curve.
		default:
                Debug.LogWarning(string.Format("Interpolation: {0} is unhandled. Defaulting to linear.", interpolation));
                return Linear(t);
        }
    }

    public static float Linear (float t) {
        return t;
    }
	
    public static float Logistic (float t) {
        // The ends are clamped here too, so Range.Any has no effect on this curve.
        if (t <= 0) return 0;
        if (t >= 1) return 1;
        // For example, t 0.5 maps to 0 and gives 1/(1+1) = 0.5, while t 0.25 maps to -3 and gives
        // about 0.047.
        return NoRangeLogistic(Mathf.Lerp(-LOGISTIC_RANGE, LOGISTIC_RANGE, t));
    }

    static float NoRangeLogistic (float t) {
        return 1f / (1f + Mathf.Pow(E, -t));
    }

    public static float SineEaseIn (float t) {
        // A quarter cosine wave: t 0.5 gives 1 - cos(π/4), about 0.293.
        return 1f - Mathf.Cos(t * HALF_PI);
    }

    public static float SineEaseOut (float t) {
        return Mathf.Sin(t * HALF_PI);
    }

    public static float SineEaseInOut (float t) {
        // t is doubled in place; the second half shifts back by one and maps the Out curve onto
        // 0.5..1. For example, t 0.75 becomes 1.5 and gives SineEaseOut(0.5) * 0.5 + 0.5, about
        // 0.854. Every InOut below follows the same pattern.
        if ((t *= TWO) > ONE) {
            return SineEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return SineEaseIn(t) * HALF;
        }
    }

    public static float QuadraticEaseIn (float t) {
        return t * t;
    }

    public static float QuadraticEaseOut (float t) {
        // --t turns t into t - 1 before the product, giving 1 - (t - 1)^2, so t 0.5 gives 0.75.
        return ONE - (--t)*t;
    }

    public static float QuadraticEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return QuadraticEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return QuadraticEaseIn(t) * HALF;
        }
    }

    public static float CubicEaseIn (float t) {
        return t * t * t;
    }

    public static float CubicEaseOut (float t) {
        // Assigning 1 - t to t inside the expression gives 1 - (1 - t)^3, so t 0.5 gives 0.875.
        return ONE - (t = ONE - t)*t*t;
    }

    public static float CubicEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return CubicEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return CubicEaseIn(t) * HALF;
        }
    }

    public static float QuarticEaseIn (float t) {
        return t * t * t * t;
    }

    public static float QuarticEaseOut (float t) {
        // This gives 1 - (t - 1)^4; the even power makes the sign of t - 1 irrelevant.
        return ONE - (--t)*t*t*t;
    }

    public static float QuarticEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return QuarticEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return QuarticEaseIn(t) * HALF;
        }
    }

    public static float QuinticEaseIn (float t) {
        return t * t * t * t * t;
    }

    public static float QuinticEaseOut (float t) {
        // This is 1 - (1 - t)^5; using 1 - t rather than t - 1 keeps the odd power positive.
        return ONE - (t = ONE - t)*t*t*t*t;
    }

    public static float QuinticEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return QuinticEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return QuinticEaseIn(t) * HALF;
        }
    }

    public static float ExpoEaseIn (float t) {
        // 0 is special-cased because the formula gives 2^-10, about 0.001, at t 0.
        return (t == 0) ? 0 : Mathf.Pow(2, 10 * (t - 1));
    }

    public static float ExpoEaseOut (float t) {
        // 1 is special-cased because the formula gives 1 - 2^-10, just short of 1, at t 1.
        return (t == 1) ? 1 : ONE - Mathf.Pow(2, -10 * t);
    }

    public static float ExpoEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return ExpoEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return ExpoEaseIn(t) * HALF;
        }
    }

    public static float CircularEaseIn (float t) {
        // A quarter circle: t 0.5 gives 1 - sqrt(0.75), about 0.134. For |t| above 1 the square
        // root turns NaN, which only Range.Any can reach.
        return ONE - Mathf.Sqrt(ONE - t * t);
    }

    public static float CircularEaseOut (float t) {
        // The pre-decrement makes this sqrt(1 - (t - 1)^2), so t 0.5 gives about 0.866.
        return Mathf.Sqrt(ONE - (--t)*t);
    }

    public static float CircularEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return CircularEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return CircularEaseIn(t) * HALF;
        }
    }

    public static float BackEaseIn (float t) {
        // For example, t 0.5 gives 0.25 * (1.3508 - 1.70158), about -0.088, which is still below
        // zero.
        return t * t * ((BACK_VALUE + ONE) * t - BACK_VALUE);
    }

    public static float BackEaseOut (float t) {
        // This mirrors BackEaseIn using t - 1, so it rises above 1 near the end before settling at
        // exactly 1.
        return (--t) * t * ((BACK_VALUE + ONE) * t + BACK_VALUE) + ONE;
    }

    public static float BackEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return BackEaseOut(t - ONE) * HALF + HALF;
        }
        else {
            return BackEaseIn(t) * HALF;
        }
    }

    public static float ElasticEaseIn (float t) {
        if (t == 1) {
            return 1;
        }

        // The decrement makes the amplitude 2^(10(t - 1)), about 0.001 at t 0 and 1 at t 1,
        // oscillating with a period of 0.3 in t.
        return -Mathf.Pow(TWO, 10 * (--t)) * Mathf.Sin((t - ELASTIC_S) * TWO_PI / ELASTIC_P);
    }

    public static float ElasticEaseOut (float t) {
        if (t == 1) {
            return 1;
        }

        // A decaying sine of period 0.3 whose amplitude, 2^(-10t), shrinks from 1 toward 0 as t
        // rises.
        return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - ELASTIC_S) * TWO_PI / ELASTIC_P) + ONE;
    }

    public static float ElasticEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return ElasticEaseOut(t - ONE) * HALF + HALF;
        }

        return ElasticEaseIn(t) * HALF;
    }

    public static float BounceEaseIn (float t) {
        // Flipping both t and the result mirrors BounceEaseOut, so the small bounces come first.
        return ONE - BounceEaseOut(ONE - t);
    }

    public static float BounceEaseOut (float t) {
        // For example, t 0.5 falls in the second arc: 7.5625 * (0.5 - 0.5455)^2 + 0.75, about
        // 0.766.
        if (t < BOUNCE_LIMIT_0) {
            return BOUNCE_PRIMARY * t * t;
        }
        else if (t < BOUNCE_LIMIT_1) {
            return BOUNCE_PRIMARY * (t -= BOUNCE_SECONDARY_1) * t + BOUNCE_TERTIARY_1;
        }
        else if (t < BOUNCE_LIMIT_2) {
            return BOUNCE_PRIMARY * (t -= BOUNCE_SECONDARY_2) * t + BOUNCE_TERTIARY_2;
        }

        return BOUNCE_PRIMARY * (t -= BOUNCE_SECONDARY_3) * t + BOUNCE_TERTIARY_3;
    }

    public static float BounceEaseInOut (float t) {
        if ((t *= TWO) > ONE) {
            return BounceEaseOut(t - ONE) * HALF + HALF;
        }

        return BounceEaseIn(t) * HALF;
    }
}
