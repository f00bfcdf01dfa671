/*
 * Defines the contract for a dockable tool control that receives notification records and
 * registers a source for querying notifications.
 */
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI
{
    public interface INotificationControl : IDockCntrl, IToolCntrl
    {
        #region Methods

        /// <summary>
        /// Callers omitting the last argument get the async flag as true.
        /// </summary>
        void AddNotificationRecord(NotifyRecord recIn, bool writeToFile, bool checkSelection, bool @async = true);

        void RegisterNotificationsQuerySource(IQueryNotifications query);

        #endregion
    }
}
