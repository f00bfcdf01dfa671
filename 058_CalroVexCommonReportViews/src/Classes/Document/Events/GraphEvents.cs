/*
 * Turns a double-click on a graph image in the display into a RequestEdit event for listeners. The
 * handler is attached in the constructor and detached by Dispose, and only when the "Front" text
 * instance is an ICommonTextDisplay. Edit arguments are built by the container from the graph
 * block and the clicked image, and any failure is reported through a notification dialog.
 */
using System;
using System.Windows.Forms;
using Unity;
using Unity.Resolution;
using TXTextControl;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Core.Delegates;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Common.ReportViews.Classes.Document.Events
{
    class GraphEvents<TEnum, S>: IDisposable, IGraphEvents<TEnum> 
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        private IUnityContainer Container { get;}
        private ICommonText Front { get; }
        private IReportContext<TEnum, S> ReportContext { get; }
        private IReportNotificationIds ReportNotificationIds { get; }
        private INotifyable2 Notifier { get; }
        /// <summary>
        /// Throws Exceptions!
        /// </summary>
        /// <param name="container"></param>
        public GraphEvents(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();

            Front = container.Resolve<ICommonText>("Front");
            ReportContext = container.Resolve<IReportContext<TEnum, S>>();
            Notifier = container.Resolve<INotifyable2>();
            ReportNotificationIds = container.Resolve<IReportNotificationIds>();
            HookEvents();
        }

        public event GenericEventHandler<IGraphEditRequestArgs<TEnum>> RequestEdit;
        /// <summary>
        /// Does nothing when no listener is subscribed.
        /// </summary>
        private void RaiseRequestEdit(IGraphEditRequestArgs<TEnum> args)
        {
            if (RequestEdit == null)
            {
                return;
            }

            RequestEdit(this, args);
        }
        public void Dispose()
            => UnhookEvents();
        private void HookEvents()
        {
            if (!(Front is ICommonTextDisplay display))
            {
                return;
            }

            display.ImageDoubleClicked += ImageDoubleClicked;
        }

        private void UnhookEvents()
        {
            if (!(Front is ICommonTextDisplay display))
            {
                return;
            }
            display.ImageDoubleClicked -= ImageDoubleClicked;
        }

        private void ImageDoubleClicked(object sender, ImageEventArgs e)
        {
            try
            {
                // Double-clicks on images that belong to no graph block are ignored.
                var graphBlockUI = ReportContext.Images.FindGraphForImage(e.Image);
                if (graphBlockUI == null)
                {
                    return;
                }

                Container.Resolve<IWrappedImage>(new ParameterOverride("image", e.Image));
                // The graph block and the image are passed to the container as constructor
                // parameter overrides named "graphBlock" and "image".
                var graphEditRequestArgs = Container.
                    Resolve<IGraphEditRequestArgs<TEnum>>(new ParameterOverride("graphBlock", graphBlockUI),
                                                          new ParameterOverride("image", e.Image));

                RaiseRequestEdit(graphEditRequestArgs);
            }
            catch (Exception ex)
            {
                // Errors here are shown in a dialog, unlike key-handling errors in EventHandlers,
                // which are reported without one.
                Notifier.NotifyDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportActivateGraphFailed, Resources.NotifyReportActivateGraphFailed, ex);
            }
        }
    }
}
