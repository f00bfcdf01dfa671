using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    /// <summary>
    /// Arguments passed to a graph edit request, giving the block, its image, its on-screen
    /// position and the services used to report changes.
    /// </summary>
    public interface IGraphEditRequestArgs<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Returns the graph block being edited.
        /// </summary>
        IGraphBlock<TEnum> GraphBlock { get; }

        /// <summary>
        /// When set, if false, disables this event.
        /// </summary>
        bool Enabled { set; }

        /// <summary>
        /// The main browser control.
        /// </summary>
        object TopLevelControl { get; }

        /// <summary>
        /// Returns the view of the graph as a wrapped image file. This is most likely resized at this point.
        /// </summary>
        IWrappedImage Image { get; }

        /// <summary>
        /// Origin of the view location on the page.
        /// </summary>
        IPoint<int> ScrollLocation { get; }

        /// <summary>
        /// The zoom percentage.
        /// </summary>
        int ZoomFactor { get; }

        /// <summary>
        /// Converts point relative to the control to a screen based location.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        IPoint<int> PointToScreen(IPoint<int> point);

        /// <summary>
        /// If anything in the utility image has modified any of the contents, must notify this so the backend is notified of the change.
        /// </summary>
        void CheckForUpdatesRequired();

        /// <summary>
        /// Factory, notifier and notification ids are passed along so the handler can create
        /// objects and report failures.
        /// </summary>
        IFactory Factory { get; }
        INotifyable2 Notifier { get; }
        IReportNotificationIds ReportNotificationIds { get; }
    }
}
