/*
 * Creates, adds, removes and finds TX sub-text parts that mark tables and table lists in a buffer.
 * CreateSubTextPart defaults headerStart to -1. Lookups work by table id, with an optional
 * separator character, or by table list id, and an optional prefix narrows the table list test.
 */
using System.Drawing;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ISubTextManipulator
    {
        SubTextPart CreateSubTextPart(ICommonText txCommon, Table table, string strName, Color colHighlight, int headerStart = -1);

        void AddSubTextPart(ICommonText txCommon, int start, int length, string strName, Color colHighlight, int id);
        void AddSubTextPart(ICommonText txCommon, SubTextPart partNew);
        void RemoveSubTextPart(ICommonText txCommon, SubTextPart subTextPart);

        int GetTextPartLength(ICommonText txCommon);

        SubTextPart FindSubTextPart(ICommonText txCommon, int tableId);
        SubTextPart FindSubTextPartTableList(ICommonText txCommon, int tableListId);
        SubTextPart FindSubTextPart(ICommonText txCommon, int tableId, char separator);

        bool IsSubTextPartForTableList(SubTextPart subTextPart, string prefix);
        bool IsSubTextPartForTableList(SubTextPart subTextPart);
    }

}
