using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IRemoveHandler
    {
        // Return true, you got it handled
        // Return false, keep going!
        bool HandleRemove(IFormattedText txFormatted, ICommonText txCommon, bool leftSide);
    }
}
