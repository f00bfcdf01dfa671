/*
 * Declares a tool window around a WinForms PropertyGrid that attaches a view and shows its
 * selected or available objects.
 */
using System.Windows.Forms;

namespace CalroVex.Utils
{
  public interface IPropertiesToolWindow
  {
    IAppDoc ActiveDocument { get; set; }
    IPropertiesView CurrentView { get; }
    void AttachView(IPropertiesView view);
    PropertyGrid PropertyGrid { get; }
    void ShowSelectedObjects();
    void ShowAvailableObjects();
  }
}
