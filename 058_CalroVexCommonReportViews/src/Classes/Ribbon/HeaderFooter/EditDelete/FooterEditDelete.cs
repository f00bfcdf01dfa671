/*
 * Footer variant of the edit/delete command: it points the base logic at the section's footer, and
 * at the first-page footer when the caret is on the section's start page and that footer exists.
 */
#region Using

using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.EditDelete
{
    internal class FooterEditDelete : AbstractEditDelete
    {
        #region Construction

        public FooterEditDelete(ICommonText commonText, INotifyable2 notifyable)
            : base(commonText, notifyable)
        {
            HFType = HeaderFooterType.Footer;
            HFFirstType = HeaderFooterType.FooterFirstPage;
        }

        #endregion
    }
}
