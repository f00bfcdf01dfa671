/*
 * A user control whose Text is a dependency property and which serves as its own DataContext. Its
 * XAML bindings can therefore reach Text directly. Assigning Scalar renames MasterPanel's direct
 * children through ScalarEntryControlHelper, and ThumbnailString is built from those same children
 * by CSuperCombo.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntryGridEdit.xaml
  /// </summary>
  public partial class ScalarEntryGridEdit : UserControl, IThumbnail
  {
    #region members
    string _scalar = string.Empty;

    /// <summary>
    /// The default is an empty string, so Text reads as empty rather than null until it is
    /// assigned.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
          DependencyProperty.Register("Text", typeof(string), typeof(ScalarEntryGridEdit), new PropertyMetadata(string.Empty));
    #endregion

    #region pass through methods
    public ScalarEntryGridEdit()
      : base()
    {
      InitializeComponent();
      // After this, bindings in the XAML that name no source resolve against this control's own
      // properties, such as Text.
      this.DataContext = this;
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
        // Renaming runs only when the new value differs ordinally from the stored one, so
        // assigning the same scalar twice costs nothing.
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
        return (string)GetValue(TextProperty);
      }
      set
      {
        SetValue(TextProperty, value);
      }
    }

    #endregion

    #region IThumbnail

    public string ThumbnailString
    {
      get
      {
        // Computed on each read from the current children, so it reflects the latest input.
        return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
      }
    }

    #endregion
  }
}
