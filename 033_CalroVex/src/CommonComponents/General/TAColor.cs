using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Color = System.Drawing.Color;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    ///     A Truview color value.
    /// </summary>
    public struct TAColor : IWritable, ILegacyFormatReadable
    {
        // Alpha values not working for Named Colors
        private Color _color;

        /// <summary>
        /// Initializes a new instance of the <see cref="TAColor"/> structure.
        /// </summary>
        /// <param name="color">
        /// The base color.
        /// </param>
        public TAColor(Color color)
        {
            _color = color;
        }

        /// <summary>
        ///     Gets a System.Drawing object representing this color
        /// </summary>
        public Color Color
        {
            get { return _color; }
        }

        #region ILegacyFormatReadable Members

        /// <summary>
        /// Read the legacy color format.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="log">
        /// The log.
        /// </param>
        /// <param name="serializableObject">
        /// The serializable object.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object serializableObject)
        {
            // Legacy layout is alpha, red, green, blue bytes, then a named flag, then the name
            // only when the flag is set; the order must match the writer.
            byte alpha = reader.ReadByte();
            byte red = reader.ReadByte();
            byte green = reader.ReadByte();
            byte blue = reader.ReadByte();
            string name = string.Empty;
            bool namedColor = reader.ReadBoolean();
            if (namedColor)
            {
                name = reader.ReadString();
            }
            if (namedColor)
            {
                // A named colour is rebuilt from its name alone; the stored ARGB bytes are
                // ignored, so any alpha saved with a named colour is lost.
                _color = Color.FromName(name);
            }
            // handle case where text color has not been set in file
            else
            {
                // All four components zero is read as "not set" and becomes Color.Empty, so a
                // stored transparent black cannot round-trip as such.
                if (alpha == 0 && red == 0 && blue == 0 && green == 0)
                {
                    _color = Color.Empty;
                }
                else
                {
                    _color = Color.FromArgb(alpha, red, green, blue);
                }
            }
            return true;
        }

        #endregion

        #region IWritable Members
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Write(this, writer, context, entityIdToUse, elementKeyword);
        }

        private static EntityId? Write(TAColor taColor, IWriter writer, object context,
            EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            Color color = taColor._color;
            var entityId = writer.GetNextEntityId(entityIdToUse);

            writer.WriteField(entityId, Fields.ColorAlphaPart, color.A);
            writer.WriteField(entityId, Fields.ColorRedPart, color.R);
            writer.WriteField(entityId, Fields.ColorGreenPart, color.G);
            writer.WriteField(entityId, Fields.ColorBluePart, color.B);
            bool namedColor = color.IsNamedColor;
            // The named flag goes only to the legacy stream, between the ARGB fields and the name,
            // matching the order Read expects.
            writer.WriteLegacyFormatOnly(namedColor);
            if (namedColor)
            {
                writer.WriteField(entityId, Fields.Name, color.Name);
            }
            return entityId;
        }

        #endregion

        /// <summary>
        /// The transparency to alpha.
        /// </summary>
        /// <param name="transparency">
        /// Where 100%=transparent and 0%=opaque
        /// </param>
        /// <returns>
        /// The <see cref="int"/>
        /// </returns>
        public static int TransparencyToAlpha(int transparency)
        {
            // Out-of-range input is clamped instead of rejected: above 100 is fully transparent,
            // below 0 fully opaque.
            if (transparency > 100)
            {
                return 0;
            }
            if (transparency < 0)
            {
                return 255;
            }
            // Integer maths truncates; for example 50 gives (50 * 255) / 100 = 127, and 0 gives
            // 255.
            return ((100 - transparency) * 255) / 100;
        }

        /// <summary>
        /// Return a color the specified amount lighter than the passed in
        /// color.
        /// </summary>
        /// <param name="originalColor">The original color</param>
        /// <param name="lightenBy">The lighten by.</param>
        /// <param name="alpha">The amount of transperancy 255 being opaque</param>
        /// <returns>Color</returns>
        public static Color LightenColor(Color originalColor, float lightenBy, int alpha)
        {
            // Brightness is HSL lightness in 0..1; only the upper bound is clamped here, so a
            // negative lightenBy can drive it below zero.
            float brightness = originalColor.GetBrightness() + lightenBy;
            if (brightness > 1)
            {
                brightness = 1;
            }
            // HslToColor returns an opaque colour, so the alpha argument is applied to its result. Hue is
            // scaled from degrees to the 0..1 range HslToColor expects.
            return Color.FromArgb(alpha, HslToColor(originalColor.GetHue() / 360.0F, originalColor.GetSaturation(), brightness));
        }

        public static Color DarkenColor(Color originalColor, float darkenBy, int alpha)
        {
            //lets switch to the HSL values for a color and only manipulate the lightness
            //we can use color.setBrightness(), but that method is broken and doesn't work every time!
            float brightness = originalColor.GetBrightness() - darkenBy;
            // Only the lower bound is clamped, so a negative darkenBy can push brightness above 1.
            if (brightness < 0)
            {
                brightness = 0;
            }
            return Color.FromArgb(alpha, HslToColor(originalColor.GetHue() / 360.0F, originalColor.GetSaturation(), brightness));
        }

        // http://www.codeproject.com/KB/graphics/ColorSpace.aspx
        //H = Hue ((0, 360] degree)
        //S = Saturation ((0,1])
        //V = Color Value/Brightness ((0,1])
        //L = Luminance ((0, 1])
        public static Color HslToColor(float h, float s, float l)
        {
            double r, b, g;
            // Zero lightness is always black, whatever the hue and saturation.
            if (Math.Abs(l) < 1e-35f)
            {
                b = g = r = 0;
            }
            else
            {
                // Zero saturation gives a grey equal to the lightness on every channel.
                if (Math.Abs(s) < 1e-35f)
                {
                    b = g = r = l;
                }
                else
                {
                    var temp2 = l <= 0.5 ? l * (1.0 + s) : l + s - l * s;

                    var temp1 = 2.0 * l - temp2;

                    // Red, green and blue sample the hue one third apart; each is wrapped back
                    // into 0..1 below.
                    double[] t3 = { h + (1.0 / 3.0), h, h - (1.0 / 3.0) };

                    var clr = new double[] { 0, 0, 0 };

                    for (var i = 0; i < 3; i++)
                    {
                        // Normalize
                        if (t3[i] < 0) t3[i] += 1.0;
                        if (t3[i] > 1) t3[i] -= 1.0;

                        if ((6.0 * t3[i]) < 1.0)
                            clr[i] = temp1 + (temp2 - temp1) * t3[i] * 6.0;
                        else if ((2.0 * t3[i]) < 1.0)
                            clr[i] = temp2;
                        else if ((3.0 * t3[i]) < 2.0)
                            clr[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - t3[i]) * 6.0);
                        else
                            clr[i] = temp1;
                    }

                    r = clr[0];
                    g = clr[1];
                    b = clr[2];
                }
            }

            // Channels are truncated, not rounded; for example l = 0.5 with s = 0 gives 127 on
            // each channel. The result is opaque.
            return Color.FromArgb((int)(byte.MaxValue * r),
                (int)(byte.MaxValue * g),
                (int)(byte.MaxValue * b));
        }

        /// <summary>
        /// Produces the same 0..1 hue scale and lightness that HslToColor takes.
        /// </summary>
        public static void ColorToHsl(Color color, out float h, out float s, out float l)
        {
            h = color.GetHue() / 360.0F;
            s = color.GetSaturation();
            l = color.GetBrightness();
        }
        #region ITransparencyValue Members

        /// <summary>
        /// The is valid transparency.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsValidTransparency(int value)
        {
            return !(value < 0 || value > 100);
        }

        #endregion

        // Makes the current computer generated color to either red, green, or blue based on this color vector
        public static Color CharacteriseAsRedBlueOrGreen(Color baseColor)
        {
            // Order matters on ties: red beats blue, and blue beats green.
            var colorList = new List<Color> {Color.Red, Color.Blue, Color.Green};
            return GetClosestColor(colorList.ToArray(), baseColor);
        }

        /// <summary>
        /// Squared ARGB distance picks the nearest entry; on a tie the first in array order wins.
        /// An empty array makes Min throw.
        /// </summary>
        public static Color GetClosestColor(Color[] colorArray, Color baseColor)
        {
            var us = colorArray
                .Select(x => new
                {
                    Value = x,
                    Diff = GetDiff(x, baseColor)
                }).ToList();
            var min = us.Min(x => x.Diff);
            return us.Find(x => x.Diff == min).Value;
        }

        private static int GetDiff(Color color, Color baseColor)
        {
            var c1 = color.A - baseColor.A;
            var c2 = color.R - baseColor.R;
            var c3 = color.G - baseColor.G;
            var c4 = color.B - baseColor.B;
            // At most 4 * 255 * 255, so the sum fits easily in an int.
            return (c1*c1) + (c2*c2) + (c3*c3) + (c4*c4);
        }

        public override string ToString()
        {
            return _color.ToString();
        }
    }
}
