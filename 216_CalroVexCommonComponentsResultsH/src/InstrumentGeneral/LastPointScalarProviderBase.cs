/*
 * Base for providers that expose the last-point scalar bucket from RealTimeParameters while
 * tracking the running spreadsheet view of the application's online results document. Subclasses
 * supply the visible, default, available and alternative scalar lists. Document and view
 * notifications are marshalled to the UI thread and translated into DisplayedVariablesChanged and
 * CurrentZoneChanged. SetRunningView sets OnlineDoc before RunningView, and each property setter
 * moves its change handler from the old object to the new one. A static helper reads the variables
 * shown by the online spreadsheet for given zones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public abstract class LastPointScalarProviderBase : IScalarViewProvider, ILastPointScalarViewProvider
    {
        /// <summary>
        /// The spreadsheet view currently taking live data; its Events.OnChanged drives both events
        /// of this class.
        /// </summary>
        private IAppViewSettings _runningView;
        private IResultsDoc _onlineDoc;

        protected LastPointScalarProviderBase(RealTimeParameters parameters)
        {
            Parameters = parameters;
        }

        protected RealTimeParameters Parameters { get; set; }

        protected IAppViewSettings RunningView
        {
            get => _runningView;
            set
            {
                // Returning on the same instance keeps the handler from being attached twice and
                // avoids a DisplayedVariablesChanged when nothing changed.
                if (_runningView == value) return;

                if (_runningView != null)
                {
                    if (_runningView.HasDataProcedureSettings)
                    {
                        _runningView.Events.OnChanged -= ViewSettingsChanged;
                    }
                }

                _runningView = value;

                if (_runningView != null)
                {
                    _runningView.Events.OnChanged += ViewSettingsChanged;
                }

                // Raised for every real change, including to or from null, since the shown
                // variables depend on this view.
                OnDisplayedVariablesChanged();
            }
        }

        protected IResultsDoc OnlineDoc
        {
            get => _onlineDoc;
            set
            {
                // Same-instance guard as RunningView, so OnlineDocDocumentChanged is attached at
                // most once per assignment.
                if (_onlineDoc == value) return;
                if (_onlineDoc != null && _onlineDoc.Events != null)
                {
                    _onlineDoc.Events.OnChanged -= OnlineDocDocumentChanged;
                }
                _onlineDoc = value;
                if (_onlineDoc != null)
                {
                    _onlineDoc.Events.OnChanged += OnlineDocDocumentChanged;
                }
            }
        }

        /// <summary>
        /// Read through Parameters on each access, so a replaced Parameters is seen at once.
        /// </summary>
        public ScalarBucket Scalars => Parameters.LastPointBucket;

        public abstract ReadOnlyCollection<Guid> VisibleScalars { get; set; }

        public abstract ReadOnlyCollection<Guid> DefaultVisibleScalars { get; }

        public abstract bool CanChangeSelection { get; }

        public abstract ReadOnlyCollection<Guid> AvailableScalars { get; }

        public abstract ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars { get; }

        public event EventHandler DisplayedVariablesChanged;

        private void OnDisplayedVariablesChanged()
        {
            DisplayedVariablesChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CurrentZoneChanged;

        private void OnCurrentZoneChanged()
        {
            CurrentZoneChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Resolves the running view first so CurrentZoneChanged handlers query the view of the new
        /// zone; if the view itself changed, DisplayedVariablesChanged fires before
        /// CurrentZoneChanged.
        /// </summary>
        protected void ParametersCurrentZoneChanged(object sender, EventArgs e)
        {
            SetRunningView();
            OnCurrentZoneChanged();
        }

        protected void SetRunningView()
        {
            // If there is no online document or it is not an IResultsDoc, OnlineDoc and
            // RunningView keep their previous values.
            if (DocViewApp.OnlineDoc is IResultsDoc onlineDoc)
            {
                // Set first so document notifications, such as a newly added view, are followed
                // before the running view is read.
                OnlineDoc = onlineDoc;
                RunningView = onlineDoc.GetRunningView(AppViewType.Spreadsheet);
            }
        }

        private void ViewSettingsChanged(object sender, MultipleEventArgs e)
        {
            // Notifications may arrive off the UI thread; BeginInvokeForUI queues the work instead
            // of waiting, so listeners run on the UI thread but after the change.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ViewSettingsChangedDelegate(OnViewSettingsChanged), e);
            }
            else
            {
                OnViewSettingsChanged(e);
            }
        }

        private void OnViewSettingsChanged(MultipleEventArgs e)
        {
            // One notification can bundle several parts; each matching part raises its event, so
            // two DataProcedureSettings entries raise DisplayedVariablesChanged twice, and other
            // parts are ignored.
            for (var i = 0; i < e.Count; i++)
            {
                var settingsChangedEventArgs = e[i] as AppViewSettingsEventArgs;
                if (settingsChangedEventArgs != null)
                {
                    switch (settingsChangedEventArgs.Part)
                    {
                        case AppViewSettingsPart.DataProcedureSettings:
                            OnDisplayedVariablesChanged();
                            break;
                        case AppViewSettingsPart.DataSettings:
                            OnCurrentZoneChanged();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same UI-thread marshalling as ViewSettingsChanged.
        /// </summary>
        public void OnlineDocDocumentChanged(object sender, MultipleEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new DocumentChangedDelegate(OnlineDocumentChanged), e);
            }
            else
            {
                OnlineDocumentChanged(e);
            }
        }

        private void OnlineDocumentChanged(MultipleEventArgs e)
        {
            foreach (var args in e)
            {
                var eventArgs = args as AppDocViewAddedEventArgs;
                if (eventArgs != null)
                {
                    // A newly added view may be the running spreadsheet, so the running view is
                    // looked up again.
                    SetRunningView();
                }
                else
                {
                    var resultsDocOnlineStateChangedEventArgs = args as ResultsDocOnlineStateChangedEventArgs;
                    if (resultsDocOnlineStateChangedEventArgs != null)
                    {
                        if (!resultsDocOnlineStateChangedEventArgs.IsOnline)
                        {
                            // Going offline detaches the document handler only; RunningView keeps
                            // its last value and subscription.
                            OnlineDoc = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the variables shown in the last spreadsheet of the online document that covers
        /// any of zoneIds, without duplicates and in first-seen order; the list is empty when there
        /// is no results document, zoneIds is empty or no spreadsheet matches.
        /// </summary>
        public static List<Guid> GetVisibleVariablesFromActiveSpreadsheet(List<Guid> zoneIds)
        {
            CheckParameter.ForNull(zoneIds, null);

            var visibleVariables = new List<Guid>();
            var onlineDoc = DocViewApp.OnlineDoc;
            if (onlineDoc is IResultsDoc resultsDoc)
            {
                var zoneViewSettingsList = GetZoneViewSettingsList(zoneIds, onlineDoc);

                if (zoneViewSettingsList.Count > 0)
                {
                    List<Guid> displayVariables = null;
                    // Only the last matching view counts; for example, if views A and B both cover
                    // a zone, B's variables are returned.
                    var settings = zoneViewSettingsList[zoneViewSettingsList.Count - 1];

                    // Explicit displayed-variable settings win; otherwise a physical view listing
                    // zone variables builds them from the last zone of the results, and results
                    // with no zones give nothing.
                    if (settings.DataProcedureSettings is IAppViewVariableDataProcedureSettings variableSettings)
                        displayVariables = variableSettings.DisplayedVariables;
                    else if (settings.PhysicalView is IZoneVariableList)
                    {
                        var zoneIndex = resultsDoc.Results.Count - 1;
                        if (zoneIndex >= 0)
                        { 
                            var zone = resultsDoc.Results[zoneIndex];
                            displayVariables = (settings.PhysicalView as IZoneVariableList).BuildZoneVariables(zone);
                        }
                    }

                    if (displayVariables != null)
                    {
                        foreach (var var in displayVariables)
                        {
                            if (!visibleVariables.Contains(var)) visibleVariables.Add(var);
                        }
                    }
                }
            }

            return visibleVariables;
        }

        /// <summary>
        /// Keeps the spreadsheet order; a view is added once for each listed zone it contains, so
        /// it may appear several times, which only matters through the last entry.
        /// </summary>
        private static List<IAppViewSettings> GetZoneViewSettingsList(List<Guid> zoneIds, IAppDoc onlineDoc)
        {
            var zoneViewSettingsList = new List<IAppViewSettings>();
            if (zoneIds.Count > 0)
            {
                var spreadsheets = onlineDoc.GetViewsOfType((int)AppViewType.Spreadsheet);
                foreach (var view in spreadsheets)
                {
                    if (view.DataSettings is IAppViewZoneSettings settings)
                    {
                        foreach (var zone in zoneIds)
                        {
                            if (settings.ContainsZone(zone))
                            {
                                zoneViewSettingsList.Add(view);
                            }
                        }
                    }
                }
            }
            return zoneViewSettingsList;
        }

        private delegate void DocumentChangedDelegate(MultipleEventArgs e);

        private delegate void ViewSettingsChangedDelegate(MultipleEventArgs e);

        private static IDocViewApp DocViewApp
        {
            get
            {
                // Fails through CheckParameter.ForAsFailure when the application is not an
                // IDocViewApp, rather than returning null.
                var app = App as IDocViewApp;
                CheckParameter.ForAsFailure(app, "app as IDocViewApp");

                return app;
            }
        }
    }
}
