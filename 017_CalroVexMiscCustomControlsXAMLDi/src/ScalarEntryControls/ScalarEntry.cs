/*
 * A user control with a label and a MasterPanel of inputs. Assigning Scalar rewrites the name of
 * every FrameworkElement directly in MasterPanel so that it carries the new scalar, using
 * ScalarEntryControlHelper. ThumbnailString is built from the same children by CSuperCombo.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntry.xaml
  /// </summary>
  public partial class ScalarEntry : UserControl, IThumbnail
  {
    #region members
    /// <summary>
    /// Starts empty, so assigning an empty Scalar renames nothing until a different value is set.
    /// </summary>
    string _scalar = string.Empty;

    readonly TextBlock _label;
    #endregion

    #region pass through methods
    public ScalarEntry()
      : base()
    {
      InitializeComponent();

      // Label_D is a field generated from the XAML and set inside InitializeComponent, so it can
      // only be cached after that call.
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
        // Ordinal comparison skips the walk over the panel when the value is unchanged.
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
        _label.Text = value;
      }
    }

    #endregion

    #region IThumbnail

    public string ThumbnailString
    {
      get
      {
        // Read fresh from MasterPanel's current children on each access; nothing is cached.
        return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
      }
    }
    #endregion
  }
}
