/*
 * Wraps a Size struct field, so writes edit that value in place and it starts at 0 by 0; emptiness
 * is Size's own test.
 */
using System.Drawing;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;

    class SizeInt : ISize<int>
    {
        Size Inner;

        public int Width { get { return Inner.Width; } set { Inner.Width = value; } }
        public int Height { get { return Inner.Height; } set { Inner.Height = value; } }
        public bool IsEmpty { get { return Inner.IsEmpty; } }
    }
}
