/*
 * Header variant of the edit/delete command: it points the base logic at the section's header, and
 * at the first-page header when the caret is on the section's start page and that header exists.
 */
#region Using

using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.EditDelete
{
    internal class HeaderEditDelete : AbstractEditDelete
    {
        #region Construction

        public HeaderEditDelete(ICommonText commonText, INotifyable2 notifyable)
            : base(commonText, notifyable)
        {
            HFType = HeaderFooterType.Header;
            HFFirstType = HeaderFooterType.HeaderFirstPage;
        }

        #endregion
    }
}
