/*
 * Declares a single Initialize call that receives the parent WinForms form.
 */
using System.Windows.Forms;

namespace CalroVex.Utils
{
  public interface IMercuryOptionsPanel
  {
    void Initialize(Form parent);
  }
}
