using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces {
    /// <summary>
    /// interface for the IReport (TEnum type is external to the report infrastructure)
    /// </summary>
    public interface IReport2<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// setting this to false means commands will not be added to the token tree, this is
        /// here to make life easier for things that want the interactive part of the app to be
        /// disabled. This is a passive process, so the tree itself won't go away or anything, but
        /// the view will show edit-disabled state. 
        /// </summary>
        bool EnableEdit { get; set; }

        /// <summary>
        /// Tree of commands
        /// </summary>
        ITokenTree<TEnum> Tree { get; }

        /// <summary>
        /// documentation to be saved, must be implemented in the view.
        /// </summary>
        IReportDocument2<TEnum> Document { get; }

        /// <summary>
        /// object that provides all the calls for ribbon state update.
        /// </summary>
        IRibbonSupport RibbonSupport { get; }

        /// <summary>
        /// object to use for ribbon embedded commands.
        /// </summary>
        IFactory Utility { get; }

        /// <summary>
        /// flag to allow the codebehind to check for save required.
        /// </summary>
        IResumable LogState { get; }

        /// <summary>
        /// IDs needed for sending notifications
        /// </summary>
        IReportNotificationIds NotificationIds { get; }
        /// <summary>
        /// Ids needed for serialization
        /// </summary>
        IReportSerializationIds SerializationIds { get; }

        /// <summary>
        /// interface to support adding text from the IVD.
        /// </summary>
        IScripting Scripting { get; }

        /// <summary>
        /// A factor from 0..1 that splits the canvas into left and right portions. The left containing the
        /// tree and the right containing the document.
        /// </summary>
        double SplitRatio { get; set; }

        /// <summary>
        /// After generating a report this is the time to check for the timeout condition
        /// </summary>
        int TimeoutSecs { get; set; }
      }

}
