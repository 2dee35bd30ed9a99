/*
 * Converts between RGB colours and hue, saturation and value, with hue in degrees and the other
 * channels in 0..1. `ColorFromHSV` picks the 60-degree hue sextant and fills its channels from v,
 * p, q and t. `ColorToHSV` reports hue -1 for greys and black, where hue is undefined.
 */
using UnityEngine;
public static class HSVColor
{
    public static Color ColorFromHSV(float h, float s, float v, float a = 1)
    {
        if (s == 0f) 
        {
            return new Color(v, v, v, a);
        }
 
        // `h % 360` maps 360 to 0. For example, h = 200 gives range 3.33, sextant 3 and f 0.33, so
        // blue is v and green comes from q.
        float range = h % 360 / 60;
        int sextant = (int)range;
        float f = range - sextant;
        float p = v * (1 - s);
        float q = v * (1 - s * f);
        float t = v * (1 - s * (1 - f));
 
        Color c = new Color(0, 0, 0, a);
 
        // Hues wrap at 360, so 360 is red again; the default case is the 300 to 360 sextant.
        switch (sextant) 
        {
            case 0:
                c.r = v;
                c.g = t;
                c.b = p;
                break;
            case 1:
                c.r = q;
                c.g = v;
                c.b = p;
                break;
            case 2:
                c.r = p;
                c.g = v;
                c.b = t;
                break;
            case 3:
                c.r = p;
                c.g = q;
                c.b = v;
                break;
            case 4:
                c.r = t;
                c.g = p;
                c.b = v;
                break;
            default:
                c.r = v;
                c.g = p;
                c.b = q;
                break;
        }

        return c;
    }
 
    public static void ColorToHSV(Color color, out float h, out float s, out float v)
    {
        float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
        float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
    
        float delta = max - min;
        
        v = max;

        if (!Mathf.Approximately(max, 0)) 
        {
            s = delta / max;
        } 
        else 
        {
            s = 0;
            h = -1;
            return;
        }
 
        if (Mathf.Approximately(min, max))
        {
            v = max;
            s = 0;
            h = -1;
            return;
        }
        else if (color.r == max) 
        {
            // Hue is counted in sextants from the max channel's base, red 0, green 2 and blue 4,
            // then scaled by 60. Pure yellow (1, 1, 0) has red as max, h = (1-0)/1 = 1, which
            // becomes 60.
            h = (color.g - color.b) / delta;
        } 
        else if (color.g == max)
        {
            h = 2 + (color.b - color.r) / delta;
        } 
        else
        {
            h = 4 + (color.r - color.g) / delta;
        }

        h *= 60;

        // Negative when red is max and blue exceeds green: (1, 0, 0.5) gives -0.5 × 60 = -30,
        // which becomes 330.
        if (h < 0)
        {
            h += 360;
        }
    }
}
