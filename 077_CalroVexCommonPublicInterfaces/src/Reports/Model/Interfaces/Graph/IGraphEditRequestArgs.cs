using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    /// <summary>
    /// Passed with RequestEdit; it gives the handler the block, view geometry and notification
    /// routes needed to run an edit session.
    /// </summary>
    public interface IGraphEditRequestArgs<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        //Block that request edit
        IGraphBlock<TEnum> GraphBlock { get; }
        // Whether enabling edit
        bool Enabled { set; }
        // For retrieving top parent, so that the twain dialog can be set as parent dialog.
        object TopLevelControl { get; }
        //wrapped image for retrieving the below stats
        IWrappedImage Image { get; }
        //Scroll offset of report view
        IPoint<int> ScrollLocation { get; }
        //Zoom factor of report view
        int ZoomFactor { get; }
        //Point location when graph in report view, when entering edit, the point is same as before, 
        IPoint<int> PointToScreen(IPoint<int> point);
        //report document may need to check if there are updates(i.e. user changed some view settings)
        //when the graph needs to be editted.
        void CheckForUpdatesRequired();
        /// <summary>
        /// reference to utility factory for users to directly send notifications to the notification service.
        /// </summary>
        IFactory Factory { get; }

        /// <summary>
        /// reference to notification event source. once constructed, client modules can choose to comply
        /// with the user setting for error logging by getting the SendToSource flag from this object.
        /// </summary>
        INotifyable2 Notifier { get; }

        /// <summary>
        /// IDs needed for sending notifications
        /// </summary>
        IReportNotificationIds ReportNotificationIds { get; }
    }
}
