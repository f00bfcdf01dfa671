/*
 * A variant of the grid-edit scalar control built from ScalarEntryGridEditSuperCombo.xaml. Text is
 * a dependency property, and the control is its own binding source. Setting Scalar renames every
 * direct FrameworkElement child of MasterPanel to Link_, the scalar, and the suffix after the
 * child's last underscore. The thumbnail text comes from those children through CSuperCombo.
 */
using System.Windows;
using System.Windows.Controls;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls
{
  /// <summary>
  /// Interaction logic for ScalarEntryGridEditSuperCombo.xaml
  /// </summary>
  public partial class ScalarEntryGridEditSuperCombo : UserControl, IThumbnail
  {
    #region members
    string _scalar = string.Empty;

    /// <summary>
    /// An empty-string default keeps Text from reading null before anything is bound or set.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
          DependencyProperty.Register("Text", typeof(string), typeof(ScalarEntryGridEditSuperCombo), new PropertyMetadata(string.Empty));
    #endregion

    #region pass through methods
    public ScalarEntryGridEditSuperCombo()
      : base()
    {
      InitializeComponent();
      // Done after InitializeComponent; XAML bindings without an explicit source then target this
      // instance.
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
        // An unchanged value returns early, so the panel is walked only on a real change.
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
        // Not cached; each read rebuilds the text from MasterPanel's children.
        return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
      }
    }

    #endregion
  }
}
