using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Symbol picking interface embeded with our graphing controls. Lets the user pick a standard symbol, a specified
    /// number, letter or custom image.
    /// </summary>
    public partial class SymbolPickerTabbed : UserControl
    {
        #region Private Fields

        /// <summary>
        /// A negative value means no symbol.
        /// </summary>
        private int _currentSelectedSymbolId;
        private CurvesDisplaySettings _settingsManager;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Creates a symbol picker
        /// </summary>
        public SymbolPickerTabbed()
        {
            InitializeComponent();
            Localize();
        }

        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// Changes or gets the current symbols.  This is an integer number so it can handle arbitrary numbers of
        /// different configurable symbols.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("The Symbol selected in the dialog")]
        public int SymbolId
        {
            get { return _currentSelectedSymbolId; }
            set { SetSymbol(value); }
        }

        /// <summary>
        /// Helper accessor to use an existing symbol.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public GraphSymbol GraphSymbol
        {
            get
            {
                // Null until SettingsManager has been given a CurvesDisplaySettings.
                CurvesDisplaySettings settings = SettingsManager as CurvesDisplaySettings;
                if (settings != null)
                {
                    // Size is irrelevant since we throw away the symbol.
                    // This only has to work with our own Curves
                    GraphSymbol symbol = GraphSymbol.GetGraphSymbol(_currentSelectedSymbolId,
                                                                    Color.DarkBlue, settings.CustomSymbols, 10);
                    return symbol;
                }
                return null;
            }
            set
            {
                // A null value is rejected here.
                CheckParameter.ForNull(value);
                SetSymbol(value.SymbolId);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ICurvesDisplaySettings SettingsManager
        {
            get { return _settingsManager; }
            set
            {
                // A value that is null or not a CurvesDisplaySettings is ignored, and the previous
                // settings and child controls stay in place.
                CurvesDisplaySettings dispSettings = value as CurvesDisplaySettings;
                if (dispSettings != null)
                {
                    _settingsManager = dispSettings;
                    standardSymbolsControl.SettingsManager = dispSettings;
                    digitSymbolsControl.SettingsManager = dispSettings;
                    letterSymbolsControl.SettingsManager = dispSettings;
                    customSymbolsControl.SettingsManager = dispSettings;
                }
            }
        }

        #endregion // Public Properties

        #region Private Properties

        /// <summary>
        /// Re-entrancy guard for SetSymbol. Changing checkBoxNoSymbol.Checked raises
        /// CheckedChanged; while the guard is set, that handler returns at once and
        /// SymbolSelected is not raised.
        /// </summary>
        private bool SettingSymbol { get; set; }

        #endregion // Private Properties

        #region Events

        /// <summary>
        /// A symbol was picked in the dialog.  Can be used to update a display in the parent window.
        /// </summary>
        public event EventHandler SymbolSelected;

        private void OnSymbolSelected(int symbolId)
        {
            // Updated before raising the event, so subscribers reading SymbolId see the new value.
            SetSymbol(symbolId);

            EventHandler handler = SymbolSelected;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion // Events

        #region Private Methods

        #region Helpers

        private void SetSymbol(int symbolId)
        {
            if (SettingSymbol)
                return;
            try
            {
                SettingSymbol = true;
                // Any negative id checks the box, and any id of 0 or more clears it.
                checkBoxNoSymbol.Checked = symbolId < 0;
                // For a negative id, the selected tab and child controls are left unchanged.
                if (symbolId >= 0)
                {
                    // Any type other than Digit, Letter or Custom falls through to the standard
                    // tab.
                    GraphSymbol.GraphSymbolTypes symbolType = GraphSymbol.GetSymbolType(symbolId);
                    if (symbolType == GraphSymbol.GraphSymbolTypes.Digit)
                    {
                        tabControl1.SelectedTab = digitsTabPage;
                        digitSymbolsControl.SymbolId = symbolId;
                    }
                    else if (symbolType == GraphSymbol.GraphSymbolTypes.Letter)
                    {
                        tabControl1.SelectedTab = lettersTabPage;
                        letterSymbolsControl.SymbolId = symbolId;
                    }
                    else if (symbolType == GraphSymbol.GraphSymbolTypes.Custom)
                    {
                        tabControl1.SelectedTab = customTabPage;
                        customSymbolsControl.SymbolId = symbolId;
                    }
                    else
                    {
                        tabControl1.SelectedTab = standardTabPage;
                        standardSymbolsControl.SymbolId = symbolId;
                    }
                }
                // Stored only after the tabs are synced. If a child setter throws, the previous id
                // is kept.
                _currentSelectedSymbolId = symbolId;
            }
            finally
            {
                // Reset in finally so an exception cannot leave every later SetSymbol call
                // returning early.
                SettingSymbol = false;
            }
        }


        #endregion // Helpers

        #region Handlers

        /// <summary>
        /// Each child's selection goes through OnSymbolSelected, so the other tabs and the check
        /// box are synced before SymbolSelected is raised.
        /// </summary>
        private void CustomSymbolsControlSymbolSelected(object sender, EventArgs e)
        {
            OnSymbolSelected(customSymbolsControl.SymbolId);
        }

        private void LetterSymbolsControlSymbolSelected(object sender, EventArgs e)
        {
            OnSymbolSelected(letterSymbolsControl.SymbolId);
        }

        private void DigitSymbolsControlSymbolSelected(object sender, EventArgs e)
        {
            OnSymbolSelected(digitSymbolsControl.SymbolId);
        }

        private void StandardSymbolsControlSymbolSelected(object sender, EventArgs e)
        {
            OnSymbolSelected(standardSymbolsControl.SymbolId);
        }

        #endregion // Handlers

        #region Localization

        /// <summary>
        /// Localize the user interface
        /// </summary>
        private void Localize()
        {
            this.standardTabPage.Text = Resources.SymbolPickerTabbed_Standard;
            this.digitsTabPage.Text = Resources.SymbolPickerTabbed_Digits;
            this.lettersTabPage.Text = Resources.SymbolPickerTabbed_Letters;
            this.customTabPage.Text =  Resources.SymbolPickerTabbed_Custom;
        }
        #endregion // Localization

        #endregion // Private Methods

        #region Generated Code

        /// <summary>
        /// Reached on both checking and unchecking, including changes made by SetSymbol itself.
        /// Changes made by SetSymbol are ignored; a user check selects -1.
        /// </summary>
        private void checkBoxNoSymbol_CheckedChanged(object sender, EventArgs e)
        {
            if (SettingSymbol)
                return;
            // Turn off symbols
            if (checkBoxNoSymbol.Checked)
                OnSymbolSelected(-1);
        }
        #endregion // Generated Code

    }
}
