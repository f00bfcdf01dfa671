using System.Windows.Forms;

namespace CalroVex.Utils
{
  /// <summary>
  /// Links XAML controls to WinForms tab controls by get, set, query and release, and freezes or
  /// thaws all of them.
  /// </summary>
  public interface IXAMLSupportApp
  {
    object GetXAMLControl(Control docTab);
    void SetXAMLControl(Control docTab, object xamlControl);
    void FreezeAllXAMLControls();
    void ThawAllXAMLControls();
    object XAMLControlIfContains(Control docTab);
    void XAMLControlAvailable(Control docTab);
    object XAMLFreeControl(Control docTab);
  }
}
