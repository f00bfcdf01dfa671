/*
 * A user control with a label and a MasterPanel of inputs. Setting Scalar renames each direct
 * FrameworkElement child of MasterPanel to Link_, the scalar, and the suffix after its last
 * underscore. ThumbnailString is produced from those children by CSuperCombo.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntrySuperCombo.xaml
  /// </summary>
  public partial class ScalarEntrySuperCombo : UserControl, IThumbnail
  {
    #region members
    string _scalar = string.Empty;

    readonly TextBlock _label;
    #endregion

    #region pass through methods
    public ScalarEntrySuperCombo()
      : base()
    {
      InitializeComponent();

      // Must follow InitializeComponent, which sets the generated Label_D field.
      _label = Label_D;
    }

    #endregion


    #region mirrored properties

    public string Scalar
    {
      get
      {
        return _scalar;
      }
      set
      {
        // Skips renaming when the new value matches the stored one ordinally.
        if (string.CompareOrdinal(_scalar, value) != 0)
        {
          _scalar = value;
          //go through panel and rename each control
          ScalarEntryControlHelper.RenameControls(MasterPanel, value);
        }
      }
    }

    public string Text
    {
      get
      {
        return _label.Text;
      }
      set
      {
        // Text writes straight through to the label, with no separate backing field.
        _label.Text = value;
      }
    }

    #endregion


    #region IThumbnail

    public string ThumbnailString
    {
      get
      {
        // Computed on each read from MasterPanel's current children.
        return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
      }
    }

    #endregion
  }
}
