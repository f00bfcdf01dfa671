/*
 * Hosts the heat capacity calibration results in a printable document tab. The constructor builds
 * the WinForms header and element host, wraps a WPF HeatCpCalView created for the document, and
 * shows its view model title in the header. Printing draws on that view model's text, and
 * CreateDefaultViewSettings supplies the matching settings object.
 */
using System.ComponentModel;
using System.Windows;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
  public class HeatCpCalTab : PrintableDocTabFromStringBase
  {
    #region fields
    private IContainer components;
    private TriosHeaderControl triosHeaderControl1;
    private LifetimeProvidingElementHost elementHost1;
    #endregion

    #region constructor
    public HeatCpCalTab(IAppDoc doc, IAppViewSettings settings)
      : base(doc, settings)
    {
      Title = ThermalResources.Properties.Resources.CalibrationResultsTabName;
      // InitializeComponent must run before the lines below, because it creates the header control
      // and element host they use.
      InitializeComponent();
      this.VisibleChanged += onVisibleChng;
      HeatCpCalView viewObj = new HeatCpCalView(doc);
      this.triosHeaderControl1.HeaderText = viewObj.ViewModel.Title;
      this.elementHost1.Child = viewObj;
    }
    #endregion

    #region properties
    protected override string PrintString
    {
      get
      {
        var u = elementHost1.Child as HeatCpCalView;
        if (u != null)
        {
          return u.ViewModel.PrintString;
        }
        // Any other child, including null, yields an empty print string.
        return "";
      }
    }
    #endregion

    #region Methods

    private void onVisibleChng(object sender, System.EventArgs e)
    {
    }


    public static IAppViewSettings CreateDefaultViewSettings()
    {
      return new HeatCpCalSettings();
    }


    public void SpecialDispose(bool disposing)
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      SpecialDispose(disposing);

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(HeatCpCalTab));
      this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
      this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
      this.SuspendLayout();

      resources.ApplyResources(this.triosHeaderControl1, "triosHeaderControl1");
      this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
      this.triosHeaderControl1.Name = "triosHeaderControl1";

      resources.ApplyResources(this.elementHost1, "elementHost1");
      this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Child = null;

      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.elementHost1);
      this.Controls.Add(this.triosHeaderControl1);
      this.Name = "HeatCpCalTab";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
