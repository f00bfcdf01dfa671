/*
 * A labelled entry row whose value area is a grid editor instead of a single text box, with its
 * error image and units styled by DmaStyleHelper. The control is its own DataContext and exposes
 * Text, InitialValueCount and MaxValues as dependency properties. A changed Scalar is passed to
 * ScalarEntryControlHelper.RenameControls for the grid, whose children also supply
 * ThumbnailString.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaScalarEntryGridEdit.xaml
    /// </summary>
    public partial class DmaScalarEntryGridEdit : UserControl, IThumbnail
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
                                        typeof(DmaScalarEntryGridEdit),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to one value when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty InitialValueCountProperty =
            DependencyProperty.Register("InitialValueCount", typeof(int),
                                        typeof(DmaScalarEntryGridEdit),
                                        new PropertyMetadata(1));

        /// <summary>
        /// Defaults to int.MaxValue, so there is no practical cap unless one is set.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty =
            DependencyProperty.Register("MaxValues", typeof(int),
                                        typeof(DmaScalarEntryGridEdit),
                                        new PropertyMetadata(int.MaxValue));

        private string _scalar = string.Empty;

        public DmaScalarEntryGridEdit()
        {
            InitializeComponent();
            DataContext = this;

            // Hands the Buttons element to the grid editor; this runs right after
            // InitializeComponent, so both named elements exist by then.
            GridEdit_E.Buttons = Buttons;

            // Only the label, error image and units are styled here; the grid editor is not passed
            // to DmaStyleHelper.
            DmaStyleHelper.InitializeMainLabel(Label_D, this);
            DmaStyleHelper.InitializeErrorImage(ErrorImage_X, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
        }

        public string Scalar
        {
            get { return _scalar; }

            set
            {
                // Same-string assignments skip RenameControls, because the comparison is ordinal.
                if (string.CompareOrdinal(_scalar, value) != 0)
                {
                    _scalar = value;
                    ScalarEntryControlHelper.RenameControls(MasterGrid, value);
                }
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int InitialValueCount
        {
            get { return (int)GetValue(InitialValueCountProperty); }
            set { SetValue(InitialValueCountProperty, value); }
        }

        public int MaxValues
        {
            get { return (int)GetValue(MaxValuesProperty); }
            set { SetValue(MaxValuesProperty, value); }
        }

        public string ThumbnailString
        {
            get
            {
                return CSuperCombo.GetThumbnailFromChildren(MasterGrid.Children);
            }
        }
    }
}
