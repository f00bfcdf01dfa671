/*
 * Wraps an inner editor element named Edit, created by the XAML, and presents it as an IGridEdit.
 * Cell queries, DefaultValue, Text, HoldUpdateMessages and Enabled pass straight through to Edit.
 * The constructor hands Edit the Buttons element and subscribes to Edit's two events, which this
 * control then re-raises so outside listeners see the wrapper as sender. Direction, CheckboxView,
 * OffsetValue, NumberOfElements, ArConfiguration, MaxValues and InitialValueCount are not
 * forwarded; they are held in dependency properties registered on this control itself, so XAML can
 * set or bind them.
 */
using System.Windows.Controls;
using System.Windows; 
using System.ComponentModel;
using System.Windows.Threading;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class CGridEdit2
        : UserControl, IGridEdit, ISpecialEnable
    {
        #region Overrides ==========================================================================
        /// <summary>
        /// Produces the type name followed by the editor's current text, so an Edit.Text of "abc"
        /// gives "CGridEdit2 abc". Localizable(false) marks that string as not for translation.
        /// </summary>
        [Localizable(false)]
        public override string ToString() => $"{nameof(CGridEdit2)} {Edit.Text}";
        #endregion

        #region Interface IGridEdit ================================================================
        /// <summary>
        /// Cell access is delegated entirely to Edit, and this control keeps no cell state of its
        /// own, so counts and cell numbers always reflect the inner editor.
        /// </summary>
        public int GetCellCount
            => Edit.GetCellCount; 
        public object GetCell(int cellNumber)
            => Edit.GetCell(cellNumber);
        public int CellNumberFromCell(object cell)
            => Edit.CellNumberFromCell(cell);

        /// <summary>
        /// Raised from Edit_CellChanged and Edit_GridSizeChanged below, with this control as sender
        /// and Edit's event arguments passed on unchanged.
        /// </summary>
        public event RoutedEventHandler CellChanged;
        public event RoutedEventHandler GridSizeChanged;
        #endregion 
        #region Public Properties ==================================================================
        public string DefaultValue
        {
            get => Edit.DefaultValue;
            set => Edit.DefaultValue = value;
        }

        [DefaultValue(nameof(Orientation.Horizontal))]
        public Orientation Direction
        {
            get { return (Orientation)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        /// <summary>
        /// Apart from this one, these attributes hold the property name as a string; the real
        /// defaults are the ones given to DependencyProperty.Register below.
        /// </summary>
        [DefaultValue(false)]
        public bool CheckboxView
        {
            get { return (bool)GetValue(CheckboxViewProperty); }
            set { SetValue(CheckboxViewProperty, value); }
        }

        [DefaultValue(nameof(OffsetValue))]
        public int OffsetValue
        {
            get { return (int)GetValue(OffsetValueProperty); }
            set { SetValue(OffsetValueProperty, value); }
        }

        [DefaultValue(nameof(NumberOfElements))]
        public int NumberOfElements
        {
            get { return (int)GetValue(NumberOfElementsProperty); }
            set { SetValue(NumberOfElementsProperty, value); }
        }

        [DefaultValue(nameof(ArConfiguration))]
        public bool ArConfiguration
        {
            get { return (bool)GetValue(ArConfigurationProperty); }
            set { SetValue(ArConfigurationProperty, value); }
        }

        [DefaultValue("")]
        [Localizability(LocalizationCategory.Text)]
        public string Text
        {
            get => Edit.Text;
            set => Edit.Text = value;
        }

        /// <summary>
        /// Forwarded to Edit unchanged; this control adds no behaviour of its own.
        /// </summary>
        public bool HoldUpdateMessages
        {
            get => Edit.HoldUpdateMessages;
            set => Edit.HoldUpdateMessages = value;
        }

        /// <summary>
        /// Its registered default is int.MaxValue, so unless it is set the value imposes no
        /// practical ceiling.
        /// </summary>
        public int MaxValues
        {
            get { return (int)GetValue(MaxValuesProperty); }
            set { SetValue(MaxValuesProperty, value); }
        }

        public int InitialValueCount
        {
            get { return (int)GetValue(InitialValueCountProperty); }
            set { SetValue(InitialValueCountProperty, value); }
        }

        /// <summary>
        /// Forwarded to Edit rather than to the UserControl's own IsEnabled, so setting it leaves
        /// IsEnabled untouched.
        /// </summary>
        public bool Enabled
        {
            get => Edit.Enabled;
            set => Edit.Enabled = value;
        }
        #endregion
        #region Constructor, Destructor ============================================================
        public CGridEdit2()
        {
            // InitializeComponent must run first because it creates Edit and Buttons from the
            // XAML. Every following line would dereference null without it.
            InitializeComponent();
            // Copies the Name value that is current when the constructor runs onto the inner
            // editor.
            Edit.Name = Name;
            // Subscribed once for the control's lifetime, and the handlers only re-raise. Events
            // therefore fire on this control exactly when Edit raises them.
            Edit.CellChanged += Edit_CellChanged;
            Edit.GridSizeChanged += Edit_GridSizeChanged;
            // Links the inner editor to the sibling button strip declared in the XAML.
            Edit.Buttons = Buttons;
        }
        #endregion
        #region Event Handlers =====================================================================
        /// <summary>
        /// The null-conditional invoke makes this a no-op when nobody has subscribed.
        /// </summary>
        private void Edit_GridSizeChanged(object sender, RoutedEventArgs e)
            => GridSizeChanged?.Invoke(this, e);
        private void Edit_CellChanged(object sender, RoutedEventArgs e)
            => CellChanged?.Invoke(this, e);
        #endregion

        #region Dependency Properties==============================================================
        /// <summary>
        /// These registration defaults are what a fresh control reports: Horizontal, false, 0, 1,
        /// false, int.MaxValue and 1, in declaration order.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty
            = DependencyProperty.Register(nameof(Direction), typeof(Orientation), typeof(CGridEdit2),
                new PropertyMetadata(Orientation.Horizontal));
        public static readonly DependencyProperty CheckboxViewProperty 
            = DependencyProperty.Register(nameof(CheckboxView), typeof(bool), typeof(CGridEdit2), 
                new PropertyMetadata(false));
        public static readonly DependencyProperty OffsetValueProperty 
            = DependencyProperty.Register(nameof(OffsetValue), typeof(int), typeof(CGridEdit2), 
                new PropertyMetadata(0));
        public static readonly DependencyProperty NumberOfElementsProperty 
            = DependencyProperty.Register(nameof(NumberOfElements), typeof(int), typeof(CGridEdit2), 
                new PropertyMetadata(1));
        public static readonly DependencyProperty ArConfigurationProperty 
            = DependencyProperty.Register(nameof(ArConfiguration), typeof(bool), typeof(CGridEdit2), 
                new PropertyMetadata(false));
        public static readonly DependencyProperty MaxValuesProperty 
            = DependencyProperty.Register(nameof(MaxValues), typeof(int), typeof(CGridEdit2), 
                new PropertyMetadata(int.MaxValue));
        public static readonly DependencyProperty InitialValueCountProperty 
            = DependencyProperty.Register(nameof(InitialValueCount), typeof(int), typeof(CGridEdit2), 
                new PropertyMetadata(1));
        #endregion
    }
}
