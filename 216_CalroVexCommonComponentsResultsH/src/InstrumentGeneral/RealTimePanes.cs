using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	/// <summary>
	/// Summary description for RealTimePane.
	/// </summary>
    public class RealTimePanes
	{
		/// <summary>
		/// Load order matters: the keys must be assigned before LoadSettings runs, because it
		/// checks them and reads preferences with them.
		/// </summary>
		public RealTimePanes(List<string> availablePanes, string preferencesKey, [Localizable(false)] string visiblePanesSubKey,
			[Localizable(false)] string activePaneSubKey)
		{
			// Save the available panes
			CheckParameter.ForNull(availablePanes, null);
			// The caller's list is stored as given, not copied, so changes the caller makes later
			// show up here; the AvailablePanes setter makes a copy instead.
			_availablePanes = availablePanes;

			// Save the settings keys
			PreferencesKey = preferencesKey;
			VisiblePanesSubKey = visiblePanesSubKey;
			ActivePaneSubKey = activePaneSubKey;

			// Load the settings
			LoadSettings();
		}

		/// <summary>
		/// Leaves the keys and the active pane null; set the keys before calling LoadSettings or
		/// StoreSettings, because both check them.
		/// </summary>
		public RealTimePanes()
		{
			_availablePanes = new List<string>();
			_visiblePanes = new List<string>();
		}
		public string PreferencesKey
		{
			get;
			set;
		}

		public string VisiblePanesSubKey
		{
			get;
			set;
		}

		public string ActivePaneSubKey
		{
			get;
			set;
		}

		public string ActivePane
		{
			get{return _activePane;}
            // The incoming value is checked before it is stored.
            set { CheckParameter.ForNullOrEmpty(value, null); _activePane = value; }
		}

		public List<string> VisiblePanes
		{
			// Returns a copy, so editing the returned list does not change the visible panes;
			// assign through the setter to change them.
			get{return new List<string>(_visiblePanes);}
            set { CheckParameter.ForNull(value, null);_visiblePanes = new List<string>(value); }
		}

		public List<string> AvailablePanes
		{
			get{return new List<string>(_availablePanes);}
            set { CheckParameter.ForNull(value, null);_availablePanes = new List<string>(value); }
		}

		public void LoadSettings()
		{
			// Store are parameters
			CheckParameter.ForNullOrEmpty(PreferencesKey, null);
			CheckParameter.ForNullOrEmpty(VisiblePanesSubKey, null);
			CheckParameter.ForNullOrEmpty(PreferencesKey, null);

			// Set the visible panes to be blank to start with
			_visiblePanes = new List<string>();

			// Always true, since the list was just emptied, so every available pane becomes
			// visible; no visible-pane list is read from preferences.
			if(_visiblePanes.Count == 0)
			{
				_visiblePanes = new List<string>(_availablePanes);
			}
			
			if(string.IsNullOrEmpty(ActivePaneSubKey))
			{
				_activePane = string.Empty;
			}
			else
			{
				// Load the active pane
				_activePane = (string)App.Prefs.GetUserSetting(PreferencesKey, ActivePaneSubKey, string.Empty);
				// A saved pane that is no longer among the available panes is dropped, so a stale
				// preference cannot select a missing pane.
				if(!string.IsNullOrEmpty(_activePane))
				{
					// Make sure the active pane is valid
					if(!_availablePanes.Contains(_activePane))
					{
						_activePane = string.Empty;
					}
				}
			}

			// Is it valid
			if(string.IsNullOrEmpty(_activePane))
			{
				// With no available panes the active pane stays empty; otherwise it falls back to
				// the first pane.
				if(_availablePanes.Count > 0)
				{
					_activePane = _availablePanes[0];
				}
			}
		}

		public void StoreSettings()
		{
			// Store are parameters
			CheckParameter.ForNullOrEmpty(PreferencesKey, null);
			CheckParameter.ForNullOrEmpty(VisiblePanesSubKey, null);
			CheckParameter.ForNullOrEmpty(PreferencesKey, null);

			// Only the active pane is saved; the visible panes are not written to preferences.
			if(!string.IsNullOrEmpty(ActivePaneSubKey))
			{
				// Store the active pane
				App.Prefs.SetUserSetting(PreferencesKey , ActivePaneSubKey, _activePane);
			}
		}

		private string _activePane;
        private List<string> _visiblePanes;
        private List<string> _availablePanes;
    }
}
