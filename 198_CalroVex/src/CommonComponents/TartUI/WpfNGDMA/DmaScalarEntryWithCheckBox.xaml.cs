/*
 * A user control that combines a check box with a value text box, an error image and units, each
 * styled by DmaStyleHelper in the constructor. The control is its own DataContext. ScalarValue and
 * ScalarCheckBox each forward a changed string to ScalarEntryControlHelper. ScalarValue uses the
 * ExceptIn variant over ValueControls with the check box excluded. ScalarCheckBox uses the In
 * variant over MainPanel with only the check box. ThumbnailString is built from MasterPanel's
 * children.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaScalarEntryWithCheckBox.xaml
    /// </summary>
    public partial class DmaScalarEntryWithCheckBox : UserControl, IThumbnail
    {
        /// <summary>
        /// Keeps the check box so both setters can build their one-element arrays around it.
        /// </summary>
        private readonly CheckBox _checkBox;

        public DmaScalarEntryWithCheckBox()
        {
            InitializeComponent();

            _checkBox = CheckBox_E;

            DataContext = this;

            DmaStyleHelper.InitializeMainCheckBox(CheckBox_E, this);
            DmaStyleHelper.InitializeTextBox(Value_E, this);
            DmaStyleHelper.InitializeErrorImage(ErrorImage_X, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
        }

        private string _scalarTextBox = string.Empty;

        public string ScalarValue
        {
			get 
			{ 
				return _scalarTextBox; 
			}

			set
			{
				// An ordinal comparison means only a real change reaches the helper. Repeating the
				// same value is ignored.
				if (string.CompareOrdinal(_scalarTextBox, value) != 0)
				{
					_scalarTextBox = value;
					// A new one-element array is created on each change. The check box is passed
					// as the control to leave out of ValueControls.
					ScalarEntryControlHelper.RenameControlsExceptIn(new FrameworkElement[] { _checkBox }, ValueControls, value);
                }
			}
        }

        private string _scalarCheckBox = string.Empty;

        public string ScalarCheckBox
        {
			get
			{
				return _scalarCheckBox;
			}

			set
			{
				if (string.CompareOrdinal(_scalarCheckBox, value) != 0)
				{
					_scalarCheckBox = value;
					// This setter targets MainPanel rather than ValueControls, and applies only to
					// the check box.
					ScalarEntryControlHelper.RenameControlsIn(new FrameworkElement[] { _checkBox }, MainPanel, value);
				}
			}
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DmaScalarEntryWithCheckBox), new PropertyMetadata(string.Empty));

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
