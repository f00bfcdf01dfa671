/*
 * Declares the two experiment history document kinds: a history table view and a thermal history
 * view.
 */
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using CalroVex.Utils;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
  public enum HistoryDocumentType
  {
    HistoryTableView,
    ThermalHistory
  }
}
