/*
 * Wraps a SizeF struct field, so writes edit that value in place and it starts at 0 by 0;
 * emptiness is SizeF's own test.
 */
using System.Drawing;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;

    class SizeFloat : ISize<float>
    {
        SizeF Inner;

        public float Width { get { return Inner.Width; } set { Inner.Width = value; } }
        public float Height { get { return Inner.Height; } set { Inner.Height = value; } }
        public bool IsEmpty { get { return Inner.IsEmpty; } }
    }
}
