/*
 * Keeps the lists of available and visible pane names and the name of the active pane. The active
 * pane is saved to user preferences under PreferencesKey and ActivePaneSubKey. The keyed
 * constructor loads settings at once, so its keys must pass the CheckParameter checks. Both
 * getters and setters for the lists copy them, so callers never share the internal lists. After
 * LoadSettings, the visible list matches the available list. The active pane is the stored name if
 * that name is still available, otherwise the first available pane.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    #region using

    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;

    #endregion

    public class RealTimePanes
    {
        private string _activePane;
        private List<string> _visiblePanes;
        private List<string> _availablePanes;

        /// <summary>
        /// The available list is stored by reference here, unlike the AvailablePanes setter, which
        /// copies it.
        /// </summary>
        public RealTimePanes(List<string> availablePanes, string preferencesKey, [Localizable(false)] string visiblePanesSubKey, [Localizable(false)] string activePaneSubKey)
        {
            CheckParameter.ForNull(availablePanes);
            _availablePanes = availablePanes;
            PreferencesKey = preferencesKey;
            VisiblePanesSubKey = visiblePanesSubKey;
            ActivePaneSubKey = activePaneSubKey;
            LoadSettings();
        }
    
        /// <summary>
        /// Leaves the keys and _activePane null; the keys must be set before LoadSettings or
        /// StoreSettings is called.
        /// </summary>
        public RealTimePanes()
        {
            _availablePanes = new List<string>();
            _visiblePanes = new List<string>();
        }

        public string PreferencesKey { get; set; }
        public string VisiblePanesSubKey { get; set; }
        public string ActivePaneSubKey { get; set; }

        public string ActivePane
        {
            get
            {
                return _activePane;
            }
            set
            {
                // The incoming value is checked before it is stored.
                CheckParameter.ForNullOrEmpty(value);
                _activePane = value;
            }
        }

        public List<string> VisiblePanes
        {
            // Returns a copy, so changing the returned list does not alter the visible panes.
            get { return new List<string>(_visiblePanes); }
            set
            {
                CheckParameter.ForNull(value);
                _visiblePanes = new List<string>(value);
            }
        }

        public List<string> AvailablePanes
        {
            get { return new List<string>(_availablePanes); }
            set
            {
                CheckParameter.ForNull(value);
                _availablePanes = new List<string>(value);
            }
        }

        public void LoadSettings()
        {
            CheckParameter.ForNullOrEmpty(PreferencesKey);
            CheckParameter.ForNullOrEmpty(VisiblePanesSubKey);
            CheckParameter.ForNullOrEmpty(PreferencesKey);

            // TEMP always use default
            _visiblePanes = new List<string>();

            // TEMP always use default if empty
            if (_visiblePanes.Count == 0)
            {
                // The visible list becomes a copy of the available panes, so later edits to one do
                // not affect the other.
                _visiblePanes = new List<string>(_availablePanes);
            }

            if (string.IsNullOrEmpty(ActivePaneSubKey))
            {
                _activePane = string.Empty;
            }
            else
            {
                // Falls back to an empty string when nothing is stored. Example: with available
                // panes [A, B] and a stored "C", the name is cleared below and the active pane
                // becomes A.
                _activePane = (string)Utils.MainApp.App.Prefs.GetUserSetting(PreferencesKey, ActivePaneSubKey, string.Empty);
                if (!string.IsNullOrEmpty(_activePane))
                {
                    // if stored active pane not available then set to default
                    if (!_availablePanes.Contains(_activePane))
                    {
                        _activePane = string.Empty;
                    }
                }
            }

            // if no active pane, then set to default value which is the first item in list
            if ((string.IsNullOrEmpty(_activePane)) && (_availablePanes.Count > 0))
            {
                // When no panes are available and nothing valid is stored, the active pane stays
                // empty.
                _activePane = _availablePanes[0];
            }
        }

        /// <summary>
        /// Only the active pane is written. Without an ActivePaneSubKey nothing is saved.
        /// </summary>
        public void StoreSettings()
        {
            CheckParameter.ForNullOrEmpty(PreferencesKey);
            CheckParameter.ForNullOrEmpty(VisiblePanesSubKey);
            CheckParameter.ForNullOrEmpty(PreferencesKey);

            if (!string.IsNullOrEmpty(ActivePaneSubKey))
            {
                Utils.MainApp.App.Prefs.SetUserSetting(PreferencesKey, ActivePaneSubKey, _activePane);
            }
        }
    }
}
