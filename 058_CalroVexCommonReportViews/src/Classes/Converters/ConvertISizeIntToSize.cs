/*
 * Converts between the container-built ISize<int> and System.Drawing.Size by copying Width and
 * Height in each direction.
 */
namespace CalroVex.Common.ReportViews.Classes.Converters {
    using System;
    using System.Drawing;

    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using Unity;
    using Core = PublicInterfaces.Core.Interfaces;

    /// <summary>
    /// Converts between an ISize&lt;int&gt; and a System.Drawing.Size.
    /// </summary>
    internal class ConvertISizeIntToSize : Core.IConverter<ISize<int>, Size> {
        private IUnityContainer Container {
            get;
        }

        public ConvertISizeIntToSize(IUnityContainer container) {
            // A null container throws ArgumentNullException.
            Container = container ?? throw new ArgumentNullException();
        }

        public Size Convert(ISize<int> value) {
            return new Size(value.Width, value.Height);
        }

        public ISize<int> ConvertBack(Size value) {
            // The returned size comes from the container, so whether each call yields a new object
            // depends on how ISize<int> is registered there.
            ISize<int> sz = Container.Resolve<ISize<int>>();
            sz.Width = value.Width;
            sz.Height = value.Height;
            return sz;
        }
    }
}
