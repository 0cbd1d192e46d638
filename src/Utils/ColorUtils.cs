/*
 * Turns a wavelength value into an opaque System.Drawing.Color: getColorFromWaveLength takes red,
 * green and blue fractions in 0..1 from piecewise-linear bands, multiplies them by a separate
 * intensity factor that fades near the ends of the range, and factorAdjust scales each one to an
 * integer channel.
 */
using System;
using System.Drawing;

namespace ModelBuilder.Utils
{
    class ColorUtils
    {
        public static Color getColorFromWaveLength(double Wavelength)
        {
            double Gamma = 1.0;
            int IntensityMax = 255;
            double factor;
            double red, green, blue;

            // Each band ramps one channel linearly between its end values while the others sit at
            // 0 or 1; for example 465 lies in 440..490 and gives green (465 - 440) / 50 = 0.5 with
            // blue 1.
            if ((Wavelength >= 249) && (Wavelength < 350))
            {
                red = 1;
                green = .5;
                blue = 1;
            }
            else if ((Wavelength >= 349) && (Wavelength < 440))
            {
                red = -(Wavelength - 440) / (440 - 350);
                green = 0.0;
                blue = 1;
            }
            else if ((Wavelength >= 440) && (Wavelength < 490))
            {
                red = 0.0;
                green = (Wavelength - 440) / (490 - 440);
                blue = 1;
            }
            else if ((Wavelength >= 490) && (Wavelength < 510))
            {
                red = 0.0;
                green = 1;
                blue = -(Wavelength - 510) / (510 - 490);
            }
            else if ((Wavelength >= 510) && (Wavelength < 580))
            {
                red = (Wavelength - 510) / (580 - 510);
                green = 1;
                blue = 0.0;
            }
            else if ((Wavelength >= 580) && (Wavelength < 645))
            {
                red = 1;
                green = -(Wavelength - 645) / (645 - 580);
                blue = 0.0;
            }
            else if ((Wavelength >= 645) && (Wavelength <= 780))
            {
                red = 1;
                green = 0.0;
                blue = 0.0;
            }
            else
            {
                // Values below 249 or above 780 give a dim red.
                red = 0.25;
                green = 0.0;
                blue = 0.0;
            }  

     // intensity correction
     if ((Wavelength >= 289) && (Wavelength < 420))
     {
      // Rises linearly from 0.3 at 289 to nearly 1 at 420.
      factor = 0.3 + 0.7 * (Wavelength - 289)/(420 - 289);
     }
     else if ((Wavelength >= 420) && (Wavelength < 701))
     {
      factor = 1.0;
     }
     else if ((Wavelength >= 701) && (Wavelength <= 780))
     {
      factor = 0.3 + 0.7 * (780 - Wavelength) / (780 - 700);
     }
     else
     {
      // Below 289 and above 780 the factor stays 1.
      factor = 1.0;
     }

            // With Gamma 1 each channel is round(255 * fraction * factor), capped at 255, so 465
            // gives (0, 128, 255): Math.Round sends 127.5 to the even 128.
            int r = Math.Min(factorAdjust(red, factor, IntensityMax, Gamma), IntensityMax);
            int g = Math.Min(factorAdjust(green, factor, IntensityMax, Gamma), IntensityMax);
            int b = Math.Min(factorAdjust(blue, factor, IntensityMax, Gamma), IntensityMax);
            return Color.FromArgb(r, g, b);
        }

        static int factorAdjust(double Color, double Factor, int IntensityMax, double Gamma)
        {
     if (Color == 0.0)
      return 0;
     else
     {
      return (int)Math.Round(IntensityMax * Math.Pow(Color * Factor, Gamma));
     }
        }
    }
}
