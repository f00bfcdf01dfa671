/*
 * Describes the motor torque correction calibration as a script-driven document. It returns the
 * MotorTqCorr type tag, resource texts, a Header passed through instrumentPrefixTitle and the
 * script name "MotorTorqueCal". Besides the text members it overrides CalTD, pointing the document
 * at the motor torque map table instead of the base NULL value.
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
  public class MotorTqCorrCalDoc : ScriptCalDoc
  {
    public override AresCalDocType CalType
    {
      get { return AresCalDocType.MotorTqCorr; }
    }

    public override string Title
    {
      get { return Properties.Resources.AresCalMotorTqShortTitle; }
    }

    public override string Description
    {
      get { return Properties.Resources.AresCalMotorTqDec; }
    }

    public override string Header
    {
      get { return instrumentPrefixTitle(Properties.Resources.AresCalMotorTqTitle); }
    }

    /// <summary>
    /// The fixed script name differs from both the class name and the MotorTqCorr type tag, so
    /// neither can be derived from the other.
    /// </summary>
    [System.ComponentModel.Localizable(false)]
    public override string ScriptName
    {
      get { return "MotorTorqueCal"; }
    }

    /// <summary>
    /// Overrides the base value NULL, so this is the document type here that names a real
    /// table.
    /// </summary>
    public override Rheology.ARES.TartDBWrapperG3.TocDef CalTD
    {
      get { return TocDef.TOC_MOTOR_TORQ_MAP; }
    }


    public override string PromptStr
    {
      get
      {
        return Properties.Resources.AresCalMotorTqPrompt;
      }
    }
  }
}
