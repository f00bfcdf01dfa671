/*
 * Converts between the container-built IPoint<int> and System.Drawing.Point by copying X and Y in
 * each direction.
 */
namespace CalroVex.Common.ReportViews.Classes.Converters {
    using System;
    using System.Drawing;

    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using Unity;

    using Core = CalroVex.Common.PublicInterfaces.Core.Interfaces;

    /// <summary>
    /// Converts between an IPoint&lt;int&gt; and a System.Drawing.Point.
    /// </summary>
    internal class ConvertIPointToPoint : Core.IConverter<IPoint<int>, Point> {
        private IUnityContainer Container {
            get;
        }

        public ConvertIPointToPoint(IUnityContainer container) {
            // A null container throws ArgumentNullException.
            Container = container ?? throw new ArgumentNullException();
        }

        public Point Convert(IPoint<int> value) {
            return new Point(value.X, value.Y);
        }

        public IPoint<int> ConvertBack(Point value) {
            // The returned point comes from the container, so whether each call yields a new
            // object depends on how IPoint<int> is registered there.
            IPoint<int> pt = Container.Resolve<IPoint<int>>();
            pt.X = value.X;
            pt.Y = value.Y;
            return pt;
        }
    }
}
