using UnityEngine;
using System;

public static class Colours {
	
	/// <summary>
	/// Converts hue, saturation-lightness value to an RGB color value
	/// </summary>
	/// <param name="h">the hue [0-1]</param>
	/// <param name="sl">the saturation lightness [0-1]</param>
	/// <param name="l">the lightness [0-1]</param>
	/// <returns></returns>
	public static Color HSLToRGB(float h, float sl, float l)
	{
		float v;
		float r,g,b;

		r = l;   // default to gray
		g = l;
		b = l;

		v = (l <= 0.5f) ? (l * (1.0f + sl)) : (l + sl - l * sl);

		if (v > 0)
		{
		      float m;
		      float sv;
		      int sextant;
		      float fract, vsf, mid1, mid2;
		      
		      m = l + l - v;
		      sv = (v - m ) / v;
		      h *= 6.0f;
		      sextant = (int)h;
		      fract = h - sextant;
		      vsf = v * sv * fract;
		      mid1 = m + vsf;
		      mid2 = v - vsf;

		      switch (sextant)
		      {
		            case 6:
		            case 0:
		                  r = v;
		                  g = mid1;
		                  b = m;
		                  break;
		            case 1:
		                  r = mid2;
		                  g = v;
		                  b = m;
		                  break;
		            case 2:
		                  r = m;
		                  g = v;
		                  b = mid1;
		                  break;
		            case 3:
		                  r = m;
		                  g = mid2;
		                  b = v;
		                  break;
		            case 4:
		                  r = mid1;
		                  g = m;
		                  b = v;
		                  break;
		            case 5:
		                  r = v;
		                  g = m;
		                  b = mid2;
		                  break;
	    	  }
		}

		Color rgb = Color.white;
		rgb.r = r;
		rgb.g = g;
		rgb.b = b;

		return rgb;
	}
	/// <summary>
	/// Converts an RGB color value to HSL. Conversion formula
	/// adapted from http://en.wikipedia.org/wiki/HSL_color_space.
	/// Assumes r, g, and b are contained in the set [0, 1] and
	/// returns h, s, and l in the set [0, 1].
	/// </summary>
	/// <param name="rgb">The RGB color value</param>
	/// <param name="h">The hue</param>
	/// <param name="s">The saturation</param>
	/// <param name="l">The lightness</param>
	/// <returns></returns>
	public static void RGBToHSL(Color rgb, out float h, out float s, out float l)
	{
		float r = rgb.r;
		float g = rgb.g;
		float b = rgb.b;
		
		h = 0;
		s = 0;
		l = 0;

        float max = Math.Max(Math.Max(r, g), b), min = Math.Min(Math.Min(r, g), b);
        l = (max + min) / 2;

       	if (l <= 0) {
			return;
		}

       	float delta = max - min;
		s = delta;
		if (s > 0) {
			s = s / ((l <= 0.5f) ? (max + min) : (2 - max - min));
		}
		else {
			return;
		}

       	float dr = (max - r)/delta;
		float dg = (max - g)/delta;
		float db = (max - b)/delta;

		if (r == max) {
			h = (g == min ? 5.0f + db : 1.0f - dg);
		}
		else if (g == max) {
			h = (b == min ? 1.0f + dr : 3.0f - db);
		}
		else {
			h = (r == min ? 3.0f + dg : 5.0f - dr);
		}

        h = h/6;
    }
}
