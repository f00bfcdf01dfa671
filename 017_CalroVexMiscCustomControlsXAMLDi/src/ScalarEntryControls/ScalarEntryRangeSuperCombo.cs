/*
 * The range control again, built from ScalarEntryRangeSuperCombo.xaml: two scalars whose controls
 * share one Grid. The end-value pair EndValue_E and EndValue_X is renamed only by ScalarTo. Every
 * other direct FrameworkElement child of Grid is renamed only by ScalarFrom. Names take the form
 * Link_, the scalar, and the suffix after the old name's last underscore. The thumbnail text is
 * built from all of Grid's children.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntryRangeSuperCombo.xaml
  /// </summary>
  public partial class ScalarEntryRangeSuperCombo : UserControl, IThumbnail
  {
    #region members
    /// <summary>
    /// Empty start values mean an empty assignment leaves names as they are.
    /// </summary>
    string _scalarFrom = string.Empty;
    string _scalarTo = string.Empty;

    readonly TextBlock _label;
    readonly FrameworkElement[] _secondScalarControls;
    #endregion

    #region pass through methods
    public ScalarEntryRangeSuperCombo()
      : base()
    {
      InitializeComponent();

      // Label_D is only set once InitializeComponent has run, so it is cached here.
      _label = Label_D;

      // Holds the two controls that belong to the second scalar. They are compared by reference
      // against Grid's children when renaming.
      _secondScalarControls = new FrameworkElement[] { EndValue_E, EndValue_X };
    }

    #endregion

    #region mirrored properties

    public string ScalarFrom
    {
      get
      {
        return _scalarFrom;
      }
      set
      {
        // For example, ScalarFrom set to Depth turns a child named Value_X into Link_Depth_X but
        // skips EndValue_X.
        if (string.CompareOrdinal(_scalarFrom, value) != 0)
        {
          _scalarFrom = value;
          //go through panel and rename each control except those of the second scalar
          ScalarEntryControlHelper.RenameControlsExceptIn(_secondScalarControls, Grid, value);
        }
      }
    }

    public string ScalarTo
    {
      get
      {
        return _scalarTo;
      }
      set
      {
        // Only the two end-value controls are visited, so the from-side names stay untouched
        // whatever value is assigned here.
        if (string.CompareOrdinal(_scalarTo, value) != 0)
        {
          _scalarTo = value;

          //go through panel and rename each of the second scalar controls
          ScalarEntryControlHelper.RenameControlsIn(_secondScalarControls, Grid, value);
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
        // Rebuilt on every read from Grid's current children.
        return CSuperCombo.GetThumbnailFromChildren(Grid.Children);
      }
    }
    #endregion
  }
}
