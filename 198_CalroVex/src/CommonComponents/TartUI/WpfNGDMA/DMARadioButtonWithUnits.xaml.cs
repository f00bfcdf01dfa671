/*
 * A radio button followed by a bracketed units text, whose element names are built from settable
 * strings and whose style depends on its position in a row. The constructor loads the XAML, makes
 * the control its own DataContext, caches the radio button and units elements, then styles them
 * through DmaStyleHelper. Changing ScalarRadioButton or ButtonNumber renames the radio button, and
 * changing ButtonNumber or OverrideLeftMost re-chooses between the first and not-first radio
 * button styles.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DMARadioButtonWithUnits.xaml
    /// </summary>
    public partial class DmaRadioButtonWithUnits : UserControl, IThumbnail
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),
                                        typeof(DmaRadioButtonWithUnits),
                                        new PropertyMetadata(string.Empty));


        private bool _overrideLeftMost;
        private string _scalarRadioButton = string.Empty;
        private string _scalarUnits = string.Empty;
        private string _buttonNumber = string.Empty;
        private readonly RadioButton _radioButton;
        private readonly TextBlock _unitsText;

        public DmaRadioButtonWithUnits()
        {
            InitializeComponent();
            // Bindings without an explicit source resolve against this control's own properties.
            DataContext = this;

            _radioButton = RadioButton;
            _unitsText = Units_U;

            // ButtonNumber is still empty here, so the radio button starts with the first-in-row
            // style until a number is set.
            InitializeRadioButton();
            DmaStyleHelper.InitializeUnits(OpeningBracket, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
            DmaStyleHelper.InitializeUnits(ClosingBracket, this);
        }

        public string ScalarRadioButton
        {
            get { return _scalarRadioButton; }

            set
            {
                // Ordinal comparison means re-assigning the same string does nothing, while null
                // and empty still count as different.
                if (string.CompareOrdinal(_scalarRadioButton, value) != 0)
                {
                    _scalarRadioButton = value;
                    SetRadioButtonName();
                }
            }

        }

        public string ButtonNumber
        {
            get { return _buttonNumber; }

            set
            {
                if (string.CompareOrdinal(_buttonNumber, value) != 0)
                {
                    _buttonNumber = value;
                    SetRadioButtonName();
                    // The button number also decides the style, so the style is re-applied after
                    // the rename.
                    InitializeRadioButton();
                }
            }

        }

        public string ScalarUnits
        {
            get { return _scalarUnits; }

            set
            {
                if (string.CompareOrdinal(_scalarUnits, value) != 0)
                {
                    _scalarUnits = value;
                    // Example: units "Hz" give the units text block the name Link_Hz_U.
                    _unitsText.Name = "Link_" + _scalarUnits + "_U";
                }
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool OverrideLeftMost
        {
            get
            {
                return _overrideLeftMost;
            }

            set
            {
                if (_overrideLeftMost != value)
                {
                    _overrideLeftMost = value;
                    InitializeRadioButton();
                }
            }
        }

        public string ThumbnailString
        {
            get
            {
                return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
            }
        }

        private void SetRadioButtonName()
        {
            // Example: scalar "Mode" and button number "2" give Link_Mode_2, and with the scalar
            // still empty the name is Link__2.
            _radioButton.Name = "Link_" + _scalarRadioButton + "_" + _buttonNumber;
        }

        private void InitializeRadioButton()
        {
            int buttonNumber = 0;

            // Null, empty or non-numeric text all end as 0; for example "3" parses to 3, while
            // "abc" or "" leaves 0.
            if (!string.IsNullOrEmpty(ButtonNumber) && !int.TryParse(ButtonNumber, out buttonNumber))
            {
                buttonNumber = 0;
            }

            // Button 0 counts as the leftmost and gets the first style, and OverrideLeftMost
            // forces that style for any number, so button 3 with the override still gets it.
            if (buttonNumber == 0 || OverrideLeftMost)
            {
                DmaStyleHelper.InitializeRadioButtonFirst(RadioButton, this);
            }
            else
            {
                DmaStyleHelper.InitializeRadioButtonNotFirst(RadioButton, this);
            }
        }
    }
}
