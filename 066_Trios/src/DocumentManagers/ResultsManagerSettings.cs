/*
 * Holds the results-manager options the user edits, keeps them in one object, and moves them to
 * and from storage. The constructor fills every field from the supplied defaults and then
 * overwrites them from the per-user preferences store. Save writes them back the same way. Save
 * path and file-name template are the exception: while Guardian is active they come from a shared
 * global-settings file instead, stored as binary or, on the read side only, as XML. On first load
 * the company name may also be read once from the machine registry. Property setters raise
 * PropertyChanged so bound editors refresh, and ApplySettings, CopyFrom and Clone copy settings
 * between instances.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using Trios.Properties;

namespace Trios.DocumentManagers
{
    /// <summary>
    /// Browsable properties are laid out in a property grid by their localized category,
    /// CategoryOrder and PropertyOrder attributes. Properties marked Browsable(false) are hidden
    /// from that grid and can only be changed from code. Every setter except
    /// AskToAddTRIOSDirectories raises PropertyChanged even when the new value equals the old one.
    /// </summary>
    [TypeConverter(typeof(Trios.PropertyConverters.EuphylliaPropertiesTypeConverter))]
    public class ResultsManagerSettings : IApplicationPropertiesEdit, IDeepCopyableFrom, INotifyPropertyChanged
    {
        #region Member variables
        /// <summary>
        /// Starts as Arial 10. ResetToDefaults sets the same font, and Load falls back to it when
        /// the preferences store returns no font for this key.
        /// </summary>
        private Font _font = new Font("Arial", 10);
        private bool _showLines;
        private GroupBy _groupBy;
        /// <summary>
        /// Has no public property. It is only reset, loaded, saved and copied directly, so changing
        /// it never raises PropertyChanged.
        /// </summary>
        private ToolTipBehaviour _tooltipBehaviour;
        private OnFileOpen _onFileOpen;
        private bool _loadViewSettingsOnOpen;
        private bool _graphVariablesToSpreadsheet;
        private string _savePath;
        private string _saveFileNameTemplate;
        /// <summary>
        /// Besides the normal load and save, SetPreferenceValue writes this value straight to the
        /// preferences store the moment it changes.
        /// </summary>
        private int _runNumber;
        private RemovePreviousGraphsDuringRun _removePreviousGraphsDuringRun;
        private GraphViewsDuringRun _graphViewsDuringRun;
        private RemovePreviousSpreadsheetsDuringRun _removePreviousSpreadsheetsDuringRun;
        private bool _saveNotificationsToXml;
        private int _exportImageHeight;
        private int _exportImageWidth;
        private bool _isWysiwigDisabled;
        private bool _graphPrintMatchAspectRatio;
        private bool _doPromptBeforeSave;
        private bool _doSaveFileAsJsonAtEndOfRun;
        private bool _doSaveFileAsJsonAfterManualSave;
        private bool _doCompressJsonExportAsGzip;
        private bool _doCloseFileAtEndOfRun;
        private bool _askToAddTriosDirectories;
        private bool _includePresentationSettingsInTemplate;
        private string _companyNameForXmlExport;
        private bool _connectedBalanceEnabled;
        /// <summary>
        /// Both thresholds are kept in the preferences store as text. Save writes them with
        /// ToString, and Load reads them back with double.TryParse, falling back to the defaults
        /// when parsing fails.
        /// </summary>
        private double _connectedBalancePanWeightThresholdInMilligrams;
        private double _connectedBalanceSampleWeightThresholdInMilligrams;
        #endregion

        #region Constants
        /// <summary>
        /// Every value is stored under this section name plus one of the sub-keys below. The stored
        /// strings act as the on-disk names, so changing any of them leaves previously saved values
        /// unreachable and brings back the defaults. Some string values differ from their constant
        /// names, for example NotificationsToXML and AddToLibrarySuggestion.
        /// </summary>
        public const string ResultsManagerKey = "ResultsManager";
        public const string FontSubKey = "Font";
        public const string ShowLinesSubKey = "ShowLines";
        public const string GroupBySubKey = "GroupBy";
        public const string TooltipBehaviourSubKey = "TooltipBehaviour";
        public const string OnFileOpenSubKey = "OnFileOpen";
        public const string LoadViewSettingsOnOpenSubKey = "LoadViewSettingsOnOpen";
        public const string GraphVariablesToSpreadsheetSubKey = "GraphVariablesToSpreadsheet";
        public const string SaveToNotificationsToXmlSubKey = "NotificationsToXML";
        public const string PromptBeforeSaveSubKey = "PromptBeforeSave";
        public const string SaveFileAsJsonAtEndOfRunSubKey = "SaveFileAsJsonAtEndOfRun";
        public const string SaveFileAsJsonAfterManualSaveSubKey = "SaveFileAsJsonAfterManualSave";
        public const string SaveFileAsJsonCompressAsGzipSubKey = "SaveFileAsJsonCompressAsGzip";
        public const string CloseFileAtEndOfRunSubKey = "CloseFileAtEndOfRun";
        public const string AskToAddFilesToTriosLibrarySubKey = "AddToLibrarySuggestion";
        public const string SavePathKey = "SavePath";
        public const string SaveFileNameTemplateKey = "SaveNameTemplate";
        public const string RunNumberKey = "RunNumber";
        public const string RemovePreviousGraphsDuringRunSubKey = "RemovePreviousGraphsDuringRun";
        public const string RemovePreviousSpreadsheetsDuringRunSubKey = "RemovePreviousSpreadsheetsDuringRun";
        public const string GraphViewsDuringRunSubKey = "GraphViewsDuringRun";
        public const string IncludePresentationSettingsSubKey = "IncludePresentationSettingsInTemplate";
        public const string CompanyNameForXmlSubKey = "CompanyNameForXML";
        public const string WysiwigDisabledSubKey = "WYSIWIGDISABLED";
        public const string ExportImageHeightSubKey = "ExportImageHeight";
        public const string ExportImageWidthSubKey = "ExportImageWidth";
        public const string GraphPrintMatchAspectRatioSubKey = "GraphPrintMatchAspectRatio";
        public const string ConnectedBalanceEnabledSubKey = "ConnectedBalanceEnabled";
        public const string ConnectedBalancePanWeightThresholdInMilligramsSubKey = "ConnectedBalancePanWeightThresholdInMilligrams";
        public const string ConnectedBalanceSampleWeightThresholdInMilligramsSubKey = "ConnectedBalanceSampleWeightThresholdInMilligrams";
        #endregion

        /// <summary>
        /// Source of every fallback value. ResetToDefaults and Load both dereference it, so it must
        /// be non-null before either runs.
        /// </summary>
        private readonly CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IResultsManagerDefaultSettings _defaults;

        #region Constructor
        /// <summary>
        /// Both the default source and the preferences are needed at construction. The instance is
        /// fully populated on return, so no separate Load call is required.
        /// </summary>
        public ResultsManagerSettings(IPreferences preferences, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IResultsManagerDefaultSettings defaults)
        {
            _defaults = defaults;
            // Reset runs before Load so that every field is defined from _defaults, including any
            // that Load does not touch. Load then overwrites most of them with stored values.
            // Assigning _defaults first is required because ResetToDefaults reads it.
            ResetToDefaults();
            Load(preferences);
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Hidden from the grid. The browsable FontProperty wrapper below edits the same _font
        /// field.
        /// </summary>
        [Browsable(false)]
        public Font Font
        {
            get => _font;
            set
            {
                _font = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// The getter builds a new FontProperty around _font on every read. The setter rejects null
        /// through CheckParameter and stores the Font that the wrapper produces.
        /// </summary>
        [LocalizedCategory("ResultsManagerPresentation_Category", CategoryOrder = 1), PropertyOrder(4)]
        public FontProperty FontProperty
        {
            get => new FontProperty(_font);
            set
            {
                CheckParameter.ForNull(value, null);
                _font = value.GetFont();
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManagerPresentation_Category", CategoryOrder = 1), PropertyOrder(3), TypeConverter(typeof(YesNoBooleanConverter)), DefaultValue(false)]
        public bool ShowLines
        {
            get => _showLines;
            set
            {
                _showLines = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Edited through a localized enum converter, so the grid shows translated names for the
        /// GroupBy values rather than raw identifiers.
        /// </summary>
        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(1), TypeConverter(typeof(Trios.PropertyConverters.EuphylliaLocalizedEnumConverter))]
        public GroupBy GroupBy
        {
            get => _groupBy;
            set
            {
                _groupBy = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(5), TypeConverter(typeof(Trios.PropertyConverters.EuphylliaLocalizedEnumConverter))]
        public OnFileOpen OnFileOpen
        {
            get => _onFileOpen;
            set
            {
                _onFileOpen = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(6), DefaultValue(false)]
        public bool LoadViewSettingsOnOpen
        {
            get => _loadViewSettingsOnOpen;
            set
            {
                _loadViewSettingsOnOpen = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(7), DefaultValue(false)]
        public bool GraphVariablesToSpreadsheet
        {
            get => _graphVariablesToSpreadsheet;
            set
            {
                _graphVariablesToSpreadsheet = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Where this value is persisted depends on Guardian. With Guardian active it goes to the
        /// global-settings file; otherwise it goes to the per-user preferences.
        /// </summary>
        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(9), DefaultValue(false)]
        public string SavePath
        {
            get => _savePath;
            set
            {
                _savePath = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(9), DefaultValue(false)]
        public string SaveFileNameTemplate
        {
            get => _saveFileNameTemplate;
            set
            {
                _saveFileNameTemplate = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Also reachable by name through GetPreferenceValue and SetPreferenceValue under
        /// "runnumber".
        /// </summary>
        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(9), DefaultValue(false)]
        public int RunNumber
        {
            get => _runNumber;
            set
            {
                _runNumber = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(10), DefaultValue(false)]
        public RemovePreviousGraphsDuringRun RemovePreviousGraphsDuringRun
        {
            get => _removePreviousGraphsDuringRun;
            set
            {
                _removePreviousGraphsDuringRun = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(11), DefaultValue(false)]
        public GraphViewsDuringRun GraphViewsDuringRun
        {
            get => _graphViewsDuringRun;
            set
            {
                _graphViewsDuringRun = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(12), DefaultValue(false)]
        public RemovePreviousSpreadsheetsDuringRun RemovePreviousSpreadsheetsDuringRun
        {
            get => _removePreviousSpreadsheetsDuringRun;
            set
            {
                _removePreviousSpreadsheetsDuringRun = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(13), DefaultValue(false)]
        public bool SaveNotificationsToXML
        {
            get => _saveNotificationsToXml;
            set
            {
                _saveNotificationsToXml = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(14), DefaultValue(false)]
        public int ExportImageHeight
        {
            get => _exportImageHeight;
            set
            {
                _exportImageHeight = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(15), DefaultValue(false)]
        public int ExportImageWidth
        {
            get => _exportImageWidth;
            set
            {
                _exportImageWidth = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(16), DefaultValue(false)]
        public bool IsWYSIWIGDisabled
        {
            get => _isWysiwigDisabled;
            set
            {
                _isWysiwigDisabled = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(17), DefaultValue(true)]
        public bool GraphPrintMatchAspectRatio
        {
            get => _graphPrintMatchAspectRatio;
            set
            {
                _graphPrintMatchAspectRatio = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// This and the following Browsable(false) flags are not shown in the grid. They are
        /// loaded, saved and reset like the others.
        /// </summary>
        [Browsable(false)]
        public bool DoPromptBeforeSave
        {
            get => _doPromptBeforeSave;
            set
            {
                _doPromptBeforeSave = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public bool DoSaveFileAsJsonAtEndOfRun
        {
            get => _doSaveFileAsJsonAtEndOfRun;
            set
            {
                _doSaveFileAsJsonAtEndOfRun = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public bool DoSaveFileAsJsonAfterManualSave
        {
            get => _doSaveFileAsJsonAfterManualSave;
            set
            {
                _doSaveFileAsJsonAfterManualSave = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public bool DoCompressJsonExportAsGzip
        {
            get => _doCompressJsonExportAsGzip;
            set
            {
                _doCompressJsonExportAsGzip = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public bool DoCloseFileAtEndOfRun
        {
            get => _doCloseFileAtEndOfRun;
            set
            {
                _doCloseFileAtEndOfRun = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public bool AskToAddTRIOSDirectories
        {
            get => _askToAddTriosDirectories;
            set
            {
                // Unlike the other setters, this one raises PropertyChanged only when the value
                // actually changes. Assigning the same value again is silent.
                var doSetAndCallPropertyChangedEvent = _askToAddTriosDirectories != value;
                _askToAddTriosDirectories = value;
                if(doSetAndCallPropertyChangedEvent)
                {
                    OnPropertiesChanged();
                }
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(12), DefaultValue(false)]
        public bool IncludePresentationSettingsInTemplate
        {
            get => _includePresentationSettingsInTemplate;
            set
            {
                _includePresentationSettingsInTemplate = value;
                OnPropertiesChanged();
            }
        }

        [LocalizedCategory("ResultsManager_Category", CategoryOrder = 0), PropertyOrder(9), DefaultValue(false)]
        public string CompanyNameForXMLExport
        {
            get => _companyNameForXmlExport;
            set
            {
                _companyNameForXmlExport = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// The connected-balance enabled flag and both thresholds are read by name through
        /// GetPreferenceValue. CopyFrom does not assign them.
        /// </summary>
        [Browsable(false)]
        public bool ConnectedBalanceEnabled
        {
            get => _connectedBalanceEnabled;
            set
            {
                _connectedBalanceEnabled = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public double ConnectedBalancePanWeightThresholdInMilligrams
        {
            get => _connectedBalancePanWeightThresholdInMilligrams;
            set
            {
                _connectedBalancePanWeightThresholdInMilligrams = value;
                OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public double ConnectedBalanceSampleWeightThresholdInMilligrams
        {
            get => _connectedBalanceSampleWeightThresholdInMilligrams;
            set
            {
                _connectedBalanceSampleWeightThresholdInMilligrams = value;
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Display name taken from the localized resources. ToString returns the same text.
        /// </summary>
        [Browsable(false)]
        public string ObjectName => Resources.ResultsManagerSettings_DisplayName;
        #endregion
        #region Public methods

        /// <summary>
        /// Looks up a small set of settings by a case-insensitive name and returns the value boxed.
        /// Names outside the switch return null rather than throwing.
        /// </summary>
        public object GetPreferenceValue(string valueName)
        {
            object value = null;
            // The name is lowered before matching, so "RunNumber" and "RUNNUMBER" both hit the
            // "runnumber" case. A null name throws here.
            switch (valueName.ToLower())
            {
                case "runnumber":
                    value = RunNumber;
                    break;
                case "savepath":
                    value = SavePath;
                    break;
                case "savefilenametemplate":
                    value = SaveFileNameTemplate;
                    break;
                case "notificationstoxml":
                    value = SaveNotificationsToXML;
                    break;
                // This lookup name is its own literal and does not match the
                // IncludePresentationSettingsSubKey constant used for storage.
                case "includepresentationsettings":
                    value = IncludePresentationSettingsInTemplate;
                    break;
                case "connectedbalancepanweightthresholdinmilligrams":
                    value = ConnectedBalancePanWeightThresholdInMilligrams;
                    break;
                case "connectedbalancesampleweightthresholdinmilligrams":
                    value = ConnectedBalanceSampleWeightThresholdInMilligrams;
                    break;
                case "connectedbalanceenabled":
                    value = ConnectedBalanceEnabled;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Only "runnumber" and "savepath" are accepted. Any other name is ignored without error.
        /// </summary>
        public void SetPreferenceValue(string valueName, object value)
        {
            switch (valueName.ToLower())
            {
                case "runnumber":
                    // A boxed value that is not an int, or that equals the current run number, is
                    // skipped. In that case nothing is raised and nothing is written.
                    if (value is int && RunNumber != (int)value)
                    {
                        RunNumber = (int)value;
                        // Persists at once to the application preferences, skipping the write only
                        // when Prefs is null. For example, setting 42 over 41 updates the
                        // property, raises PropertyChanged and stores 42 under the RunNumber key.
                        EuphylliaAppWrap.Instance.Prefs?.SetUserSetting(ResultsManagerKey, RunNumberKey, RunNumber);
                    }
                    break;
                case "savepath":
                    // Cast directly: null is accepted, but a non-string value throws
                    // InvalidCastException. Unlike the run number, this value is not written to
                    // the preferences here.
                    SavePath = (string) value;
                    break;
            }
        }

        /// <summary>
        /// Constructing the copy runs Load against the application preferences. That can read the
        /// registry and the global-settings file. CopyFrom then overwrites the fields it handles
        /// with this instance's values.
        /// </summary>
        public object Clone()
        {
            var newObj = new ResultsManagerSettings(EuphylliaAppWrap.Instance.Prefs, _defaults);
            newObj.CopyFrom(this);
            return newObj;
        }

        /// <summary>
        /// Puts every field back to the value from _defaults. The one exception is SavePath, which
        /// comes from the application's data directory.
        /// </summary>
        public void ResetToDefaults()
        {
            _font = new Font("Arial", 10);
            _showLines = _defaults.DefaultShowLines;
            _groupBy = _defaults.DefaultGroupBy;
            _tooltipBehaviour = _defaults.DefaultToolTipBehaviour;
            _onFileOpen = _defaults.DefaultOnFileOpen;
            _loadViewSettingsOnOpen = _defaults.DefaultLoadViewSettingsOnOpen;
            _graphVariablesToSpreadsheet = _defaults.DefaultGraphVariablesToSpreadsheet;
            _saveNotificationsToXml = _defaults.DefaultSaveNotificationsToXml;
            _doPromptBeforeSave = _defaults.DefaultPromptBeforeSave;
            _doCloseFileAtEndOfRun = _defaults.DefaultDoCloseFileAtEndOfRun;
            _doSaveFileAsJsonAtEndOfRun = _defaults.DefaultDoSaveFileAsJsonAtEndOfRun;
            _doSaveFileAsJsonAfterManualSave = _defaults.DefaultDoSaveFileAsJsonAfterManualSave;
            _doCompressJsonExportAsGzip = _defaults.DefaultDoCompressJsonExportAsGzip;
            // These three go through their property setters, so each raises PropertyChanged. The
            // other fields are set directly and raise nothing.
            SaveFileNameTemplate = _defaults.DefaultSaveNameTemplate;
            RunNumber = _defaults.DefaultRunNumber;
            SavePath = EuphylliaAppWrap.Instance.DataDirectory;
            _removePreviousGraphsDuringRun = _defaults.DefaultRemovePreviousGraphsDuringRun;
            _removePreviousSpreadsheetsDuringRun = _defaults.DefaultRemovePreviousSpreadsheetsDuringRun;
            _graphViewsDuringRun = _defaults.DefaultGraphViewsDuringRun;
            _includePresentationSettingsInTemplate = _defaults.DefaultIncludePresentationSettings;

            _exportImageHeight = _defaults.DefaultExportImageHeight;
            _exportImageWidth = _defaults.DefaultExportImageWidth;
            _isWysiwigDisabled = _defaults.DefaultIsWysiwigDisabled;
            _graphPrintMatchAspectRatio = _defaults.DefaultGraphPrintMatchAspectRatio;
            _askToAddTriosDirectories = _defaults.DefaultAskToAddTriosDirectories;
            _includePresentationSettingsInTemplate = _defaults.DefaultIncludePresentationSettings;

            _connectedBalanceEnabled = _defaults.DefaultConnectedBalanceEnabled;
            _connectedBalancePanWeightThresholdInMilligrams = _defaults.DefaultConnectedBalancePanWeightThresholdInMilligrams;
            _connectedBalanceSampleWeightThresholdInMilligrams = _defaults.DefaultConnectedBalanceSampleWeightThresholdInMilligrams;
        }

        /// <summary>
        /// Ignores any source that is not IDeepCopyableFrom. CopyFrom itself only acts on a
        /// ResultsManagerSettings, so any other source leaves this instance unchanged.
        /// </summary>
        public void ApplySettings(object source, SaveProperties doSave)
        {
            if (source is IDeepCopyableFrom copyFrom)
            {
                CopyFrom(copyFrom);
                // Changes are persisted to the application preferences only on an explicit
                // YesSaveProperties. Otherwise they remain in memory.
                if (doSave == SaveProperties.YesSaveProperties)
                {
                    Save(EuphylliaAppWrap.Instance.Prefs);
                }
            }
        }

        /// <summary>
        /// Reads every setting from the preferences store, supplying the matching default for any
        /// missing key. The casts and Enum.Parse calls throw if a stored value has a different type
        /// or an unknown enum name.
        /// </summary>
        public void Load(IPreferences preferences)
        {
            CheckParameter.ForNull(preferences, null);
            // A missing stored font comes back as null and is replaced with Arial 10.
            _font = preferences.GetUserFont(ResultsManagerKey, FontSubKey);
            if (_font == null)
            {
                _font = new Font("Arial", 10);
            }
            _showLines = (bool)preferences.GetUserSetting(ResultsManagerKey, ShowLinesSubKey, _defaults.DefaultShowLines);
            // Enums are read as their names. The default is passed as a string so the cast to
            // string also holds when the key is absent.
            _groupBy = (GroupBy)Enum.Parse(typeof(GroupBy), (string)preferences.GetUserSetting(ResultsManagerKey, GroupBySubKey, _defaults.DefaultGroupBy.ToString()));
            _tooltipBehaviour = (ToolTipBehaviour)Enum.Parse(typeof(ToolTipBehaviour), (string)preferences.GetUserSetting(ResultsManagerKey, TooltipBehaviourSubKey, _defaults.DefaultToolTipBehaviour.ToString()));
            _onFileOpen = (OnFileOpen)Enum.Parse(typeof(OnFileOpen), (string)preferences.GetUserSetting(ResultsManagerKey, OnFileOpenSubKey, _defaults.DefaultOnFileOpen.ToString()));
            _loadViewSettingsOnOpen = (bool)preferences.GetUserSetting(ResultsManagerKey, LoadViewSettingsOnOpenSubKey, _defaults.DefaultLoadViewSettingsOnOpen);

            _saveNotificationsToXml = (bool)preferences.GetUserSetting(ResultsManagerKey, SaveToNotificationsToXmlSubKey, _defaults.DefaultSaveNotificationsToXml);
            _doPromptBeforeSave = (bool)preferences.GetUserSetting(ResultsManagerKey, PromptBeforeSaveSubKey, _defaults.DefaultPromptBeforeSave);
            _doSaveFileAsJsonAtEndOfRun = (bool)preferences.GetUserSetting(ResultsManagerKey, SaveFileAsJsonAtEndOfRunSubKey, _defaults.DefaultDoSaveFileAsJsonAtEndOfRun);
            _doSaveFileAsJsonAfterManualSave = (bool)preferences.GetUserSetting(ResultsManagerKey, SaveFileAsJsonAfterManualSaveSubKey, _defaults.DefaultDoSaveFileAsJsonAfterManualSave);
            _doCompressJsonExportAsGzip = (bool)preferences.GetUserSetting(ResultsManagerKey, SaveFileAsJsonCompressAsGzipSubKey, _defaults.DefaultDoCompressJsonExportAsGzip);
            _doCloseFileAtEndOfRun = (bool)preferences.GetUserSetting(ResultsManagerKey, CloseFileAtEndOfRunSubKey, _defaults.DefaultDoCloseFileAtEndOfRun);
            _askToAddTriosDirectories = (bool)preferences.GetUserSetting(ResultsManagerKey, AskToAddFilesToTriosLibrarySubKey, _defaults.DefaultAskToAddTriosDirectories);
            _graphVariablesToSpreadsheet = (bool)preferences.GetUserSetting(ResultsManagerKey, GraphVariablesToSpreadsheetSubKey, _defaults.DefaultGraphVariablesToSpreadsheet);

            // Save path and template come from either the global-settings file or the preferences,
            // depending on Guardian. They are handled by a separate method so Load and Save stay
            // symmetric.
            LoadSavePathAndSaveFileNameTemplate(preferences);
            RunNumber = (int)preferences.GetUserSetting(ResultsManagerKey, RunNumberKey, _defaults.DefaultRunNumber);
            _isWysiwigDisabled = (bool)preferences.GetUserSetting(ResultsManagerKey, WysiwigDisabledSubKey, _defaults.DefaultIsWysiwigDisabled);
            _exportImageHeight = (int)preferences.GetUserSetting(ResultsManagerKey, ExportImageHeightSubKey, _defaults.DefaultExportImageHeight);
            _exportImageWidth = (int)preferences.GetUserSetting(ResultsManagerKey, ExportImageWidthSubKey, _defaults.DefaultExportImageWidth);
            _graphPrintMatchAspectRatio = (bool)preferences.GetUserSetting(ResultsManagerKey, GraphPrintMatchAspectRatioSubKey, _defaults.DefaultGraphPrintMatchAspectRatio);

            // A sentinel default. Getting it back means no company name has been stored yet (or
            // the stored text equals the sentinel), which triggers the one-time registry lookup
            // below.
            var registryCheck = "CHECKREGISTRY";
            CompanyNameForXMLExport = (string)preferences.GetUserSetting(ResultsManagerKey, CompanyNameForXmlSubKey, registryCheck);
            if (CompanyNameForXMLExport == registryCheck)
            {
                CompanyNameForXMLExport = Resources.DefaultCustomerName;
                var hKLM = Microsoft.Win32.Registry.LocalMachine;
                // The 64-bit registry view is tried first, then the WOW6432Node path. Neither may
                // exist, in which case the resource default stays.
                var f = hKLM.OpenSubKey(@"SOFTWARE\CalroVex\TRIOS");
                if (f == null)
                    f = hKLM.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\TRIOS");
                if (f != null)
                {
                    // Only a string-typed "Company Name" value is used. A missing value maps to
                    // Unknown, and any other kind leaves the resource default in place.
                    var t = f.GetValue("Company Name") != null ? f.GetValueKind("Company Name") : Microsoft.Win32.RegistryValueKind.Unknown;
                    if (t == Microsoft.Win32.RegistryValueKind.String)
                        CompanyNameForXMLExport = (string)f.GetValue("Company Name");
                    f.Dispose();
                }
                // The chosen name is written back, so later loads find a stored value and skip the
                // registry entirely.
                preferences.SetUserSetting(ResultsManagerKey, CompanyNameForXmlSubKey, CompanyNameForXMLExport);
            }
            _removePreviousGraphsDuringRun = (RemovePreviousGraphsDuringRun)Enum.Parse(typeof(RemovePreviousGraphsDuringRun), (string)preferences.GetUserSetting(ResultsManagerKey, RemovePreviousGraphsDuringRunSubKey, _defaults.DefaultRemovePreviousGraphsDuringRun.ToString()));
            _removePreviousSpreadsheetsDuringRun = (RemovePreviousSpreadsheetsDuringRun)Enum.Parse(typeof(RemovePreviousSpreadsheetsDuringRun), (string)preferences.GetUserSetting(ResultsManagerKey, RemovePreviousSpreadsheetsDuringRunSubKey, _defaults.DefaultRemovePreviousSpreadsheetsDuringRun.ToString()));
            _graphViewsDuringRun = (GraphViewsDuringRun)Enum.Parse(typeof(GraphViewsDuringRun), (string)preferences.GetUserSetting(ResultsManagerKey, GraphViewsDuringRunSubKey, _defaults.DefaultGraphViewsDuringRun.ToString()));
            _includePresentationSettingsInTemplate = (bool)preferences.GetUserSetting(ResultsManagerKey, IncludePresentationSettingsSubKey, _defaults.DefaultIncludePresentationSettings);
            _connectedBalanceEnabled = (bool)preferences.GetUserSetting(ResultsManagerKey, ConnectedBalanceEnabledSubKey, _defaults.DefaultConnectedBalanceEnabled);
            // The default is assigned first and replaced only when the stored text parses. For
            // example, stored "2.5" yields 2.5, while stored "abc" leaves the default in place.
            _connectedBalancePanWeightThresholdInMilligrams = _defaults.DefaultConnectedBalancePanWeightThresholdInMilligrams;
            if (double.TryParse((string)preferences.GetUserSetting(ResultsManagerKey, ConnectedBalancePanWeightThresholdInMilligramsSubKey, _defaults.DefaultConnectedBalancePanWeightThresholdInMilligrams.ToString()), out var previouslySavedDoubleValue))
            {
                _connectedBalancePanWeightThresholdInMilligrams = previouslySavedDoubleValue;
            }
            _connectedBalanceSampleWeightThresholdInMilligrams = _defaults.DefaultConnectedBalanceSampleWeightThresholdInMilligrams;
            if (double.TryParse((string)preferences.GetUserSetting(ResultsManagerKey, ConnectedBalanceSampleWeightThresholdInMilligramsSubKey, _defaults.DefaultConnectedBalanceSampleWeightThresholdInMilligrams.ToString()), out previouslySavedDoubleValue))
            {
                _connectedBalanceSampleWeightThresholdInMilligrams = previouslySavedDoubleValue;
            }
        }

        /// <summary>
        /// With Guardian active, both values come from the shared global-settings file; otherwise
        /// they come from the per-user preferences. Either way the fallbacks are the Data folder
        /// under the application data directory and the default name template.
        /// </summary>
        private void LoadSavePathAndSaveFileNameTemplate(IPreferences preferences)
        {
            var savePath = Path.Combine(EuphylliaAppWrap.Instance.DataDirectory, "Data");
            var saveFileNameTemplate = _defaults.DefaultSaveNameTemplate;
            if (EuphylliaAppWrap.Instance.Guardian.Active)
            {
                // Start empty so that a missing or unreadable global file falls through to the
                // defaults in the checks below.
                var savePathFromGlobalSettings = string.Empty;
                var saveFileNameTemplateFromGlobalSettings = string.Empty;
                var loadedGlobalSettings = LoadGlobalSettings();
                if (loadedGlobalSettings != null)
                {
                    savePathFromGlobalSettings = loadedGlobalSettings.SavePath;
                    // A null template in the file becomes the default here. A null or empty
                    // SavePath is caught by the IsNullOrEmpty check that follows.
                    saveFileNameTemplateFromGlobalSettings = loadedGlobalSettings.SaveFileNameTemplate ?? saveFileNameTemplate;
                }
                // For example, a global file holding an empty SavePath gives DataDirectory\Data,
                // and one holding "D:\\Runs" keeps "D:\\Runs".
                SavePath = string.IsNullOrEmpty(savePathFromGlobalSettings) ? savePath : savePathFromGlobalSettings;
                SaveFileNameTemplate = string.IsNullOrEmpty(saveFileNameTemplateFromGlobalSettings) ? saveFileNameTemplate : saveFileNameTemplateFromGlobalSettings;
            }
            else
            {
                SavePath = (string)preferences.GetUserSetting(ResultsManagerKey, SavePathKey, savePath);
                SaveFileNameTemplate = (string)preferences.GetUserSetting(ResultsManagerKey, SaveFileNameTemplateKey, saveFileNameTemplate);
            }
        }

        /// <summary>
        /// Returns the saved global settings, or null when neither file exists or the one that
        /// exists cannot be read. The binary file wins whenever it exists; the XML file is read
        /// only when the binary file is absent.
        /// </summary>
        private ResultsManagerGlobalSettings LoadGlobalSettings()
        {
            ResultsManagerGlobalSettings globalSettings = null;
            var fileLocation = GlobalSettingsFileName;

            if (File.Exists(fileLocation))
            {
                try
                {
                    using (FileStream fileStream = new FileStream(fileLocation, FileMode.Open, FileAccess.Read))
                    using (BinaryReader reader = new BinaryReader(fileStream))
                    {
                        var log = new FastSerializationLog();
                        globalSettings = new ResultsManagerGlobalSettings();
                        globalSettings.FastRead(reader, log, null);

                        // Read problems are recorded in the log rather than thrown. Turning them
                        // into an exception routes them through the catch below, so a partly read
                        // object is never returned.
                        if (log.HasErrorsOrFatalErrors)
                        {
                            throw new Exception(log.ToString());
                        }
                    }
                }
                catch (Exception e)
                {
                    // Discards whatever was partly read and reports the failure without a dialog.
                    // The caller then falls back to the defaults.
                    globalSettings = null;
                    var notStr = string.Format(Resources.FailedLoadGlobalSettings, fileLocation);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 11953, notStr, e, true);
                }
            }
            else
            {
                // Fallback format. Nothing in this class writes this XML file, because
                // SaveGlobalSettings always writes the binary file.
                fileLocation = GlobalSettingsFileNameXML;
                if (File.Exists(fileLocation))
                {
                    using (var reader = new StreamReader(fileLocation))
                    {
                        try
                        {
                            var xmlSerializer = new XmlSerializer(typeof(ResultsManagerGlobalSettings));
                            globalSettings = xmlSerializer.Deserialize(reader) as ResultsManagerGlobalSettings;
                            // Deserialize returned an object of another type, or null. Only a
                            // trace warning is written, and null is returned.
                            if (globalSettings == null)
                            {
                                Trace.WriteLine("Warning: The global settings file did not contain a ResultsManagerGlobalSettings");
                            }
                        }
                        catch (Exception e)
                        {
                            var notStr = string.Format(Resources.FailedLoadGlobalSettings, fileLocation);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 11953, notStr, e, true);
                        }
                    }
                }
            }


            return globalSettings;
        }

        

        /// <summary>
        /// Resolves the per-user "Settings" application-data folder and creates it if missing. This
        /// happens on every access, so callers can open files in it directly.
        /// </summary>
        private static string GlobalSettingsDirectory
        {
            get
            {
                var directory = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "Settings");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return directory;
            }
        }

        private static string GlobalSettingsFileNameXML => Path.Combine(GlobalSettingsDirectory, "GlobalSettings.xml");

        private static string GlobalSettingsFileName => Path.Combine(GlobalSettingsDirectory, "GlobalSettings.taglob");

        /// <summary>
        /// With Guardian active, the values are written to the global file only if the current user
        /// holds the default-path permission; otherwise they are not persisted at all. Without
        /// Guardian they go to the per-user preferences.
        /// </summary>
        private void SaveSavePathAndSaveFileNameTemplate(IPreferences preferences)
        {
            if (EuphylliaAppWrap.Instance.Guardian.Active)
            {
                if (EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.SetDefaultPathInOptionsSetting))
                {
                    SaveGlobalSettings();
                }
            }
            else
            {
                preferences.SetUserSetting(ResultsManagerKey, SavePathKey, SavePath);
                preferences.SetUserSetting(ResultsManagerKey, SaveFileNameTemplateKey, SaveFileNameTemplate);
            }
        }

        /// <summary>
        /// Writes only the save path and file-name template in the binary format. Any failure is
        /// reported without a dialog and is not rethrown, so Save continues with the remaining
        /// settings.
        /// </summary>
        private void SaveGlobalSettings()
        {
            try
            {
                // OpenOrCreate reuses an existing file in place. FastWrite then writes the new
                // content from its start.
                using (FileStream fileStream = new FileStream(GlobalSettingsFileName, FileMode.OpenOrCreate, FileAccess.Write))
                using (BinaryWriter writer = new BinaryWriter(fileStream))
                {
                    ResultsManagerGlobalSettings globalSettings = new ResultsManagerGlobalSettings
                    {
                        SavePath = SavePath,
                        SaveFileNameTemplate = SaveFileNameTemplate
                    };
                    globalSettings.FastWrite(writer, null);
                }
            }
            catch (Exception e)
            {
                var notStr = string.Format(Resources.FailedSaveGlobalSettings, GlobalSettingsFileName);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 11954, notStr, e, true);
            }
        }

        /// <summary>
        /// Writes every field to the preferences store under ResultsManagerKey. The save path and
        /// template may go to the global file instead, or nowhere, depending on Guardian.
        /// </summary>
        public void Save(IPreferences preferences)
        {
            CheckParameter.ForNull(preferences, null);
            preferences.SetUserFont(ResultsManagerKey, FontSubKey, _font);
            preferences.SetUserSetting(ResultsManagerKey, ShowLinesSubKey, _showLines);
            // Enum fields are passed as enum values here. Load reads these keys back as strings
            // through Enum.Parse.
            preferences.SetUserSetting(ResultsManagerKey, GroupBySubKey, _groupBy);
            preferences.SetUserSetting(ResultsManagerKey, TooltipBehaviourSubKey, _tooltipBehaviour);
            preferences.SetUserSetting(ResultsManagerKey, OnFileOpenSubKey, _onFileOpen);
            preferences.SetUserSetting(ResultsManagerKey, LoadViewSettingsOnOpenSubKey, _loadViewSettingsOnOpen);
            preferences.SetUserSetting(ResultsManagerKey, SaveToNotificationsToXmlSubKey, SaveNotificationsToXML);
            preferences.SetUserSetting(ResultsManagerKey, PromptBeforeSaveSubKey, DoPromptBeforeSave);
            preferences.SetUserSetting(ResultsManagerKey, SaveFileAsJsonAtEndOfRunSubKey, DoSaveFileAsJsonAtEndOfRun);
            preferences.SetUserSetting(ResultsManagerKey, SaveFileAsJsonAfterManualSaveSubKey, DoSaveFileAsJsonAfterManualSave);
            preferences.SetUserSetting(ResultsManagerKey, SaveFileAsJsonCompressAsGzipSubKey, DoCompressJsonExportAsGzip);
            preferences.SetUserSetting(ResultsManagerKey, CloseFileAtEndOfRunSubKey, DoCloseFileAtEndOfRun);
            preferences.SetUserSetting(ResultsManagerKey, GraphVariablesToSpreadsheetSubKey, _graphVariablesToSpreadsheet);
            // The company name and run number are written after this call, so a failure inside the
            // global-file write does not prevent them from being saved.
            SaveSavePathAndSaveFileNameTemplate(preferences);
            preferences.SetUserSetting(ResultsManagerKey, CompanyNameForXmlSubKey, CompanyNameForXMLExport);
            preferences.SetUserSetting(ResultsManagerKey, RunNumberKey, RunNumber);
            preferences.SetUserSetting(ResultsManagerKey, RemovePreviousGraphsDuringRunSubKey, _removePreviousGraphsDuringRun);
            preferences.SetUserSetting(ResultsManagerKey, RemovePreviousSpreadsheetsDuringRunSubKey, _removePreviousSpreadsheetsDuringRun);
            preferences.SetUserSetting(ResultsManagerKey, GraphViewsDuringRunSubKey, _graphViewsDuringRun);
            preferences.SetUserSetting(ResultsManagerKey, IncludePresentationSettingsSubKey, _includePresentationSettingsInTemplate);
            preferences.SetUserSetting(ResultsManagerKey, AskToAddFilesToTriosLibrarySubKey, _askToAddTriosDirectories);
            preferences.SetUserSetting(ResultsManagerKey, WysiwigDisabledSubKey, _isWysiwigDisabled);
            preferences.SetUserSetting(ResultsManagerKey, ExportImageHeightSubKey, _exportImageHeight);
            preferences.SetUserSetting(ResultsManagerKey, ExportImageWidthSubKey, _exportImageWidth);
            preferences.SetUserSetting(ResultsManagerKey, GraphPrintMatchAspectRatioSubKey, _graphPrintMatchAspectRatio);
            preferences.SetUserSetting(ResultsManagerKey, ConnectedBalanceEnabledSubKey, ConnectedBalanceEnabled);
            // Stored as text to match the double.TryParse in Load. ToString and TryParse both use
            // the current culture, so the round trip stays consistent on one machine.
            preferences.SetUserSetting(ResultsManagerKey, ConnectedBalancePanWeightThresholdInMilligramsSubKey, ConnectedBalancePanWeightThresholdInMilligrams.ToString());
            preferences.SetUserSetting(ResultsManagerKey, ConnectedBalanceSampleWeightThresholdInMilligramsSubKey, ConnectedBalanceSampleWeightThresholdInMilligrams.ToString());
        }

        public override string ToString() => ObjectName;
        #endregion

        /// <summary>
        /// Passing a null property name signals that all properties may have changed. Bound views
        /// therefore re-read every value rather than a single one.
        /// </summary>
        private void OnPropertiesChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
        #region IDeepCopyableFrom Members
        /// <summary>
        /// Copies most presentation and run settings from another ResultsManagerSettings and
        /// ignores any other type. The export image size, WYSIWYG, print aspect ratio,
        /// notifications-to-XML, prompt, close-at-end-of-run, library-suggestion, company-name and
        /// connected-balance fields are not assigned here and keep their current values.
        /// </summary>
        public void CopyFrom(object o)
        {
            if (o is ResultsManagerSettings source)
            {
                // Builds a new Font from the source's font, so the two instances never hold the
                // same Font object.
                Font = new Font(source._font, source._font.Style);
                ShowLines = source._showLines;
                GroupBy = source._groupBy;
                // No public property exists for the tooltip behaviour, so it is copied directly,
                // as are the three JSON flags below, without raising events.
                _tooltipBehaviour = source._tooltipBehaviour;
                OnFileOpen = source._onFileOpen;
                LoadViewSettingsOnOpen = source._loadViewSettingsOnOpen;
                GraphVariablesToSpreadsheet = source.GraphVariablesToSpreadsheet;
                SaveFileNameTemplate = source._saveFileNameTemplate;
                SavePath = source._savePath;
                RunNumber = source._runNumber;

                _doSaveFileAsJsonAtEndOfRun = source._doSaveFileAsJsonAtEndOfRun;
                _doSaveFileAsJsonAfterManualSave = source._doSaveFileAsJsonAfterManualSave;
                _doCompressJsonExportAsGzip = source._doCompressJsonExportAsGzip;
                RemovePreviousGraphsDuringRun = source._removePreviousGraphsDuringRun;
                RemovePreviousSpreadsheetsDuringRun = source._removePreviousSpreadsheetsDuringRun;
                GraphViewsDuringRun = source._graphViewsDuringRun;
                IncludePresentationSettingsInTemplate = source._includePresentationSettingsInTemplate;
                // Each property setter above has already fired PropertyChanged. This final call
                // also covers the fields that were assigned directly.
                OnPropertiesChanged();
            }
        }
        #endregion

        /// <summary>
        /// Raised with a null property name by every change path in this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
