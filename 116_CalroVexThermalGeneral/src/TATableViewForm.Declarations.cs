/*
 * Adds to the table view form one static list of row keys, shared by every instance, and a
 * delegate type for procedure-content-changed notifications.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.PublicInterfaces;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Summary description for TATableViewForm.
    /// </summary>
    public partial class TATableViewForm : Form, ITATableView
    {
        private static readonly List<string> RowSelectedKeys = new List<string>();

        public delegate void TableViewContentModified(object sender, ProcedureContentChangedEventArgs e);
    }
}
