/*
 * Wraps a list of variable preferences so that a property grid can edit them and an
 * environment-settings consumer can read them. Through ICustomTypeDescriptor it exposes one
 * PreferencesCollectionPropertyDescriptor per list index, so each preference shows as its own row.
 * When the collection is built with a document, edits go to private clones. ApplySettings then
 * copies each selected value by key name into the document, or into the global variables handler
 * when there is no document. The environment-settings members read the global handler's current
 * preferences through a lazily built list that all instances share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;

namespace Trios
{
	/// <summary>
	/// A collection of VariablePreference objects
	/// </summary>
	public class PreferencesCollection : ICustomTypeDescriptor, CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings
	{
		List<VariablePreference> variablePreferences;

		/// <summary>
		/// The original variable preferences to update
		/// </summary>
		private List<VariablePreference> originalVariablePreferences;
		private ResultsDoc document;

		/// <summary>
		/// Construct a new PreferencesCollection
		/// </summary>
		/// <param name="variablePreferences"></param>
		public PreferencesCollection( List<VariablePreference> variablePreferences, ResultsDoc document )
		{
			// Each item is copied into a new VariablePreference, so grid edits leave the caller's
			// list and the document untouched until ApplySettings runs.
			this.variablePreferences = new List<VariablePreference>();

			foreach ( VariablePreference v in variablePreferences )
			{
				VariablePreference clone = new VariablePreference();
				clone.CopyFrom( v );
				this.variablePreferences.Add( clone );
			}

			this.originalVariablePreferences = variablePreferences;
			this.document = document;
		}

		public PreferencesCollection( List<VariablePreference> variablePreferences )
		{
			// Keeps the caller's list itself, not copies, and leaves document null, so
			// ApplySettings writes to the global variables handler.
			this.variablePreferences = variablePreferences;
		}

		/// <summary>
		/// Count property
		/// </summary>
		public int Count
		{
			get
			{
				return variablePreferences.Count;
			}
		}

		/// <summary>
		/// Indexed property
		/// </summary>
		public VariablePreference this[ int index ]
		{
			get
			{
				return variablePreferences[ index ];
			}
			set
			{
				variablePreferences[ index ] = value;
			}
		}

		/// <summary>
		/// Returns an empty string, so a display that shows the object through ToString shows no
		/// summary text for the collection.
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}
		#region ICustomTypeDescriptor Members

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes( this, true );
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName( this, true );
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName( this, true );
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter( this, true );
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent( this, true );
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty( this, true );
		}

		public object GetEditor( System.Type editorBaseType )
		{
			return TypeDescriptor.GetEditor( this, editorBaseType, true );
		}

		public EventDescriptorCollection GetEvents( Attribute[] attributes )
		{
			return TypeDescriptor.GetEvents( this, attributes, true );
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents( this, true );
		}

		/// <summary>
		/// The attribute filter is ignored, and the same per-index descriptors are returned either
		/// way.
		/// </summary>
		public PropertyDescriptorCollection GetProperties( Attribute[] attributes )
		{
			return GetProperties();
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// Builds one descriptor per index, so three preferences become properties named #0, #1
			// and #2, each reading the item at its index.
			PropertyDescriptorCollection propColl = new PropertyDescriptorCollection( null );

			for ( int i = 0; i < variablePreferences.Count; i++ )
			{
				PreferencesCollectionPropertyDescriptor prop = new PreferencesCollectionPropertyDescriptor( this, i );
				propColl.Add( prop );
			}

			return propColl;
		}

		public object GetPropertyOwner( PropertyDescriptor pd )
		{
			return this;
		}
		#endregion

		/// <summary>
		/// Reset to default selections
		/// </summary>
		internal void ResetToDefaults( IVariablePreferences defaultPreferences )
		{
		}

		/// <summary>
		/// Apply the selections
		/// </summary>
		internal void ApplySettings()
		{
			// Each item's SelectedValue is stored under its PreferenceKeyName, into the document
			// when one was given and otherwise into the global variables handler, so items are
			// matched by key name, not by position.
			if (this.document != null)
			{
				this.document.UseOwnPreferences();

				for (int i = 0; i < this.Count; i++)
				{
					VariablePreference preference = this[i];
					this.document.VariablePreferences[preference.PreferenceKeyName] = preference.SelectedValue;
				}
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
				{
					VariablePreference preference = this[i];
					EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences[preference.PreferenceKeyName] = preference.SelectedValue;
				}
			}
		}

		//
		// Environment setting "fetch" method
		//
		string GetPreferenceDisplayText( string key )
		{
			// Replaces this collection's items with the global handler's current list before
			// searching, so the text reflects the global setting, and later Count or indexer calls
			// see that list too.
			this.variablePreferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences.Preferences;

			foreach ( var item in this.variablePreferences )
			{
				if ( item.PreferenceKeyName == key )
				{
					return item.GetValueDescription(item.SelectedIndex);
				}
			}

			// A key with no matching PreferenceKeyName throws rather than returning a default.
			throw new ArgumentException( "Unexpected key " + key );
		}

		#region AutoPilotEnvironmentSetting

		/// <summary>
		/// Static, so it is built once from the first instance whose AutoPilotSettings is read and
		/// then shared by every later instance, and its getters call back into that first instance.
		/// </summary>
		static List<AutoPilotEnvironmentSetting> _autoPilotSettings = null;
		IReadOnlyCollection<AutoPilotEnvironmentSetting> AutoPilotSettings
		{
			get
			{
				if ( null == _autoPilotSettings )
				{
					_autoPilotSettings = new List<AutoPilotEnvironmentSetting>();

					foreach ( var preference in variablePreferences )
					{
						// Every setting goes under the Units category, keyed by the preference key
						// name, and its value is fetched through GetPreferenceDisplayText only
						// when the getter runs.
						_autoPilotSettings.Add( new AutoPilotEnvironmentSetting(
							category: "Units",
							key: preference.PreferenceKeyName,
							displayText: preference.PreferenceDisplayName,
							getter: () => { return this.GetPreferenceDisplayText( preference.PreferenceKeyName ); }
							) );
					}
				}

				return _autoPilotSettings;
			}
		}

		#region IHasAutoPilotEnvironmentSettings Members

		public bool TryCreateEnvironmentSettingList( string category, out IReadOnlyDictionary<string, string> settingsDisplayText )
		{
			return AutoPilotEnvironmentSettingHelper.TryCreateEnvironmentSettingList( category, AutoPilotSettings, out settingsDisplayText );
		}

		public bool TryGetEnvironmentSetting( string category, string key, out string value )
		{
			return AutoPilotEnvironmentSettingHelper.TryGetEnvironmentSetting( category, key, AutoPilotSettings, out value );
		}

		#endregion

		#endregion
	}
}
