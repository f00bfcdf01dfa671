/*
 * Describes the bath friction calibration as a script-driven calibration document. It returns the
 * BathFriction type tag, resource texts for title, description and prompt, a Header passed through
 * instrumentPrefixTitle, parallel plate images and the fixed script name "BathFriction". All
 * members are read-only properties and hold no state of their own.
 */
using System.Drawing;
using System.Windows;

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
  public class BathFrictionCalDoc : ScriptCalDoc
  {
    public override AresCalDocType CalType
    {
      get { return AresCalDocType.BathFriction; }
    }

    public override string Title
    {
      get { return Properties.Resources.AresCalBathFrictionShortTitle; }
    }

    public override string Description
    {
      get { return Properties.Resources.AresCalMissingDesc; }
    }

    public override string Header
    {
      get { return instrumentPrefixTitle(Properties.Resources.AresCalBathFrictionTitle); }
    }

    public static System.Drawing.Image DocumentImage
    {
      get { return Properties.Resources.ParallelPlate2; }
    }


    /// <summary>
    /// DocumentImage is static and cannot be overridden, so this override is what makes the
    /// parallel plate picture appear through the instance Image32.
    /// </summary>
    public override System.Drawing.Image Image32
    {
      get { return DocumentImage; }
    }

    public override System.Drawing.Image Image16
    {
      get { return Properties.Resources.Plate2; }
    }

    [System.ComponentModel.Localizable(false)]
    public override string ScriptName
    {
      get { return "BathFriction"; }
    }

    public override string PromptStr
    {
      get { return Properties.Resources.AresCalBathFrictionPrompt; }
    }
  }
}
