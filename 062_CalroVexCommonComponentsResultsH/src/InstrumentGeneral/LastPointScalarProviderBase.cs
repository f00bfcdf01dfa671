/*
 * Exposes the last-point scalar bucket of a set of real-time parameters and keeps track of the
 * online results document and its running sheet view. The provider subscribes to change events on
 * both, moves their handling onto the UI thread, and turns them into two simpler events,
 * DisplayedVariablesChanged and CurrentZoneChanged, for its own listeners. Tracking begins only
 * once SetRunningView runs, because the constructor just stores the parameters. The static helpers
 * compute default and visible variable lists for a set of zone IDs from whatever document is
 * currently online.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
  public abstract class LastPointScalarProviderBase : IScalarViewProvider, ILastPointScalarViewProvider
  {
    private IAppViewSettings _runningView;
    private IResultsDoc _onlineDoc;


    protected LastPointScalarProviderBase(RealTimeParameters parameters)
    {
      Parameters = parameters;

    }

    #region "Properties"

    #region Abstract

    /// <summary>
    /// The list of scalars which should be displayed from this provider.
    /// </summary>
    public abstract ReadOnlyCollection<Guid> VisibleScalars { get; set; }

    /// <summary>
    /// The list of scalars which should be displayed by default for the current provider.
    /// </summary>
    public abstract ReadOnlyCollection<Guid> DefaultVisibleScalars { get; }

    /// <summary>
    /// The flag indicating whether the user may change the selection of scalars to be displayed through the UI.
    /// </summary>
    public abstract bool CanChangeSelection { get; }

    /// <summary>
    /// The list of scalars which are available to be seen.
    /// </summary>
    public abstract ReadOnlyCollection<Guid> AvailableScalars { get; }

    public abstract ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars { get; }



    #endregion

    /// <summary>
    /// Assigned in the constructor and read by Scalars to reach the last-point bucket.
    /// </summary>
    protected RealTimeParameters Parameters { get; set; }
    /// <summary>
    /// The view selections which are constraining the lists.
    /// </summary>
    protected IAppViewSettings RunningView
    {
      get { return _runningView; }
      // The old view is unsubscribed before it is replaced, so a view that is no longer running
      // cannot raise further notifications. Any change of reference, including to null, raises
      // DisplayedVariablesChanged.
      set
      {
        if (!ReferenceEquals(_runningView, value))
        {
          // deregister if needed
          if (_runningView != null)
          {
            _runningView.Events.OnChanged -= ViewSettingsChanged;

          }
          // set
          _runningView = value;
          // register
          if (_runningView != null)
          {
            _runningView.Events.OnChanged += ViewSettingsChanged;
          }

          // raise
          OnDisplayedVariablesChanged();

        }
      }
    }

    protected IResultsDoc OnlineDoc
    {
      get { return _onlineDoc; }
      // Swapping documents moves the change subscription from the old document to the new one and
      // raises no event of its own. The old document is unsubscribed only when its Events object
      // still exists.
      set
      {
        if (!ReferenceEquals(_onlineDoc, value))
        {

          // remove if needed
          if (_onlineDoc != null && _onlineDoc.Events != null)
          {
            _onlineDoc.Events.OnChanged -= OnlineDocDocumentChanged;
          }

          //set
          _onlineDoc = value;

          //reg
          if (_onlineDoc != null)
          {
            _onlineDoc.Events.OnChanged += OnlineDocDocumentChanged;
          }




        }
      }
    }
    #endregion
    #region "Methods"

    public ScalarBucket Scalars
    {
      // Reads through Parameters on every call, so it reflects whichever bucket the parameters
      // currently hold.
      get { return Parameters.LastPointBucket; }
    }

    #endregion

    #region IOnlineScalarContext Members

    /// <summary>
    /// event to indicate the list of variables to display has changed
    /// </summary>
    public event EventHandler DisplayedVariablesChanged;

    private void OnDisplayedVariablesChanged()
    {
      // Copying the delegate to a local first means the null check and the call use the same
      // handler list, even if a listener unsubscribes in between.
      EventHandler handler = DisplayedVariablesChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }


    /// <summary>
    /// indicates the zone has been changed
    /// </summary>
    public event EventHandler CurrentZoneChanged;

    private void OnCurrentZoneChanged()
    {
      EventHandler handler = CurrentZoneChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// handles current zone changed notification
    /// </summary>
    protected void ParametersCurrentZoneChanged(object sender, EventArgs e)
    {
      // The running view is refreshed before the event is raised, so listeners reacting to the
      // zone change already see the new view.
      SetRunningView();
      OnCurrentZoneChanged();
    }


    protected void SetRunningView()
    {
      // When the online document is missing or is not a results document, nothing changes and the
      // previously tracked document and view are kept.
      IResultsDoc doc = DocViewApp.OnlineDoc as IResultsDoc;
      if (doc != null)
      {
        OnlineDoc = doc;
        RunningView = doc.GetRunningView(AppViewType.Sheet);
      }

    }

    /// <summary>
    /// registers variable list changed
    /// </summary>
    private void ViewSettingsChanged(object sender, MultipleEventArgs e)
    {
      if (MainApp.App.InvokeRequiredForUI)
      {
        // Off the UI thread the work is queued asynchronously and the handler returns, so
        // OnViewSettingsChanged runs exactly once, on the UI thread, with e as its only argument.
        MainApp.App.BeginInvokeForUI(new ViewSettingsChangedDelegate(OnViewSettingsChanged), new object[] { e });
        return;
      }


      OnViewSettingsChanged(e);






    }
    private void OnViewSettingsChanged(MultipleEventArgs e)
    {

      // Every view-settings entry in the batch raises its own event: DataProcedure parts signal a
      // change in displayed variables, Data parts signal a zone change, and other parts are
      // ignored. A batch with two DataProcedure entries therefore raises DisplayedVariablesChanged
      // twice.
      for (int i = 0; i < e.Count; i++)
      {
        AppViewSettingsEventArgs args = e[i] as AppViewSettingsEventArgs;
        if (args != null)
        {
          switch (args.Part)
          {
            case AppViewSettingsPart.DataProcedure:
              OnDisplayedVariablesChanged();
              break;

            case AppViewSettingsPart.Data:
              OnCurrentZoneChanged();
              break;

          }
        }

      }

    }

    public void OnlineDocDocumentChanged(object sender, MultipleEventArgs e)
    {
      if (MainApp.App.InvokeRequiredForUI)
      {
        // Follows the same UI-thread marshalling as ViewSettingsChanged.
        MainApp.App.BeginInvokeForUI(new DocumentChangedDelegate(OnlineDocumentChanged), new object[] { e });
        return;
      }

      OnlineDocumentChanged(e);


    }

    private void OnlineDocumentChanged(MultipleEventArgs e)
    {
      foreach (SingleEventArgs args in e)
      {
        AppDocViewAddedEventArgs view = args as AppDocViewAddedEventArgs;
        if (view != null)
        {
          // A newly added view may be the running sheet view, so the document and view are looked
          // up again.
          SetRunningView();
        }
        else
        {
          var online = args as ResultsDocOnlineStateChangedEventArgs;
          if (online != null)
          {
            // Going offline drops the document subscription through the OnlineDoc setter.
            // RunningView is left as it is, and going online is not handled here.
            if (!online.IsOnline)
            {
              OnlineDoc = null;

            }
          }
        }

      }


    }

    /// <summary>
    /// returns the default variables based on the current zone
    /// </summary>
    public static List<Guid> GetDefaultSpreadsheetVariables(List<Guid> zoneIds)
    {

      // Returns an empty list when there is no online results document or it has no results.
      IResultsDoc doc = DocViewApp.OnlineDoc as IResultsDoc;
      if (doc != null)
      {
        IResultsFile resultsFile = doc.Results;
        if (resultsFile != null)
        {
          List<Guid> result = new List<Guid>();
          HashSet<Guid> resultHashSet = new HashSet<Guid>();
          foreach (Guid zoneID in zoneIds)
          {

            IResultsZone zone = resultsFile.GetZone(zoneID);

            if (zone != null)
            {
              // include spreadsheet ids
              foreach (Guid id in zone.Matrix.GetDefaultSpreadsheetVariables())
              {
                // The HashSet removes duplicates while the list keeps first-seen order; zones
                // returning [x, y] and [y, z] give [x, y, z]. Zone IDs that are not found are
                // skipped.
                if (resultHashSet.Add(id))
                {
                  result.Add(id);

                }
              }
            }
          }

          return result;
        }
      }

      return new List<Guid>();
    }


    /// <summary>
    /// gets visible varoiables which are based on the active spreadsheet view, if any exists
    /// </summary>
    public static List<Guid> GetVisibleVariablesFromActiveSpreadsheet(List<Guid> zoneIds)
    {
      // zoneIds is checked for null before anything else.
      CheckParameter.ForNull(zoneIds);
      List<Guid> result = new List<Guid>();

      // visible variables are those reflected in the manual control view
      IAppDoc doc = DocViewApp.OnlineDoc;
      IResultsDoc rtDoc = doc as IResultsDoc;
      if (rtDoc != null)
      {
        List<IAppViewSettings> viewSettings = GetZoneViewSettingsList(zoneIds, doc);

        if (viewSettings.Count > 0)
        {
          List<Guid> ids = null;
          // When several sheet views match, the last one in the list is used.
          IAppViewSettings viewSetting = viewSettings[viewSettings.Count - 1];

          var variableSettings = viewSetting.DataProcedureSettings as IAppViewVariableDataProcedureSettings;
          // Displayed variables come from a variable data procedure when the view has one.
          // Otherwise, if the physical view can build a zone variable list, it is built from the
          // last zone in the results; with no zones, ids stays null and the result is empty.
          if (variableSettings != null)
            ids = variableSettings.DisplayedVariables;
          else if (viewSetting.PhysicalView is IZoneVariableList)
          {
            // display setting should update accordingly
            int index = rtDoc.Results.Count - 1;
            if (index >= 0)
            {
              IResultsZone zone = rtDoc.Results[index];
              ids = ((IZoneVariableList)viewSetting.PhysicalView).BuildZoneVariables(zone);
            }
          }
          if (ids != null)
          {
            foreach (Guid id in ids)
            {
              // Removes duplicates while keeping the view's order.
              if (!result.Contains(id))
                result.Add(id);
            }
          }

        }

      }

      return result;
    }

    /// <summary>
    /// gets any view settings associated with the zones
    /// </summary>
    private static List<IAppViewSettings> GetZoneViewSettingsList(List<Guid> zoneIds, IAppDoc onlineDoc)
    {
      var viewSettings = new List<IAppViewSettings>();

      // An empty zoneIds list returns an empty list without querying the document.
      if (zoneIds.Count > 0)
      {

        List<IAppViewSettings> zoneViews = onlineDoc.GetViewsOfType((int)AppViewType.Sheet);

        foreach (IAppViewSettings setting in zoneViews)
        {
          IAppViewZoneSettings dataSetting = setting.DataSettings as IAppViewZoneSettings;
          if (dataSetting != null)
          {
            foreach (Guid zoneId in zoneIds)
            {
              // A view is added once per requested zone it contains, so a view holding two of the
              // zones appears twice. Callers only read the last entry, so this does not affect
              // them.
              if (dataSetting.ContainsZone(zoneId))
              {
                viewSettings.Add(setting);
              }
            }


          }
        }

      }

      return viewSettings;
    }

    private static IDocViewApp DocViewApp
    {
      get
      {
        // The cast result is passed to CheckParameter.ForAsFailure before it is returned.
        var result = MainApp.App as IDocViewApp;
        CheckParameter.ForAsFailure(result, "app as IDocViewApp");
        return result;
      }
    }

    #endregion

    #region Nested type: DocumentChangedDelegate

    /// <summary>
    /// Matches OnlineDocumentChanged so it can be passed to BeginInvokeForUI.
    /// </summary>
    private delegate void DocumentChangedDelegate(MultipleEventArgs e);

    #endregion
    #region Nested type: ViewSettingsChangedDelegate

    private delegate void ViewSettingsChangedDelegate(MultipleEventArgs e);

    #endregion
  }
}
