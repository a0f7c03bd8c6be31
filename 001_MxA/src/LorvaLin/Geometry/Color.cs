using System;

namespace LorvaLin.Geometry
{
    /// <summary>An ARGB display colour, 0..255 per channel. A reference type (null means "no colour").</summary>
    public class Color
    {
        /// <summary>
        /// A starts at 255, so new Color() is opaque black.
        /// </summary>
        public int A = 255;
        public int R;
        public int G;
        public int B;

        public Color() { }
        public Color(Color c) { A = c.A; R = c.R; G = c.G; B = c.B; }

        public static Color FromArgb(int a, int r, int g, int b) => new Color { A = a, R = r, G = g, B = b };

        /// <summary>Linear mix: t = 0 gives a, t = 1 gives b.</summary>
        public static Color Blend(Color a, Color b, double t)
        {
            // A null side yields a copy of the other colour, never the caller's instance. Both
            // null gives null.
            if (a == null) return b == null ? null : new Color(b);
            if (b == null) return new Color(a);
            // t is not clamped, so values outside 0..1 extrapolate and a channel can leave 0..255.
            // Example: R 0 to 255 at t = 0.5 gives 127.5, which rounds to 128.
            Func<int, int, int> mix = (x, y) => (int)Math.Round(x + (y - x) * t);
            return FromArgb(mix(a.A, b.A), mix(a.R, b.R), mix(a.G, b.G), mix(a.B, b.B));
        }

        /// <summary>
        /// Each read builds a new instance, so a caller may change the result freely.
        /// </summary>
        public static Color Red => FromArgb(255, 255, 0, 0);
        public static Color Green => FromArgb(255, 0, 128, 0);
        public static Color Blue => FromArgb(255, 0, 0, 255);
        public static Color Salmon => FromArgb(255, 250, 128, 114);
        public static Color LightYellow => FromArgb(255, 255, 255, 224);
        public static Color LightSalmon => FromArgb(255, 255, 160, 122);
        public static Color Gray => FromArgb(255, 128, 128, 128);
        public static Color DarkGray => FromArgb(255, 169, 169, 169);
    }
}
