/*
 * A labelled value entry row made of a label, text box, error image and units, each given its DMA
 * look by DmaStyleHelper right after the XAML loads. The control is its own DataContext. Setting
 * Scalar passes the new name to ScalarEntryControlHelper.RenameControls for the panel, and
 * ThumbnailString is built from that same panel's children.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaScalarEntry.xaml
    /// </summary>
    public partial class DmaScalarEntry : UserControl, IThumbnail
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
                                        typeof(DmaScalarEntry),
                                        new PropertyMetadata(string.Empty));

        private string _scalar = string.Empty;

        public DmaScalarEntry()
        {
            InitializeComponent();
            DataContext = this;

            // Styling calls FindResource on this control, so the DMA styles must already be
            // reachable from it or the lookup throws.
            DmaStyleHelper.InitializeMainLabel(Label_D, this);
            DmaStyleHelper.InitializeTextBox(Value_E, this);
            DmaStyleHelper.InitializeErrorImage(ErrorImage_X, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
        }

        public string Scalar
        {
            get { return _scalar; }

            set
            {
                // An unchanged ordinal value skips the renaming, while null versus empty still
                // counts as a change.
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
