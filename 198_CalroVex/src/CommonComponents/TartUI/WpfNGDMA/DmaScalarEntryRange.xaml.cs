/*
 * A user control for entering a value range: a start value and an end value, each with a text box
 * and an error image, plus a main label, a "to" label and units. The constructor styles each part
 * through DmaStyleHelper and makes the control its own DataContext. ScalarFrom and ScalarTo each
 * pass their new string to a ScalarEntryControlHelper call over MasterPanel. Both calls use the
 * same end-value array, but ScalarFrom uses the ExceptIn variant and ScalarTo uses the In variant,
 * so the two strings act on separate sets of controls. ThumbnailString satisfies IThumbnail from
 * MasterPanel's children.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.ScalarEntryControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaScalarEntryRange.xaml
    /// </summary>
    public partial class DmaScalarEntryRange : UserControl, IThumbnail
    {
        /// <summary>
        /// Holds the end-value text box and its error image; ScalarFrom and ScalarTo both use this
        /// array to split MasterPanel's controls into their two sets.
        /// </summary>
        private readonly FrameworkElement[] _secondScalarControls;

        public DmaScalarEntryRange()
        {
            InitializeComponent();

            // Built after InitializeComponent, because the named XAML elements are null before it
            // runs.
            _secondScalarControls = new FrameworkElement[] { EndValue_E, EndValue_X };

            // Bindings in the XAML that give no explicit source resolve against this control's own
            // properties, such as Text.
            DataContext = this;

            DmaStyleHelper.InitializeMainLabel(Label_D, this);
            DmaStyleHelper.InitializeSecondaryLabel(LabelTo, this);
            DmaStyleHelper.InitializeTextBox(Value_E, this);
            DmaStyleHelper.InitializeTextBox(EndValue_E, this);
            DmaStyleHelper.InitializeErrorImage(ErrorImage_X, this);
            DmaStyleHelper.InitializeErrorImage(EndValue_X, this);
            DmaStyleHelper.InitializeUnits(Units_U, this);
        }

        private string _scalarFrom = string.Empty;

        public string ScalarFrom
        {
            get
            {
                return _scalarFrom;
            }

            set
            {
                // The helper runs only when the string actually changes. Setting the same value
                // again does nothing.
                if (string.CompareOrdinal(_scalarFrom, value) != 0)
                {
                    _scalarFrom = value;

                    ScalarEntryControlHelper.RenameControlsExceptIn(_secondScalarControls, MasterPanel, value);
                }
            }
        }

        private string _scalarTo = string.Empty;

        public string ScalarTo
        {
            get
            {
                return _scalarTo;
            }

            set
            {
                if (string.CompareOrdinal(_scalarTo, value) != 0)
                {
                    _scalarTo = value;

                    // Unlike the ScalarFrom setter, this call applies to the controls inside
                    // _secondScalarControls rather than to everything else in MasterPanel.
                    ScalarEntryControlHelper.RenameControlsIn(_secondScalarControls, MasterPanel, value);
                }
            }
        }

        /// <summary>
        /// Registered as a dependency property with an empty-string default, so it can be bound or
        /// styled from XAML.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DmaScalarEntryRange), new PropertyMetadata(string.Empty));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ThumbnailString
        {
            get
            {
                // Builds the thumbnail from every child of MasterPanel, including the end-value
                // controls.
                return CSuperCombo.GetThumbnailFromChildren(MasterPanel.Children);
            }
        }
    }
}
