/*
 * Holds the red, green and blue parts of a colour, packed with red in the low byte, then green,
 * then blue. The int constructor masks each part, so any int is accepted and its top byte is
 * dropped. The three-part constructor rejects any value outside 0 to 255.
 */
using System;

namespace Mitatix.NppPluginNET.PluginInfrastructure
{
    public class Colour
    {
        public readonly int Red;
        public readonly int Green;
        public readonly int Blue;

        public Colour(int rgb) 
        {
            Red = (rgb >> 0) & 0xFF;
            Green = (rgb >> 8) & 0xFF;
            Blue = (rgb >> 16) & 0xFF;
        }

        public Colour(int red, int green, int blue)
        {
            if (red > 255 || red < 0)
                throw new ArgumentOutOfRangeException("red", "must be 0-255");
            if (green > 255 || green < 0)
                throw new ArgumentOutOfRangeException("green", "must be 0-255");
            if (blue > 255 || blue < 0)
                throw new ArgumentOutOfRangeException("blue", "must be 0-255");

            Red = red;
            Green = green;
            Blue = blue;
        }

        public int Value 
        {
            get
            {
                return Red + (Green << 8) + (Blue << 16);
            }
        }
    }
}
