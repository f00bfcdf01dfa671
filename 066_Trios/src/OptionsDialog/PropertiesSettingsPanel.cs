/*
 * Builds an options page of display-unit and precision dropdowns from the application's unit
 * preferences, then writes the user's choices back. The constructor lays out the designer
 * controls, then fills a three-column table: column 0 has labels, column 1 has unit combos tagged
 * with their VariablePreference, and column 2 has precision combos holding PrecisionItems. On
 * save, SaveDataChanges copies changed unit indices into the tagged preferences and applies them.
 * It then turns precision selections into user overrides, saves variable preferences if any
 * override was written, and raises one preference-changed notification. PrecisionItems is the
 * value type behind each precision entry; it compares by variable id, precision and output style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.Utils;

namespace Trios.OptionsDialog
{
    public class PropertiesSettingsPanel : Panel, IOptionsPanel
    {
        [Localizable(false)] private const string ThisPanelName = @"TRIOSSettings";
        /// <summary>
        /// Taken from the variables handler when the table is built. CheckUserOverride reads it and
        /// SaveUserOverrides changes it, so it must be loaded before either runs.
        /// </summary>
        private VariableOverrideCollection _userOverrides;

        private TableLayoutPanel _tableContents;
        /// <summary>
        /// Set by SaveUserOverrides and read by SaveDataChanges to decide whether variable
        /// preferences are saved and a change is raised.
        /// </summary>
        private bool _savePrecision;

        private Panel panelHighlineSubHeader;
        private OptionsBorderBox header1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel controlsPanel;
        private IContainer components = null;

        public PropertiesSettingsPanel()
        {
            // InitializeComponent must run first, because InitializeControls uses header1 and
            // controlsPanel, which it creates.
            InitializeComponent();
            InitializeControls();
        }

        #region IOptionsPanel Members

        public string PanelName => ThisPanelName;

        /// <summary>
        /// No entry on this panel can be invalid, since every combo is a fixed drop-down list.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Returns true whatever allPanelsBeforeSucceeded says, so this panel never blocks the rest
        /// of the save.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // CheckChanges copies combo indices into the preference objects as it goes, so this
            // must run before ApplySettings reads them.
            var changes = CheckChanges(Controls);
            if (changes)
            {
                if (EuphylliaAppWrap.Instance.ApplicationPreferences is IApplicationPropertiesEdit appPref)
                {
                    appPref.ApplySettings(appPref.Clone(), SaveProperties.Units);
                    EuphylliaAppWrap.Instance.NotifyUnitDisplayNamesChanged();
                }
            }

            // Runs even when no unit changed, because precision choices are stored separately as
            // user overrides.
            SavePrecisionValues();

            if (_savePrecision)
            {
                if (EuphylliaAppWrap.Instance.VariablesHandler is FullVariablesHandler varHandler)
                {
                    varHandler.SaveSettings(VariablesHandlerSettingsType.VariablePrefs, EuphylliaAppWrap.Instance.Prefs);
                }
            }

            // One notification covers both unit and precision changes, so listeners are not told
            // twice.
            if (changes || _savePrecision)
            {
                if (EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences is VariablePreferences varPref)
                {
                    varPref.RaisePreferenceChanged();
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the control tree recursively; TableLayoutPanel derives from Panel, so the search
        /// reaches through tableLayoutPanel1 and controlsPanel into _tableContents. When a nested
        /// panel reports a change, the loop stops, and later siblings of that panel are not visited
        /// in this call.
        /// </summary>
        private bool CheckChanges(Control.ControlCollection controls)
        {
            var changes = false;
            foreach (Control c in controls)
            {
                if (c.Tag is VariablePreference vp)
                {
                    // Only unit combos carry a VariablePreference tag; precision combos hold
                    // PrecisionItems and are skipped here.
                    if (c is ComboBox cmbChanged && vp.SelectedIndex != cmbChanged.SelectedIndex)
                    {
                        vp.SelectedIndex = cmbChanged.SelectedIndex;
                        changes = true;
                        continue;
                    }
                }

                if (c is Panel p)
                {
                    if (CheckChanges(p.Controls))
                    {
                        changes = true;
                        break;
                    }
                }
            }

            return changes;
        }

        #endregion

        public void InitializeControls()
        {
            // The table is built only when the running app exposes an instrument; otherwise the
            // panel shows just its header.
            if (MainApp.App is IHasInstrument app)
            {
                LoadUnitViewInOrder(app.Instrument);
            }

            header1.Visible = true;

            AutoScroll = true;
        }

        /// <summary>
        ///     Load the related <see cref="Converter" /> base class in the UI.
        /// </summary>
        /// <param name="instrument"><see cref="IInstrument"/></param>
        private void LoadUnitViewInOrder(IInstrument instrument)
        {
            // Disposing a control also removes it from its parent, so a rebuilt table replaces the
            // previous one in controlsPanel.
            _tableContents?.Dispose();

            var appPref = EuphylliaAppWrap.Instance.ApplicationPreferences;
            _userOverrides = EuphylliaAppWrap.Instance.VariablesHandler.UserOverrides;

            var options = appPref;

            // If there are no application preferences or no Units collection, no table is created,
            // and SavePrecisionValues later does nothing.
            var collectionPrefs = options?.Units;
            if (collectionPrefs != null)
            {
                // Rows 0 and 1 come from AddItemToTable, and converter rows start at 2. Every row
                // index used stays below RowCount as long as the converters do not outnumber the
                // preferences by more than two.
                _tableContents = new TableLayoutPanel
                {
                    AutoSize = true,
                    ColumnCount = 3,
                    RowCount = collectionPrefs.Count
                };

                // The first two unit preferences get a plain row with no precision column. This
                // call assumes the collection has at least two entries.
                AddItemToTable(0, 2, collectionPrefs);

                AddConverters(collectionPrefs, 2, instrument);

                controlsPanel.Controls.Add(_tableContents);
            }
        }

        /// <summary>
        /// Chooses the converters to show, matches each one to a unit preference by name, and adds
        /// a label, a unit combo and a precision combo on one row. It returns the number of rows
        /// filled.
        /// </summary>
        private int AddConverters(PreferencesCollection collectionPrefs, int startIndex, IInstrument instrument)
        {
            var converters = new System.Collections.Generic.List<Converter>();

            // Get instrument's converters default setting
            var converterCollection = ConverterManager.Instance.ListConverters();

            // Get (if any) converter default override
            var instrumentDefined = (instrument as ISupportUnitPrefOverrides)?.GetUnitsPrefOverride();

            if (instrumentDefined != null)
            {
                foreach (var converterOverride in instrumentDefined)
                {
                    // First throws if the instrument names a converter that ConverterManager does
                    // not list. An instrument override list replaces the default list completely,
                    // and the ShowToUser filter is not applied to it.
                    converters.Add(converterCollection.First(x => x.Name.Equals(converterOverride.Name)) as Converter);
                }
            }

            // If we found nothing instrument specific
            if (converters.Count == 0)
            {
                // Use default converters
                converters = (from c in converterCollection let conv = c as Converter where conv != null && conv.ShowToUser select conv)
                    .ToList();
            }

            // startIndex advances for every converter, even one with no matching preference. For
            // example, converters A, B and C where B has none fill rows 2 and 4, leave row 3
            // empty, and return 2.
            var numberOfAdds = 0;

            VariablePreference prefs = null;

            // For each converter we have, make sure we also have the related 
            // preferences, and then load the UI to display the options.
            foreach (var cv in converters)
            {
                prefs = null;
                var noBreak = false;
                // Linear search for the preference whose PreferenceKeyName equals the converter
                // name; noBreak ends the loop at the first match.
                for (var k = 0; k < collectionPrefs.Count && !noBreak; ++k)
                {
                    if (collectionPrefs[k].PreferenceKeyName != cv.Name) continue;
                    prefs = collectionPrefs[k];
                    noBreak = true;
                }

                if (prefs != null)
                {
                    var lab = new Label {AutoSize = true, Name = @"label" + startIndex.ToString(CultureInfo.InvariantCulture), Text = prefs.Description, Anchor = AnchorStyles.Left};

                    var com = new ComboBox {FormattingEnabled = true, Name = "comboBox" + startIndex.ToString(CultureInfo.InvariantCulture), Anchor = AnchorStyles.Left | AnchorStyles.Right};

                    // Add all the items within the preference options, if
                    // there are multiple options
                    for (var i = 0; i < prefs.ValueCount; i++) com.Items.Add(prefs.GetValueDescription(i));

                    // Select the value that is stored in the preferences
                    // file.
                    com.Width = DropDownWidth(com); //Make sure we have a nice width.
                    // The index from the preferences file is valid only because the items were
                    // added from the same preference's ValueCount just above.
                    com.SelectedIndex = prefs.SelectedIndex;

                    // The tag is how CheckChanges later finds the preference to update from this
                    // combo.
                    com.Tag = prefs;

                    com.DropDownStyle = ComboBoxStyle.DropDownList;

                    _tableContents.Controls.Add(lab, 0, startIndex);
                    _tableContents.Controls.Add(com, 1, startIndex);

                    // Add Precision preference at the end

                    var combo = new ComboBox
                    {
                        FormattingEnabled = true,
                        Name = "precisionComboBox" + startIndex.ToString(CultureInfo.InvariantCulture),
                        Anchor = AnchorStyles.Left | AnchorStyles.Right
                    };

                    // Offers decimal places 0 to 4 (five items) and significant figures 1 to 6
                    // (six items). Weight gets a seventh significant-figure item, so its list has
                    // 12 entries and every other list has 11.
                    for (var i = 0; i <= 4; i++)
                    {
                        combo.Items.Add(new PrecisionItems(i, cv.UnitType.Id, DoubleFormat.Decimal));
                    }

                    for (var i = 0; i < 6; i++)
                    {
                        combo.Items.Add(new PrecisionItems(i + 1, cv.UnitType.Id, DoubleFormat.SigFig));
                    }

                    if (cv.Name == "Weight")
                    {
                        combo.Items.Add(new PrecisionItems(7, cv.UnitType.Id, DoubleFormat.SigFig));
                    }

                    // A stored user override wins over the converter defaults. The override is a
                    // new object, so selecting it relies on the value equality of PrecisionItems
                    // to match an item already in the list.
                    var precisionItem = CheckUserOverride(cv.UnitType.Id);

                    if (precisionItem != null)
                    {
                        combo.SelectedItem = precisionItem;
                    }
                    else
                    {
                        // Falls back to the first item that matches both the converter's default
                        // precision and default output style.
                        foreach (var item in combo.Items)
                        {
                            if (item is PrecisionItems pItem)
                            {
                                if (pItem.Precision == cv.PrecisionDefault && pItem.OutputStyle == cv.OutputStyleDefault)
                                {
                                    combo.SelectedItem = pItem;
                                    break;
                                }
                            }
                        }
                    }

                    // Width is measured after all items exist, because DropDownWidth reads the
                    // item texts.
                    combo.Width = DropDownWidth(combo);

                    combo.DropDownStyle = ComboBoxStyle.DropDownList;

                    // Column 2 is how GetPrecisionBoxes later tells precision combos apart from
                    // unit combos.
                    _tableContents.Controls.Add(combo, 2, startIndex);

                    ++numberOfAdds;
                }

                ++startIndex;
            }

            return numberOfAdds;
        }

        /// <summary>
        /// For each precision combo, writes an override only when the selection differs from the
        /// stored one. It also mirrors the same setting onto a related unit type when the handler
        /// reports one.
        /// </summary>
        private void SavePrecisionValues()
        {
            if (_tableContents != null)
            {
                var precisionControls = GetPrecisionBoxes();

                var fullVariablesHandler = EuphylliaAppWrap.Instance.VariablesHandler as FullVariablesHandler;

                foreach (var pc in precisionControls)
                {
                    if (pc.SelectedItem is PrecisionItems item)
                    {
                        var overrideItem = CheckUserOverride(item.VariableId);

                        // Skips a selection that already equals the stored override. For example,
                        // a stored 2 decimal places with 2 decimal places still selected writes
                        // nothing, so _savePrecision stays false.
                        if (overrideItem != null && item.Precision == overrideItem.Precision && item.OutputStyle == overrideItem.OutputStyle) continue;
                        SaveUserOverrides(item);

                        if (fullVariablesHandler != null)
                        {
                            var relatedId = fullVariablesHandler.GetRelatedUnitTypeId(item.VariableId);

                            // Guid.Empty means the unit type has no related type to keep in step.
                            if (relatedId != Guid.Empty)
                            {
                                SaveUserOverrides(new PrecisionItems(item.Precision, relatedId, item.OutputStyle));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates every existing override for the variable id. If none exists, it adds one new
        /// override, refusing duplicate ids.
        /// </summary>
        private void SaveUserOverrides(PrecisionItems item)
        {
            // Set before any write, so SaveDataChanges will persist variable preferences even if
            // only the related type changed.
            _savePrecision = true;

            var overrides = _userOverrides.Where(o => o.VariableId == item.VariableId).ToList();

            if (overrides.Any())
            {
                foreach (var over in overrides)
                {
                    over.AddSetting(OverrideSetting.NumDecimalDigits, new VariablePreferences(), item.Precision);
                    // The output style enum is stored as its integer value, which
                    // CheckUserOverride casts back when reading.
                    over.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), (int)item.OutputStyle);
                }
            }
            else
            {
                var userOverride = new VariableOverride(item.VariableId);
                userOverride.AddSetting(OverrideSetting.NumDecimalDigits, new VariablePreferences(), item.Precision);
                userOverride.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), (int)item.OutputStyle);
                _userOverrides.AddOverride(userOverride, AllowDuplicateIds.No);
            }
        }

        /// <summary>
        /// The query is deferred, so it reads the table's controls at the moment it is enumerated.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ComboBox> GetPrecisionBoxes()
        {
            return from cmb in _tableContents.Controls.Cast<Control>()
                   let pb = cmb as ComboBox
                   where pb != null && _tableContents.GetColumn(pb) == 2
                   select pb;
        }


        /// <summary>
        /// Adds unit rows for preference indices startIndex up to end - 1, with end excluded; the
        /// preference index is also the row number. These rows get no precision combo.
        /// </summary>
        private void AddItemToTable(int startIndex, int end, PreferencesCollection collectionPrefs)
        {
            for (var j = startIndex; j < end; ++j)
            {
                var pref = collectionPrefs[j];

                var label = new Label
                {
                    AutoSize = true,
                    Name = @"label" + j.ToString(CultureInfo.InvariantCulture),
                    Text = pref.Description,
                    Anchor = AnchorStyles.Left
                };

                var com = new ComboBox
                {
                    FormattingEnabled = true,
                    Name = "comboBox" + j.ToString(CultureInfo.InvariantCulture),
                    Anchor = AnchorStyles.Left | AnchorStyles.Right
                };

                for (var i = 0; i < pref.ValueCount; i++) com.Items.Add(pref.GetValueDescription(i));

                com.Width = DropDownWidth(com); // Make sure we have a nice width.

                com.SelectedIndex = pref.SelectedIndex;

                com.Tag = pref;

                com.DropDownStyle = ComboBoxStyle.DropDownList;

                _tableContents.Controls.Add(label, 0, j);
                _tableContents.Controls.Add(com, 1, j);
            }
        }

        /// <summary>
        /// Returns the widest item text in the combo's font plus 20 pixels for the arrow; an empty
        /// combo gets 20.
        /// </summary>
        private int DropDownWidth(ComboBox comboBox)
        {
            var maxWidth = 0;

            foreach (var item in comboBox.Items)
            {
                var width = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }

            return maxWidth + 20; //Add some extra width for the drop down arrow.
        }

        /// <summary>
        /// Returns a PrecisionItems for the first override with this id that holds both an output
        /// style and a digit count, with the style being Decimal or SigFig. Otherwise it keeps
        /// looking through later overrides and finally returns null.
        /// </summary>
        private PrecisionItems CheckUserOverride(Guid id)
        {
            foreach (var ovr in _userOverrides)
            {
                if (ovr.VariableId == id)
                {
                    var settings = ovr.ListSettings();
                    var doubleFormat = settings.FirstOrDefault(o => o.VariableSetting == OverrideSetting.OutputStyle);
                    var digits = settings.FirstOrDefault(p => p.VariableSetting == OverrideSetting.NumDecimalDigits);
                    if (doubleFormat != null && digits != null)
                    {
                        if ((int)doubleFormat.OverrideValue == (int)DoubleFormat.Decimal)
                        {
                            return new PrecisionItems((int)digits.OverrideValue, id, DoubleFormat.Decimal);
                        }
                        if ((int)doubleFormat.OverrideValue == (int)DoubleFormat.SigFig)
                        {
                            return new PrecisionItems((int)digits.OverrideValue, id, DoubleFormat.SigFig);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Disposes the designer container when present, then lets the base panel dispose its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: tableLayoutPanel1 stacks header1 in row 0, the sub-header line in row 1
        /// and controlsPanel in row 2, where LoadUnitViewInOrder later adds the unit table. Sizes
        /// and positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PropertiesSettingsPanel));
            panelHighlineSubHeader = new Panel();
            header1 = new OptionsBorderBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            controlsPanel = new Panel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // panelHighlineSubHeader
            // 
            resources.ApplyResources(panelHighlineSubHeader, "panelHighlineSubHeader");
            panelHighlineSubHeader.BackColor = SystemColors.ScrollBar;
            panelHighlineSubHeader.Name = "panelHighlineSubHeader";
            // 
            // header1
            // 
            resources.ApplyResources(header1, "header1");
            header1.BackColor = SystemColors.Window;
            header1.Name = "header1";
            header1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(header1, 0, 0);
            tableLayoutPanel1.Controls.Add(panelHighlineSubHeader, 0, 1);
            tableLayoutPanel1.Controls.Add(controlsPanel, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlsPanel
            // 
            resources.ApplyResources(controlsPanel, "controlsPanel");
            controlsPanel.Name = "controlsPanel";
            // 
            // PropertiesSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            BackColor = SystemColors.Window;
            Controls.Add(tableLayoutPanel1);
            Name = "PropertiesSettingsPanel";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Loads data for the units precision lists.
    /// </summary>
    internal class PrecisionItems
    {
        /// <summary>
        /// Two items are equal only when the id, precision and output style all match. This is what
        /// lets a freshly built override select an existing combo item.
        /// </summary>
        protected bool Equals(PrecisionItems other)
        {
            return VariableId.Equals(other.VariableId) && Precision == other.Precision && OutputStyle == other.OutputStyle;
        }

        /// <summary>
        /// OutputStyle is left out of the hash, which stays consistent with Equals because equal
        /// items always share a hash. For example, 2 decimal places and 2 significant figures for
        /// the same id share a hash but are not equal.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = VariableId.GetHashCode();
                hashCode = (hashCode * 397) ^ Precision;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((PrecisionItems) obj);
        }

        public Guid VariableId { get; set; }
        public int Precision { get; set; }
        public DoubleFormat OutputStyle { get; set; }

        public PrecisionItems(int precision, Guid variableId, DoubleFormat outputStyle)
        {
            VariableId = variableId;
            Precision = precision;
            OutputStyle = outputStyle;
        }

        /// <summary>
        /// The returned text is what the combo shows and what DropDownWidth measures. An output
        /// style other than Decimal or SigFig gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var test = string.Empty;
            switch (OutputStyle)
            {
                case DoubleFormat.Decimal:
                    test = DisplayDecimal();
                    break;
                case DoubleFormat.SigFig:
                    test = DisplaySigFig();
                    break;
            }
            return test;
        }

        private string DisplaySigFig()
        {
            string display;
            // Zero gets its own resource text, 1 uses the singular format and anything above 1
            // uses the plural format. For example, Precision 3 puts 3 into the plural resource
            // string.
            if (Precision == 0)
            {
                display = Properties.Resources.PrecisionSigFig_Zero;
            }
            else
            {
                display = string.Format((Precision > 1) ? Properties.Resources.PrecisionSigFig_Plural : Properties.Resources.PrecisionSigFig_Singular, Precision);
            }
            return display;
        }

        private string DisplayDecimal()
        {
            string display;
            // Follows the same zero, singular and plural choice as DisplaySigFig, using the
            // decimal-place resources; Precision 1 uses the singular format with 1.
            if (Precision == 0)
            {
                display = Properties.Resources.PrecisionDecimalPlace_Zero;
            }
            else
            {
                display = string.Format((Precision > 1) ? Properties.Resources.PrecisionDecimalPlace_Plural : Properties.Resources.PrecisionDecimalPlace_Singular, Precision);
            }
            return display;
        }
    }
}
