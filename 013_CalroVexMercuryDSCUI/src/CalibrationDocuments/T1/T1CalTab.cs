/*
 * Shows T1 calibration results in a printable document tab. The constructor lays out a WinForms
 * header and element host, then hosts a WPF T1CalView built for the document. PrintString pulls
 * its text from that view's model, and CreateDefaultViewSettings supplies a fresh T1CalSettings.
 */
using System.ComponentModel;
using System.Windows;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
  public class T1CalTab : PrintableDocTabFromStringBase
  {
    #region fields
    private IContainer components;
    private TriosHeaderControl triosHeaderControl1;
    private LifetimeProvidingElementHost elementHost1;
    #endregion

    #region constructor
    public T1CalTab(IAppDoc doc, IAppViewSettings settings)
      : base(doc, settings)
    {
      Title = ThermalResources.Properties.Resources.CalibrationResultsTabName;
      InitializeComponent();
      this.VisibleChanged += onVisibleChng;
      var view = new T1CalView(doc);
      // Unlike the heat capacity tab, the header text here is left as applied from resources.
      elementHost1.Child = view;
    }
    #endregion

    #region properties
    protected override string PrintString
    {
      get
      {
        var u = elementHost1.Child as T1CalView;
        if (u != null)
        {
          return u.ViewModel.PrintString;
        }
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
      return new T1CalSettings();
    }

    public void SpecialDispose(bool disposing)
    {
    }

    /// <summary>
    /// Disposal order is the components container (only when disposing and non-null), then
    /// SpecialDispose, then the base class.
    /// </summary>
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
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(T1CalTab));
      this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
      this.elementHost1 = new LifetimeProvidingElementHost();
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
      this.Name = "T1CalTab";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
