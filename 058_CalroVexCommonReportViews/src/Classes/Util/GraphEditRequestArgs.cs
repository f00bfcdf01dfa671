/*
 * Bundles what a graph edit needs: the graph block and its wrapped image, plus the factory,
 * notifier, notification ids, report context and a point converter taken from the Unity container.
 * Enabling, scroll position, zoom and screen mapping are forwarded to the text surface registered
 * under the name Front. Points are converted between the interface's integer points and
 * System.Drawing points.
 */
using System;
using System.Drawing;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using Unity;

    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using CalroVex.Common.ReportViews.Interfaces;

    class GraphEditRequestArgs<TEnum, S> : IGraphEditRequestArgs<TEnum>
        where TEnum : struct, System.IComparable, System.IFormattable, System.IConvertible
        where S : struct, System.IComparable, System.IFormattable, System.IConvertible
    {
        IUnityContainer Container { get; }
        ICommonText Front { get; }
        IReportContext<TEnum, S> ReportContext { get; }
        IConverter<IPoint<int>, Point> Converter { get; }

        public GraphEditRequestArgs(IUnityContainer container, IGraphBlock<TEnum> graphBlock, IWrappedImage wrappedImage)
        {
            Container = container ?? throw new ArgumentNullException();
            GraphBlock = graphBlock ?? throw new ArgumentNullException();
            Image = wrappedImage ?? throw new ArgumentNullException();
            // Resolved by the registration name "Front", so a named ICommonText must be
            // registered. All services are resolved once here and then held for the object's
            // lifetime.
            Front = Container.Resolve<ICommonText>(nameof(Front));
            Factory = Container.Resolve<IFactory>();
            Notifier = Container.Resolve<INotifyable2>();
            ReportNotificationIds = Container.Resolve<IReportNotificationIds>();
            ReportContext = Container.Resolve<IReportContext<TEnum, S>>();
            Converter = Container.Resolve<IConverter<IPoint<int>, Point>>();
        }
        
        public IGraphBlock<TEnum> GraphBlock { get; }

        /// <summary>
        /// Write-only: the value goes straight through to the text surface.
        /// </summary>
        public bool Enabled
        {
            set { Front.Enabled = value; }
        }

        public object TopLevelControl => Front.TopLevelControl;

        public IWrappedImage Image { get; }

        /// <summary>
        /// Converted again on each read, so it follows the current scroll position.
        /// </summary>
        public IPoint<int> ScrollLocation => Converter.ConvertBack(Front.ScrollLocation);

        public int ZoomFactor => Front.ZoomFactor;

        public IFactory Factory { get; }

        public INotifyable2 Notifier { get; }

        public IReportNotificationIds ReportNotificationIds { get; }

        public void CheckForUpdatesRequired()
        {
            ReportContext.Images.CheckForUpdatesRequired();
        }

        public IPoint<int> PointToScreen(IPoint<int> point)
        {
            // Round trip: the interface point becomes a drawing Point for Front, and the screen
            // result is converted back.
            var value = Front.PointToScreen(Converter.Convert(point));
            return Converter.ConvertBack(value);
        }
    }
}
