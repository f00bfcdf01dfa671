/*
 * A user control for a from/to pair of scalars sharing one Grid. EndValue_E and EndValue_X belong
 * to the second scalar. ScalarFrom renames every other direct FrameworkElement child of Grid, and
 * ScalarTo renames only those two. Each end's controls therefore carry their own scalar in their
 * names. Either setter can run first, and neither touches the other's controls.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntryRange.xaml
  /// </summary>
  public partial class ScalarEntryRange : UserControl, IThumbnail
  {
    #region members
    /// <summary>
    /// Both ends start empty, so an empty assignment renames nothing.
    /// </summary>
    string _scalarFrom = string.Empty;
    string _scalarTo = string.Empty;

    readonly TextBlock _label;
    readonly FrameworkElement[] _secondScalarControls;
    #endregion

    #region pass through methods
    public ScalarEntryRange()
      : base()
    {
      InitializeComponent();

      // Cached after InitializeComponent, which sets the generated Label_D field.
      _label = Label_D;

      // Built after InitializeComponent so that both generated fields are set. Later walks test
      // membership against these exact instances.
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
        // With ScalarFrom set to Speed, a child named Value_E becomes Link_Speed_E while
        // EndValue_E keeps its name.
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
        // With ScalarTo set to Limit, EndValue_E becomes Link_Limit_E and EndValue_X becomes
        // Link_Limit_X; the other children keep their names.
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
        // Takes both ends' controls into account, since all of them sit directly in Grid.
        return CSuperCombo.GetThumbnailFromChildren(Grid.Children);
      }
    }
    #endregion
  }
}
