using System.ComponentModel;

using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  /// <summary>
  /// Summary description for DMALevelingCalSection.
  /// </summary>
  public class DMALevelingCalSection : DMACalSectionBase {
    private System.ComponentModel.IContainer components = null;

    public DMALevelingCalSection() {
      InitializeComponent();
      // The header date for this section comes from the leveling calibration date that
      // DMALevelingCal writes on commit.
      TdInfoDate = TocDef.tdCalLevelDate;
    }

    protected override void init() {
      base.init();
      // Each section owns exactly one calibration control, created here after the base
      // initialisation so that the control can use this section.
      DMALevelingCal dmaAcceptanceCal = new DMALevelingCal(this);
      SetCal(dmaAcceptanceCal);
    }

    public override void ShowCurrentValueInHeader() {
      string s = DMACalResources.Leveling_Title;

      // The title is set before the base call, and the base call then appends the current value or
      // date.
      ShowCurrentValueInHeader(s);

      base.ShowCurrentValueInHeader();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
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
      // DMALevelingCalSection
      //
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
    #endregion
  }
}
