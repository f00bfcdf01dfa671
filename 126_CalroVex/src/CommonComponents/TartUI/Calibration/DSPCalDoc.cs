/*
 * Describes the DSP calibration as a script-driven calibration document. It returns the DSPCal
 * type tag, resource texts for title, description and prompt, a Header passed through
 * instrumentPrefixTitle and the fixed script name "DSPCal". Every member is a read-only property
 * with no state of its own.
 */
using System.Windows;
using System.Printing;
using System.Windows.Forms;


using CalroVex.Utils;
using CalroVex.Common;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
  public class DSPCalDoc : ScriptCalDoc
  {
    public override AresCalDocType CalType
    {
      get { return AresCalDocType.DSPCal; }
    }

    public override string Title
    {
      get { return Properties.Resources.AresCalDSPShortTitle; }
    }

    public override string Description
    {
      get { return Properties.Resources.AresCalDSPDesc; }
    }

    public override string Header
    {
      get { return instrumentPrefixTitle(Properties.Resources.AresCalDSPTitle); }
    }

    /// <summary>
    /// Marked not localizable because the script name is an identifier kept as a literal, unlike
    /// the translated resource texts around it.
    /// </summary>
    [System.ComponentModel.Localizable(false)]
    public override string ScriptName
    {
      get { return "DSPCal"; }
    }

    public override string PromptStr
    {
      get { return Properties.Resources.AresCalDSPPrompt; }
    }
  }
}
