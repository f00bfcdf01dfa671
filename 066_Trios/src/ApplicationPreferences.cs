using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

using Trios.PropertyConverters;


namespace Trios
{
	/// <summary>
	/// The properties for the overall application.
	/// </summary>
	[TypeConverter(typeof(EuphylliaPropertiesTypeConverter))]
	public class ApplicationPreferences : IApplicationPropertiesEdit
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ApplicationPreferences() 
		{
		}

		/// <summary>
		/// The list of units.
		/// </summary>
		[LocalizedCategory("ApplicationPreferences_Units_Category")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PreferencesCollection Units
		{
			get 
			{ 
				// A new wrapper is built on every read, over the shared units list.
				return new PreferencesCollection(UnitsList);
			}
		}

		List<VariablePreference>	units;

        /// <summary>
        /// Loaded lazily from the variables handler on first use; until CopyFrom replaces it, this
        /// is the handler's own list, not a copy.
        /// </summary>
        private List<VariablePreference> UnitsList
        {
            get
            {
                if (units == null)
                {
                    units = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences.Preferences;
                }
                return units;
            }
        }

		/// <summary>
		/// No named preference values are supported; reads return null and writes are ignored.
		/// </summary>
		public object GetPreferenceValue(string valueName)
		{
			return null;
		}

		public void SetPreferenceValue(string valueName, object value)
		{
		}

		#region Overrides and Interface implementations
		/// <summary>
		/// The overall name of this collection of properties.
		/// </summary>
		[Browsable(false)]
		public string ObjectName { get { return Properties.Resources.ApplicationpreferencesDisplayName; } }

		/// <summary>
		/// Gives the name of this set of properties.
		/// </summary>
		/// <returns>The name of this set of properties.</returns>
		public override string ToString()
		{
			return ObjectName;
		}

		/// <summary>
		/// Create a clone of this object.
		/// </summary>
		/// <returns>A new object.</returns>
		public object Clone()
		{
            // The clone gets its own deep-copied unit list, so edits to it do not reach the live
            // preferences until applied.
            ApplicationPreferences p = new ApplicationPreferences();
			p.CopyFrom(this);

			return p;
		}

		/// <summary>
		/// Set the properties back to their default values.
		/// </summary>
		public void ResetToDefaults()
		{
		}

		/// <summary>
		/// Set the active settings to the given new settings, making sure to handle the
		/// flags appropriately.
		/// </summary>
		/// <param name="source">The window preferences to apply, cannot be <c>null</c>.</param>
		/// <param name="doSave">Whether or not to save the settings.</param>
		public void ApplySettings(object source, SaveProperties doSave)
        {
            ApplicationPreferences preferences = source as ApplicationPreferences;
			// A source that is not ApplicationPreferences becomes null here and fails the check.
			CheckParameter.ForNull(preferences, null);
			
			// Do the copy
			CopyFrom(preferences);

			// The copied units are pushed to the variables handler before any save.
			Units.ApplySettings();

			// Sort out saving
			if (doSave == SaveProperties.SaveNow)
                EuphylliaAppWrap.Instance.VariablesHandler.SaveSettings(VariablesHandlerSettingsType.VariablePreferences, EuphylliaAppWrap.Instance.Prefs);
		}
		#endregion Overrides and Interface implementations

		#region Preferences
        /// <summary>
        /// Load these properties from the apps preferences file.
        /// </summary>
        /// <param name="preferences">An interface to the preferences file, not <c>null</c>. If no preferences file has been loaded then
        /// all default properties are used.</param>
        public void Load(IPreferences preferences)
        {
            CheckParameter.ForNull(preferences, null);

            EuphylliaAppWrap.Instance.VariablesHandler.LoadSettings(VariablesHandlerSettingsType.VariablePreferences, preferences);
        }
		
		/// <summary>
		/// Save these properties to the apps preferences file.
		/// </summary>
		/// <param name="preferences">An interface to the preferences file, not <c>null</c>.</param>
        public void Save(IPreferences preferences)
		{
            CheckParameter.ForNull(preferences, null);

            EuphylliaAppWrap.Instance.VariablesHandler.SaveSettings(VariablesHandlerSettingsType.All, preferences);
        }
		#endregion Preferences

        #region IDeepCopyable
        /// <summary>
        /// Copy from the given object to this one.
        /// </summary>
        /// <param name="o">The object to copy from, not <c>null</c>.</param>
        public void CopyFrom(object o)
        {
            // A null or foreign object is ignored and leaves the current units untouched.
            ApplicationPreferences p = o as ApplicationPreferences;
            if (p != null)
            {
                // Each preference is copied into a new object, so this list never shares entries
                // with the source.
                units = new List<VariablePreference>();

                foreach (VariablePreference pref in p.UnitsList)
                {
                    VariablePreference clonePref = new VariablePreference();
                    clonePref.CopyFrom(pref);
                    units.Add(clonePref);
                }
            }
        }
        #endregion  IDeepCopyable
	}
}
