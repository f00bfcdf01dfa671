/*
 * Asks under a parent window whether to insert an adapter's table, given a maximum cell count.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ITablePrompt
    {
        bool PromptInsertTable<TEnum>(IWin32Window parentWindow, ITableAdapter<TEnum> source, int maxCells) where TEnum : struct, IComparable, IFormattable, IConvertible;
    }
}
