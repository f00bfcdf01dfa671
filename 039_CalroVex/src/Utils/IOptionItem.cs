/*
 * Declares an options entry with a title, an array of sub-forms and an offline flag; each sub-form
 * supplies a header picture, label text, a panel and a closing callback.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Utils
{
  public interface IOptionItem
  {
    string Title { get; }
    IOptionSubForm[] OptionItems { get; }
    bool AvailableOffline { get; }
  }

  public interface IOptionSubForm
  {
    string ComboListString { get; }
    Image PictureHeader { get; }
    string LabelHeader { get; }
    Panel OptionForm { get; }
    void DialogClosed();
  }
}
