// Stand-in for UnityEngine's Color and Color32 (plain .NET replacement; Unity is not on this machine).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>RGBA colour with float channels, normally 0..1.</summary>
    public partial struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Opaque colour (alpha 1).</summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1.0F;
        }

        public static Color red { get { return new Color(1F, 0F, 0F, 1F); } }
        public static Color green { get { return new Color(0F, 1F, 0F, 1F); } }
        public static Color blue { get { return new Color(0F, 0F, 1F, 1F); } }
        public static Color white { get { return new Color(1F, 1F, 1F, 1F); } }
        public static Color black { get { return new Color(0F, 0F, 0F, 1F); } }
        public static Color yellow { get { return new Color(1F, 235F / 255F, 4F / 255F, 1F); } }
        public static Color cyan { get { return new Color(0F, 1F, 1F, 1F); } }
        public static Color magenta { get { return new Color(1F, 0F, 1F, 1F); } }
        public static Color gray { get { return new Color(.5F, .5F, .5F, 1F); } }
        public static Color grey { get { return new Color(.5F, .5F, .5F, 1F); } }
        public static Color clear { get { return new Color(0F, 0F, 0F, 0F); } }

        /// <summary>Interpolates between a and b; t is clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(
                a.r + (b.r - a.r) * t,
                a.g + (b.g - a.g) * t,
                a.b + (b.b - a.b) * t,
                a.a + (b.a - a.a) * t);
        }

        public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
        public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
        public static Color operator *(float b, Color a) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
        public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }

        /// <summary>True when the channels are within 1e-5 of each other.</summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r;
            float dg = lhs.g - rhs.g;
            float db = lhs.b - rhs.b;
            float da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 0.00001F * 0.00001F;
        }

        public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Color)) return false;
            return Equals((Color)other);
        }

        /// <summary>Exact comparison, unlike ==.</summary>
        public bool Equals(Color other)
        {
            // A NaN channel makes this false here, whereas Unity compares each channel with
            // float.Equals, which counts two NaNs as equal.
            return r == other.r && g == other.g && b == other.b && a == other.a;
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        /// <summary>"RGBA(r, g, b, a)" with three decimals, e.g. "RGBA(1.000, 0.500, 0.000, 1.000)".</summary>
        public override string ToString() { return ToString("F3"); }

        public string ToString(string format)
        {
            return string.Format(CultureInfo.InvariantCulture.NumberFormat, "RGBA({0}, {1}, {2}, {3})",
                r.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                g.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                b.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                a.ToString(format, CultureInfo.InvariantCulture.NumberFormat));
        }
    }

    /// <summary>RGBA colour with byte channels 0..255.</summary>
    public partial struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Each channel clamped to 0..1, times 255, rounded.</summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(
                (byte)Math.Round(Mathf.Clamp01(c.r) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.g) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.b) * 255f),
                (byte)Math.Round(Mathf.Clamp01(c.a) * 255f));
        }

        /// <summary>Each channel divided by 255.</summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        /// <summary>Interpolates between a and b; t is clamped to 0..1.</summary>
        public static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Color32 LerpUnclamped(Color32 a, Color32 b, float t)
        {
            return new Color32(
                (byte)(a.r + (b.r - a.r) * t),
                (byte)(a.g + (b.g - a.g) * t),
                (byte)(a.b + (b.b - a.b) * t),
                (byte)(a.a + (b.a - a.a) * t));
        }

        /// <summary>"RGBA(r, g, b, a)" with the byte values, e.g. "RGBA(255, 128, 0, 255)".</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture.NumberFormat, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
