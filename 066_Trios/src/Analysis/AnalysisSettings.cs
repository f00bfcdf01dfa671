using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using Trios.DocumentManagers;
using Trios.PropertyConverters;

namespace Trios.Analysis
{
    /// <summary>
    ///     Class to store euphyllia graph properties.
    /// </summary>
    [TypeConverter(typeof(EuphylliaPropertiesTypeConverter))]
    public class AnalysisSettings : IApplicationPropertiesEdit, IDeepCopyableFrom
    {
        #region Events

        /// <summary>
        ///     Fired when the properties have changed.
        /// </summary>
        public event EventHandler PropertiesChanged;
        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public AnalysisSettings()
        {
            // Starts from the default label mode so a settings object built without preferences is
            // never left on the zero enum value by chance.
            ResetToDefaults();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="preferences">Preferences to load from.</param>
        public AnalysisSettings(IPreferences preferences)
        {
            // Takes every value from the stored preferences instead of the defaults; a null
            // preferences object is rejected by Load.
            Load(preferences);
        }
        #endregion


        #region Public Properties

        [LocalizedCategory("Analysis_Category",
                       CategoryOrder = 0)]
        [PropertyOrder(0)]
        [TypeConverter(typeof(EuphylliaLocalizedEnumConverter))]
        public GraphLabelAfterAnalysis GraphLabelAfterAnalysis
        {
            get
            {
                // Reads go straight to the field, and only the setter raises PropertiesChanged.
                return this._graphLabelAfterAnalysis;
            }
            set
            {
                // Every assignment raises PropertiesChanged, even when the value does not change.
                this._graphLabelAfterAnalysis = value;
                this.OnPropertiesChanged();
            }
        }

        [Browsable(false)]
        public string ObjectName
        {
            get { return DocumentManagerResources.AnalysisSettings_ObjectName_Analysis_Settings; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///     Gets the value of the specified preference as an object.
        /// </summary>
        /// <param name="valueName">The name of the preference to get the value of.</param>
        public object GetPreferenceValue(string valueName)
        {
            // Always returns null, whatever name is given.
            return null;
        }

        /// <summary>
        ///     Sets the specified preference to the new value.
        /// </summary>
        /// <param name="valueName">The value name to set a specific value for.</param>
        /// <param name="value">The obkect value to set to the specified value name.</param>
        public void SetPreferenceValue(string valueName, object value)
        {
        }

        /// <summary>
        ///     Function that returns a clone of the current object. 
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone is first filled from the current user preferences and then overwritten by
            // CopyFrom, so any field that CopyFrom skips keeps the preference value, not this
            // instance's value.
            AnalysisSettings myOldAS = new AnalysisSettings(EuphylliaAppWrap.Instance.Prefs);
            myOldAS.CopyFrom(this);
            return myOldAS;
        }
        /// <summary>
        ///     Resets the analysis settings to default.
        /// </summary>
        public void ResetToDefaults()
        {
            _graphLabelAfterAnalysis = GraphLabelAfterAnalysis.Always;
        }

        /// <summary>
        /// Copies the settings from source and saves them to the user preferences only when doSave
        /// is Yes.
        /// </summary>
        public void ApplySettings(object source, SaveProperties doSave)
        {
            // A source that is not IDeepCopyableFrom is ignored: nothing is copied and nothing is
            // saved.
            if (source is IDeepCopyableFrom)
            {
                // CopyFrom only takes values from an AnalysisSettings, so any other
                // IDeepCopyableFrom passes this check but changes nothing, and it can still be
                // saved below.
                this.CopyFrom(source as IDeepCopyableFrom);

                if (doSave == SaveProperties.Yes)
                {
                    Save(EuphylliaAppWrap.Instance.Prefs);
                }
            }
        }

        /// <summary>
        ///     Loads user settings from the prefereces specified.
        /// </summary>
        /// <param name="preferences">Preferences to load from.</param>
        public void Load(IPreferences preferences)
        {
            CheckParameter.ForNull(preferences);
            // A missing entry falls back to the default name. Enum.Parse throws if the stored text
            // names no member of GraphLabelAfterAnalysis.
            _graphLabelAfterAnalysis = (GraphLabelAfterAnalysis)Enum.Parse(typeof(GraphLabelAfterAnalysis), 
                                                                           (string)preferences.GetUserSetting(AnalysisKey,
                                                                                                              GraphLabelAfterAnalysisSubKey,
                                                                                                              DefaultGraphLabelAfterAnalysis.ToString()));
        }

        /// <summary>
        ///     Saves the analysis settings to the user settings using the preferences specified.
        /// </summary>
        /// <param name="preferences">Preferences to save the user settings to.</param>
        public void Save(IPreferences preferences)
        {
            CheckParameter.ForNull(preferences);
            // The enum value is handed over as it is; Load expects to read it back as its name
            // string.
            preferences.SetUserSetting(AnalysisKey, GraphLabelAfterAnalysisSubKey, _graphLabelAfterAnalysis);
        }

        /// <summary>
        ///     Gets a string representation of the object.
        /// </summary>
        public override string ToString()
        {
            return this.ObjectName;
        }

        /// <summary>
        ///     Fires the PropertiesChanged event.
        /// </summary>
        private void OnPropertiesChanged()
        {
            if (PropertiesChanged != null)
            {
                PropertiesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the field directly, so copying never raises PropertiesChanged. Any object that is
        /// not an AnalysisSettings, including null, is ignored.
        /// </summary>
        public void CopyFrom(object o)
        {
            AnalysisSettings myAS = o as AnalysisSettings;
            if (myAS != null)
            {
                _graphLabelAfterAnalysis = myAS._graphLabelAfterAnalysis;
            }
        }

        #endregion 
        #region Private/Protected variables

        /// <summary>
        ///     Preference key for analysis
        /// </summary>
        public const string AnalysisKey = "Analysis";

        /// <summary>
        ///     Preference subkey for graph label after analysis.
        /// </summary>
        public const string GraphLabelAfterAnalysisSubKey = "GraphLabelAfterAnalysis";

        /// <summary>
        ///     Default value for graph label after Analysis.
        /// </summary>
        private const GraphLabelAfterAnalysis DefaultGraphLabelAfterAnalysis = GraphLabelAfterAnalysis.Always;

        private GraphLabelAfterAnalysis _graphLabelAfterAnalysis;

        #endregion 
    }
}
