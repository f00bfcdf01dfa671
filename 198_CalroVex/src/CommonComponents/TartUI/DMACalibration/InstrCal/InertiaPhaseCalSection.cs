/*
 * Calibration section for inertia phase that records its date under tdCalInertiaDate and, once
 * initialised, hosts a DMAPhaseCal as its calibration. Its header uses the DMA phase title marked
 * " (stand alone)" before the base header refresh.
 */
using System.ComponentModel;

using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  /// <summary>
  /// Summary description for InertiaPhaseCalSection.
  /// </summary>
  public class InertiaPhaseCalSection : DMACalSectionBase {
    private System.ComponentModel.IContainer components = null;

    public InertiaPhaseCalSection() {
      InitializeComponent();
      TdInfoDate = TocDef.tdCalInertiaDate;
    }

    protected override void init() {
      // base.init runs before the calibration is created and handed to SetCal.
      base.init();
      DMAPhaseCal DMAPhaseCal = new DMAPhaseCal(this);
      SetCal(DMAPhaseCal);
    }

    public override void ShowCurrentValueInHeader() {
      // The title is rebuilt on each call and passed to the string overload before the base
      // refresh.
      string s = DMACalResources.DMAPhaseCal_Title + " (stand alone)";

      ShowCurrentValueInHeader(s);

      base.ShowCurrentValueInHeader();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      //
      // InertiaPhaseCalSection
      //
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
    #endregion

  }
}
