/*
 * A scalar entry row like DmaScalarEntry but with an indented label, where the label, text box,
 * error image and units are styled by DmaStyleHelper after the XAML loads. The control is its own
 * DataContext, and a changed Scalar is passed to ScalarEntryControlHelper.RenameControls for the
 * panel.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaScalarEntryIndent.xaml
    /// </summary>
    public partial class DmaScalarEntryIndent : UserControl, IThumbnail
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
                                        typeof(DmaScalarEntryIndent),
                                        new PropertyMetadata(string.Empty));

        private string _scalar = string.Empty;

        public DmaScalarEntryIndent()
        {
            InitializeComponent();
            DataContext = this;

            // Uses the DmaIndentedTextBlockStyle resource instead of the main label style, which
            // is what sets this row apart from the plain entry.
            DmaStyleHelper.InitializeIndentedLabel(Label_D, this);
            DmaStyleHelper.InitializeTextBox(Value_E, this);
            DmaStyleHelper.InitializeErrorImage(ErrorImage_X, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
        }

        public string Scalar
        {
            get { return _scalar; }

            set
            {
                // Re-setting the same ordinal string skips RenameControls, while null and empty
                // count as different.
                if (string.CompareOrdinal(_scalar, value) != 0)
                {
                    _scalar = value;
                    ScalarEntryControlHelper.RenameControls(MasterPanel, value);
                }
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ThumbnailString
        {
            get
            {
                return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
            }
        }
    }
}
