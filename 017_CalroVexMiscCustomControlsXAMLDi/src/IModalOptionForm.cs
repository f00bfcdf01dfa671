/*
 * Contract for a modal form: its panel, its title, an image and an untyped helper object.
 */
using System.Windows.Media;

using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface IModalOptionForm
  {
    object FormHelper { get; set;}

    Panel GetPanel();

    string FormTitle { get; set; }

    ImageSource Image { get; }
  }
}
