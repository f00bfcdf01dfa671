/*
 * Internal contract that adds an item for a view under a parent window.
 */
using System.Windows.Forms;

using CalroVex.Common.GeneralUI;
using CalroVex.Utils;

namespace Trios.Reports.Interfaces
{
    #region Internal

    internal interface IReportService
    {
      void AddItemForView(IAppViewSettings view, IWin32Window parentWindow);
    } 

    #endregion

}
