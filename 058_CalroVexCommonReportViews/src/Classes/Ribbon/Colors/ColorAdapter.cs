/*
 * Wraps a System.Drawing.Color behind IColor; the channels are read from it, and until SetARGB is
 * first called all four are zero.
 */
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Colors
{
    internal class ColorAdapter : IColor
    {
        private Color Color { get; set; }

        public byte A => Color.A;

        public byte R => Color.R;

        public byte G => Color.G;

        public byte B => Color.B;

        public void SetARGB(byte A, byte R, byte G, byte B)
        {
            Color = Color.FromArgb(A, R, G, B);
        }
    }
}
