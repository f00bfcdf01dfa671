/*
 * Static entry points for calibration work on Ares G2 family instruments. The CanDo* predicates
 * check the instrument's state and the zones in the active results document to decide whether a
 * calibration view may be offered, and the matching Do* methods add or reuse a view tab on that
 * document and make it active. Calibration files are loaded and saved through wrapped file
 * dialogs. When the instrument is online, a PutAresCalBox follows the load or save. Most
 * single-program actions show an OK/Cancel prompt and, on OK, run a named script through DoScript.
 * Every modal dialog gets a lambda that fetches its default result from the modal-dialog provider
 * locator singleton.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.CommonComponents.TartUI.Forms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.TartUI
{
  /// <summary>
  /// Holds only static members and keeps no state between calls. Everything a method needs comes
  /// from its instrument, document and parent form arguments.
  /// </summary>
  public class AresCalFactory
  {
    /// <summary>
    /// Two description/pattern pairs separated by '|'. The first limits the list to .tart files and
    /// the second shows all files. Both the load and the save dialogs use it.
    /// </summary>
    private const string filterStr = "Ares Calibration files (*.tart)|*.tart|All Files(*.*)|*.*";

    #region ViewFactory Query & Require
    /// <summary>
    /// Returns false at once when the document is not an IResultsDoc, because the as-cast yields
    /// null. Otherwise the check on the results is left to TartCalFactory.
    /// </summary>
    public static bool CanDoFilterCalCalc( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      return resultsDoc != null && TartCalFactory.CanDoFilterCalCalc( instr, resultsDoc.Results );
    }

    /// <summary>
    /// Acts only when the user level compares at or below Supervisor, and does nothing for any
    /// other level. Each call adds a new tab without searching doc.Views for one of the same type.
    /// </summary>
    public static void DoFilterCalCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      if ( instr.UserLevel <= UserLevels.Supervisor )
      {
        IAppViewSettings tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.FilterCalCalc );
        // The view is added to the document before it is made active, so ActiveView is set to a
        // view the document already holds.
        doc.AddView( tab );
        doc.ActiveView = tab;
      }
    }

    /// <summary>
    /// Same shape as CanDoFilterCalCalc: it needs a results document and leaves the zone check to
    /// TartCalFactory.
    /// </summary>
    public static bool CanDoADGainCalCalc( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      return resultsDoc != null && TartCalFactory.CanDoADGainCalCalc( instr, resultsDoc.Results );
    }

    /// <summary>
    /// Same user-level gate and always-new-tab behaviour as DoFilterCalCalc, for the A/D gain
    /// calculation view.
    /// </summary>
    public static void DoADGainCalCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      if ( instr.UserLevel <= UserLevels.Supervisor )
      {
        IAppViewSettings tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.ADGainCalCalc );
        doc.AddView( tab );
        doc.ActiveView = tab;
      }
    }

    /// <summary>
    /// Gates run in order: the instrument must be an AresG2Instrument, online, master and able to
    /// service-calibrate, and the document must be a results document. Any failed gate returns
    /// false before the zones are scanned.
    /// </summary>
    public static bool CanDoPhaseCalCalc( IInstrument instr, IAppDoc doc, bool ospFlag )
    {
      // First check the instrument
      if ( ! ( instr is AresG2Instrument ) )
        return false;

      var ares = instr as AresG2Instrument;
      // Both conditions are required. An online instrument that is not master is rejected the same
      // way as an offline one.
      if ( ! ares.IsOnline || ! ares.IsMaster )
        return false;

      if ( ! ares.CanServiceCalibrate )
        return false;

      // Next, Check doc type (filename) and contents
      // There must be a phase FRST zone that sent force data
      IResultsDoc resultsDoc = doc as IResultsDoc;
      if ( resultsDoc == null )
        return false;

      int phaseCalCount = 0;
      IResultsFile results = resultsDoc.Results;
      // ospFlag picks which pair to count. When false, it counts CalibrateFirstRun zones with ramp
      // type 9. When true, it counts OspCalibration zones with ramp type 7. Zones of any other
      // procedure type are ignored in both branches.
      if ( !ospFlag )
      {
        foreach ( IResultsZone zone in results )
        {
          if ( zone.ProcedureType == ProcedureType.CalibrateFirstRun )
          {
            if ( zone.RampType == 9 ) // Phase Zone
              phaseCalCount++;
          }
        }
      }
      else
      {
        foreach ( IResultsZone zone in results )
        {
          if ( zone.ProcedureType == ProcedureType.OspCalibration )
          {
            if ( zone.RampType == 7 ) // Phase Zone
              phaseCalCount++;
          }
        }
      }
      // Exactly one matching zone is required. For example, two CalibrateFirstRun zones with ramp
      // type 9 give a count of 2 and return false, and so does a file with none.
      return ( phaseCalCount == 1 );
    }

    /// <summary>
    /// Uses the same instrument and document gates as CanDoPhaseCalCalc, but counts only
    /// ForceLoadTestZeroFRST zones with ramp type 9. Again, exactly one match is needed.
    /// </summary>
    public static bool CanDoOspForcePosCal( IInstrument instr, IAppDoc doc )
    {
      // First check the instrument
      if ( ! ( instr is AresG2Instrument ) )
        return false;

      var ares = instr as AresG2Instrument;
      if ( ! ares.IsOnline || ! ares.IsMaster )
        return false;

      if ( ! ares.CanServiceCalibrate )
        return false;

      // Next, Check doc type (filename) and contents
      // There must be a phase FRST zone that sent force data
      IResultsDoc resultsDoc = doc as IResultsDoc;
      if ( resultsDoc == null )
        return false;

      int phaseCalCount = 0;

      IResultsFile results = resultsDoc.Results;

      foreach ( IResultsZone zone in results )
      {
        if ( zone.ProcedureType == ProcedureType.ForceLoadTestZeroFRST )
        {
          if ( zone.RampType == 9 ) // Phase Zone
            phaseCalCount++;
        }
      }

      return ( phaseCalCount == 1 );
    }

    /// <summary>
    /// Has no user-level gate. It reuses an existing OSP accommodation calibration tab if the
    /// document has one, creates one otherwise, and then activates it.
    /// </summary>
    public static void DoOspForcePosCal( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      ResultsFileAresG2 aresResults = resultsDoc.Results as ResultsFileAresG2;

      IAppViewSettings tab = null;
      // The loop does not break, so if several views share the type, the last one in doc.Views is
      // the one reused.
      foreach ( IAppViewSettings view in doc.Views )
      {
        // View.Type is an int, so the enum value is cast for the comparison.
        if ( view.Type == (int) AppViewType.Analysis_OSPAccomodationCalCalibration )
          tab = view;
      }

      if ( null == tab )
      {
        tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.Analysis_OSPAccomodationCalCalibration );
        doc.AddView( tab );
      }

      // Runs in both branches, so a second request just brings the existing tab to the front
      // instead of adding a duplicate.
      doc.ActiveView = tab;
    }



    /// <summary>
    /// Same instrument and document gates as the other checks, but it counts ForceReadFRST zones
    /// with ramp type 1.
    /// </summary>
    public static bool CanDoDMAForcePosCal( IInstrument instr, IAppDoc doc )
    {
      // First check the instrument
      if ( ! ( instr is AresG2Instrument ) )
        return false;

      var ares = instr as AresG2Instrument;
      if ( ! ares.IsOnline || ! ares.IsMaster )
        return false;

      if ( ! ares.CanServiceCalibrate )
        return false;

      // Next, Check doc type (filename) and contents
      // There must be a phase FRST zone that sent force data
      IResultsDoc resultsDoc = doc as IResultsDoc;
      if ( resultsDoc == null )
        return false;

      int phaseCalCount = 0;

      IResultsFile results = resultsDoc.Results;

      foreach ( IResultsZone zone in results )
      {
        if ( zone.ProcedureType == ProcedureType.ForceReadFRST )
        {
          if ( zone.RampType == 1 ) // Steady State Zone
            phaseCalCount++;
        }
      }

      // Needs at least two matching zones, unlike the exactly-one rule of the phase checks. Three
      // steady-state zones return true and a single one returns false.
      return ( phaseCalCount >= 2 );
    }

    /// <summary>
    /// Finds or creates the DMA force calibration tab in the same way as DoOspForcePosCal, with no
    /// user-level gate.
    /// </summary>
    public static void DoDMAForcePosAnalysis( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      ResultsFileAresG2 aresResults = resultsDoc.Results as ResultsFileAresG2;

      IAppViewSettings tab = null;
      foreach ( IAppViewSettings view in doc.Views )
      {
        if ( view.Type == (int) AppViewType.Analysis_DMAForceCalibration )
          tab = view;
      }

      if ( null == tab )
      {
        tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.Analysis_DMAForceCalibration );
        doc.AddView( tab );
      }

      doc.ActiveView = tab;
    }

    /// <summary>
    /// Same gates as the other checks. It counts CalibrateFirstRun zones with ramp type 24, and one
    /// or more is enough.
    /// </summary>
    public static bool CanDoDMAInertiaPhaseCal( IInstrument instr, IAppDoc doc )
    {
      // First check the instrument
      if ( ! ( instr is AresG2Instrument ) )
        return false;

      var ares = instr as AresG2Instrument;
      if ( ! ares.IsOnline || ! ares.IsMaster )
        return false;

      if ( ! ares.CanServiceCalibrate )
        return false;

      // Next, Check doc type (filename) and contents
      // There must be a phase FRST zone that sent force data
      IResultsDoc resultsDoc = doc as IResultsDoc;
      if ( resultsDoc == null )
        return false;

      int phaseCalCount = 0;

      IResultsFile results = resultsDoc.Results;

      foreach ( IResultsZone zone in results )
      {
        if ( zone.ProcedureType == ProcedureType.CalibrateFirstRun )
        {
          if ( zone.RampType == 24 ) // DMA Inertia Phase Zone
            phaseCalCount++;
        }
      }

      return ( phaseCalCount >= 1 );
    }

    /// <summary>
    /// Find-or-create activation of the DMA inertia phase calibration tab, following the same
    /// pattern as DoDMAForcePosAnalysis.
    /// </summary>
    public static void DoDMAInertiaPhaseCal( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      ResultsFileAresG2 aresResults = resultsDoc.Results as ResultsFileAresG2;

      IAppViewSettings tab = null;
      foreach ( IAppViewSettings view in doc.Views )
      {
        if ( view.Type == (int) AppViewType.CalibrateDMAInertiaPhase )
          tab = view;
      }

      if ( null == tab )
      {
        tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.CalibrateDMAInertiaPhase );
        doc.AddView( tab );
      }

      doc.ActiveView = tab;
    }

    /// <summary>
    /// Below Supervisor level nothing happens. Otherwise the spline or non-spline phase-lag tab
    /// type is chosen from the instrument, and a tab of that type is reused or added.
    /// </summary>
    public static void DoPhaseCalCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      ResultsFileAresG2 aresResults = resultsDoc.Results as ResultsFileAresG2;
      if ( instr.UserLevel <= UserLevels.Supervisor )
      {
        bool hasSplineCal = SplinePhaseCalTab.SupportsSplineCal( instr );
        // SupportsSplineCal decides the type. An instrument that supports spline calibration gets
        // PhaseLagCalCalcSpline and any other gets PhaseLagCalCalc, so the search below only
        // matches tabs of the chosen type.
        AppViewType tabType = SplinePhaseCalTab.SupportsSplineCal( instr ) ? AppViewType.PhaseLagCalCalcSpline : AppViewType.PhaseLagCalCalc;

        IAppViewSettings tab = null;
        foreach ( IAppViewSettings view in doc.Views )
        {
          if ( view.Type == (int) tabType )
            tab = view;
        }

        // if the tab isn't there then add it
        if ( null == tab )
        {
          tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( tabType );
          doc.AddView( tab );
        }

        doc.ActiveView = tab;
      }
    }

    /// <summary>
    /// Opens only the spline OSP phase-lag tab. It acts only when the user level passes and
    /// SplineCal support is reported. If either check fails, no tab is added and no message is
    /// shown.
    /// </summary>
    public static void DoOSPPhaseCalCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      ResultsFileAresG2 aresResults = resultsDoc.Results as ResultsFileAresG2;

      bool hasSplineCal = OspPhaseCalTab.SupportsSplineCal( instr );
      if ( instr.UserLevel <= UserLevels.Supervisor && hasSplineCal )
      {
        AppViewType tabType = AppViewType.OSPPhaseLagCalCalcSpline;

        IAppViewSettings tab = null;
        foreach ( IAppViewSettings view in doc.Views )
        {
          if ( view.Type == (int) tabType )
            tab = view;
        }

        // if the tab isn't there then add it
        if ( null == tab )
        {
          tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( tabType );
          doc.AddView( tab );
        }

        doc.ActiveView = tab;
      }
    }

    #endregion ViewFactory Query & Require

    #region InstrAccess Methods
    // Factory Methods Retrieve and Save Calibration Files
    public static void LoadAresCalFile( IInstrument instr )
    {
      // The instrument is taken as an AresG2Instrument, whose InstrumentFile seeds the dialog's
      // file name and default extension.
      AresG2Instrument ares = instr as AresG2Instrument;

      string calFile = ares.InstrumentFile;
      // GetExtension includes the dot: for a path ending "unit.tart" it returns ".tart", and for a
      // name without an extension it returns an empty string.
      string ext = System.IO.Path.GetExtension( calFile );

      // The wrapper's ShowDialog takes three delegates. The first configures the dialog, the
      // second maps the closed dialog to the chosen FileName, and the third supplies a default
      // result and path through the provider. It returns both the result and the path as a tuple.
      using ( var wrap = DialogWrapper.CreateFromCommonDialog( new System.Windows.Forms.OpenFileDialog() ) )
      {
        (DialogResult res, string newPath) = wrap.ShowDialog( dlg =>
        {
          dlg.Title = Properties.Resources.AresCalFactory_LoadAresCalFile_Load_Ares_Calibration;
          dlg.FileName = calFile;
          dlg.DefaultExt = ext;
          dlg.Filter = filterStr;
          dlg.FilterIndex = 0;
        },
          ( result, dlg ) => dlg.FileName,
          () =>
          {
            // Passes the current file name to the default-result provider, so a run without a live
            // dialog still gets a path for the load.
            return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForLoadAresCalFile( calFile );
          } );

        // Only DialogResult.OK leads to loading. Any other result leaves the instrument's
        // calibration untouched.
        if ( res == DialogResult.OK )
        {
          // Do the work
          ares.SuperTart.LoadCalFile( newPath );

          // if the instrument is on line then prompt about putting the data
          if ( ares.IsOnline )
          {
            // PutAresCalBox is opened in backup/restore mode after the file has been loaded. It is
            // shown only while the instrument is online, and its result is not examined here.
            using ( var curForm = DialogWrapper.CreateFromForm( new PutAresCalBox( ares, CalModeTypes.CalModeBackupRestore ) ) )
            {
              curForm.ShowDialog( () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBox() );
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirrors LoadAresCalFile, with a SaveFileDialog and its own default provider prompt.
    /// </summary>
    public static void SaveAresCalFile( IInstrument instr )
    {
      AresG2Instrument ares = instr as AresG2Instrument;

      string calFile = ares.InstrumentFile;
      string ext = System.IO.Path.GetExtension( calFile );

      using ( var wrap = DialogWrapper.CreateFromCommonDialog( new System.Windows.Forms.SaveFileDialog() ) )
      {
        (DialogResult res, string newPath) = wrap.ShowDialog( dlg =>
        {
          dlg.Title = Properties.Resources.AresCalFactory_SaveAresCalFile_Save_Ares_Calibration;
          dlg.FileName = calFile;
          dlg.DefaultExt = ext;
          dlg.Filter = filterStr;
          dlg.FilterIndex = 0;
        },
        ( result, dlg ) => dlg.FileName,
        () =>
        {
          return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForSaveAresCalFile( calFile );
        } );

        // Save the tart file
        if ( res == DialogResult.OK )
        {
          // if the instrument is on line then prompt about putting the data
          if ( ares.IsOnline )
          {
            using ( var curForm = DialogWrapper.CreateFromForm( new PutAresCalBox( ares, CalModeTypes.CalModeOnline ) ) )
            {
              curForm.ShowDialog( () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBoxSave() );
            }
          }

          // Do the work
          ares.SuperTart.SaveCalFile( newPath );
        }
      }
    }

    // Generic Scripting Front-ends with Prompts
    public static void DoScript( [Localizable( false )] string progName, AresG2Instrument ares )
    {
      // Convenience overload that runs the script with TocDef.toBase as the active calibration
      // TocDef.
      DoScript( progName, ares, TocDef.toBase );
    }

    /// <summary>
    /// Sets ActiveCalTD only when GeneralScalars is AresTartScalars. Any other scalars type runs
    /// the script without that setting.
    /// </summary>
    public static void DoScript( [Localizable( false )] string progName, AresG2Instrument ares, TocDef logTD )
    {
      if ( ares.GeneralScalars is AresTartScalars )
        ( ares.GeneralScalars as AresTartScalars ).ActiveCalTD = logTD;

      // Each call builds a fresh AresG2CodeWrapper for the instrument and hands it the program
      // name.
      AresG2CodeWrapper acw = new AresG2CodeWrapper( ares );
      acw.DoScript( progName );
    }

    /// <summary>
    /// Prefixes the title with the instrument name and a colon. For example, name "Unit A" and root
    /// "Filter" give "Unit A : Filter".
    /// </summary>
    internal static string buildTitle( AresG2Instrument ares, string rootTitle )
    {
      return ares.TartUI.InstrumentName + " : " + rootTitle;
    }

    #region Single Programs with Prompts

    /// <summary>
    /// Shows TempOffsetForm modally over parentForm. No script runs here, and the form's result is
    /// not used afterwards.
    /// </summary>
    public static void DoTempOffset( Form parentForm, AresG2Instrument ares )
    {
      using ( var wrap = DialogWrapper.CreateFromForm( new TempOffsetForm( ares ) ) )
      {
        wrap.ShowDialog( parentForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoTempOffset() );
      }
    }

    /// <summary>
    /// The OK/Cancel prompt guards the script: OK runs "ImpairMapCal" and Cancel does nothing.
    /// </summary>
    public static void DoImpairments( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalImpairmentsTitle ), Properties.Resources.AresCalImpairmentsPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalImpairments() ) == DialogResult.OK )
        DoScript( "ImpairMapCal", ares );
    }

    /// <summary>
    /// Same prompt-then-script pattern, running "DSPCal".
    /// </summary>
    public static void DoDSPCal( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalDSPTitle ), Properties.Resources.AresCalDSPPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalDSP() ) == DialogResult.OK )
        DoScript( "DSPCal", ares );
    }

    /// <summary>
    /// This title is used as it is, without buildTitle, so it carries no instrument-name prefix. OK
    /// runs "MotorMapCal".
    /// </summary>
    public static void DoMotorMap( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalMotorMapTitle, Properties.Resources.AresCalMotorMapPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorMap() ) == DialogResult.OK )
        DoScript( "MotorMapCal", ares );
    }

    /// <summary>
    /// Dispatches on instrument type: RSAG2 goes to the three-point-bending path, and every other
    /// type goes to the torsion path.
    /// </summary>
    public static void DoSteelCal( Form parentForm, AresG2Instrument ares )
    {
      if ( ares.InstrumentType == InstrumentType.RSAG2 )
        DoSteelCalRSA( parentForm, ares );
      else
        DoSteelCalAres( parentForm, ares );
    }

    /// <summary>
    /// A torsion fixture that is not rectangular leads to no prompt, no message and no script. Any
    /// non-torsion geometry gets the bad-geometry warning instead.
    /// </summary>
    public static void DoSteelCalAres( Form parentForm, AresG2Instrument ares )
    {
      if ( ares.GeometryManager.SelectedGeometry is TorsionFixture geom )
      {
        if ( geom.IsRectangular )
        {
          if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalPhaseTitle ), Properties.Resources.AresCalPhasePrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalPhase() ) == DialogResult.OK )
          {
            // The selected geometry is sent to the instrument before "SteelCal" starts, and only
            // after the user has confirmed with OK.
            ares.SendGeometry( geom );
            DoScript( "SteelCal", ares );
          }
        }
      }
      else
      {
        TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalPhaseTitle ), Properties.Resources.AresCalPhaseBadGeomAres, MessageBoxIcon.Warning );
      }

    }

    /// <summary>
    /// RSA variant: the selected geometry must be a ThreePointBendingFixture. It has no further
    /// shape check, and the RSA prompt comes from its own default provider.
    /// </summary>
    public static void DoSteelCalRSA( Form parentForm, AresG2Instrument ares )
    {
      if ( ares.GeometryManager.SelectedGeometry is ThreePointBendingFixture geom )
      {
        if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalPhaseTitle ), Properties.Resources.AresCalPhasePrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalPhaseRSA() ) == DialogResult.OK )
        {
          ares.SendGeometry( geom );
          DoScript( "SteelCal", ares );
        }
      }
      else
        TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalPhaseTitle ), Properties.Resources.AresCalPhaseBadGeomRSA, MessageBoxIcon.Warning );
    }

    /// <summary>
    /// OK on the filter prompt runs "FilterCal".
    /// </summary>
    public static void DoFilterCal( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalFilterTitle ), Properties.Resources.AresCalFilterPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalFilter() ) == DialogResult.OK )
        DoScript( "FilterCal", ares );
    }

    /// <summary>
    /// OSP variant with its own title, prompt and default provider. OK runs "FilterCalOsp".
    /// </summary>
    public static void DoFilterCalOSP( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalFilterOSPTitle ), Properties.Resources.AresCalFilterOSPPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalFilterOSP() ) == DialogResult.OK )
        DoScript( "FilterCalOsp", ares );
    }

    /// <summary>
    /// OK runs "CalibrateNormPosOutput" after the OSP normal-position prompt.
    /// </summary>
    public static void DoOSPNormalPositionCal( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalOSPNormalPositionTitle ), Properties.Resources.AresCalOSPNormalPositionPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalOSPNormalPosition() ) == DialogResult.OK )
        DoScript( "CalibrateNormPosOutput", ares );
    }

    /// <summary>
    /// The prompt text depends on instrument type: RSAG2 and DMA each get their own, and any other
    /// type gets the Ares text. The title and the default provider are shared.
    /// </summary>
    public static void DoADGainCal( Form parentForm, AresG2Instrument ares )
    {
      string prompt;

      if ( ares.InstrumentType == InstrumentType.RSAG2 )
        prompt = Properties.Resources.AresCalADGainPromptRSA;
      else if ( ares.InstrumentType == InstrumentType.DMA )
        prompt = Properties.Resources.AresCalADGainPromptDMA;
      else
        prompt = Properties.Resources.AresCalADGainPromptAres;

      if ( TAMessageBox.Show( parentForm, buildTitle( ares, Properties.Resources.AresCalADGainTitle ), prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalADGain() ) == DialogResult.OK )
        DoScript( "ADGainCal", ares );
    }

    /// <summary>
    /// The clear step runs before the prompt, so it takes effect even if the user then cancels.
    /// </summary>
    public static void DoMagTempCal( Form parentForm, AresG2Instrument ares )
    {
      // Clears the OnLine checkbox for RSA so we don't inadvertently update the existing CAL file data
      bool onlineInitiallyChecked = RsaMagTempForm.ClearMagTempForm( ares );

      // Any type other than RSAG2 gets the DMA prompt and title, including instruments that are
      // not DMA.
      string prompt = ( ares.InstrumentType == InstrumentType.RSAG2 ) ? Properties.Resources.RSAMagCalPrompt1 : Properties.Resources.DMAMagCalPrompt1;
      string title = ( ares.InstrumentType == InstrumentType.RSAG2 ) ? Properties.Resources.RSAMagCalTitle : Properties.Resources.DMAMagCalTitle;
      if ( TAMessageBox.Show( parentForm, title, prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoMagTempCal() ) == DialogResult.OK )
      {
        DoScript( "MagTempCal", ares );
      }
    }

    /// <summary>
    /// Second magnetic-temperature prompt, shown over App.MainForm rather than a caller-supplied
    /// form. OK lets the running test continue, and Cancel calls StopTest(false).
    /// </summary>
    public static void MagTempMessageHangWeight( ITartInstrument ares )
    {
      string prompt = ( ares.InstrumentType == InstrumentType.RSAG2 ) ? Properties.Resources.RSAMagCalPrompt2 : Properties.Resources.DMAMagCalPrompt2;
      string title = ( ares.InstrumentType == InstrumentType.RSAG2 ) ? Properties.Resources.RSAMagCalTitle : Properties.Resources.DMAMagCalTitle;
      DialogResult result = TAMessageBox.Show( App.MainForm, title, prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptMagTempMessageHangWeight() );
      if ( result == DialogResult.Cancel )
        ares.StopTest( false );
    }

    /// <summary>
    /// OK runs "rsaDeflectionCal". The title is not prefixed with the instrument name.
    /// </summary>
    public static void DoRSADeflectionCal( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, Properties.Resources.rsaDeflectionCalTitle, Properties.Resources.rsaDeflectionCalPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoRSADeflectionCal() ) == DialogResult.OK )
      {
        DoScript( "rsaDeflectionCal", ares );
      }
    }

    /// <summary>
    /// The only prompt action here that passes a non-default TocDef. ActiveCalTD becomes
    /// toMotorRankY before "MotorTorqueCal" runs.
    /// </summary>
    public static void DoMotorTqCal( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalMotorTqTitle, Properties.Resources.AresCalMotorTqPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorTq() ) == DialogResult.OK )
        DoScript( "MotorTorqueCal", ares, TocDef.toMotorRankY );
    }

    #endregion Single Programs with Prompts

    #region Advanced Setup
    public static void DoUndoCalMode( Form parentForm, AresG2Instrument ares )
    {
      // The resource string is expected to take the instrument name as its {0} placeholder.
      string prompt = string.Format( Properties.Resources.AresCalRestorePrompt, ares.TartUI.InstrumentName );
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalRestoreTitle, prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoUndoCalMode() ) == DialogResult.OK )
        DoScript( "UnCal", ares );
    }

    /// <summary>
    /// After an OK prompt, it shows XdCompliance modally and disposes it. Nothing follows whatever
    /// the form returns.
    /// </summary>
    public static void DoAresXdCompliance( Form parentForm, IInstrument instr )
    {
      AresG2Instrument ares = instr as AresG2Instrument;
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalXdCompTitle, Properties.Resources.AresCalXdCompPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoAresXdCompliance() ) == DialogResult.OK )
      {
        // Whatever the form returns, nothing else happens afterwards. The form is disposed
        // here.
        using ( var xdCompForm = new XdCompliance( ares ) )
        {
          if ( xdCompForm.ShowDialog( parentForm ) == DialogResult.OK )
          {
          }
        }
      }
    }

    /// <summary>
    /// Same flow as DoAresXdCompliance, opening XdCompliance for this instrument, but with its own
    /// default-result provider.
    /// </summary>
    public static void DoRSACompliance( Form parentForm, IInstrument instr )
    {
      AresG2Instrument ares = instr as AresG2Instrument;
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalXdCompTitle, Properties.Resources.AresCalXdCompPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoRSACompliance() ) == DialogResult.OK )
      {
        using ( var xdCompForm = new XdCompliance( ares ) )
        {
          if ( xdCompForm.ShowDialog( parentForm ) == DialogResult.OK )
          {
          }
        }
      }
    }

    /// <summary>
    /// OK on the bath-friction prompt runs "BathFriction".
    /// </summary>
    public static void DoAresBathFriction( Form parentForm, AresG2Instrument ares )
    {
      if ( TAMessageBox.Show( parentForm, Properties.Resources.AresCalBathFrictionTitle, Properties.Resources.AresCalBathFrictionPrompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoAresBathFriction() ) == DialogResult.OK )
        DoScript( "BathFriction", ares );
    }
    #endregion Advanced Setup

    #endregion InstrAccess Methods

    #region ViewFactory Calc Activators for RSA/DMA Inertia Mass calibration
    /// <summary>
    /// Needs a results document. The inertia-mass check on its results is left to TartCalFactory.
    /// </summary>
    public static bool CanDoDMAInertiaMassCalc( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      return ( resultsDoc != null && TartCalFactory.CanDoDMAInertiaMassCalc( instr, resultsDoc.Results ) );
    }

    /// <summary>
    /// Adds a new inertia-mass calculation tab each time, without reuse, and only at Supervisor
    /// level or below.
    /// </summary>
    public static void DoDMAInertiaMassCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      if ( instr.UserLevel <= UserLevels.Supervisor )
      {
        IAppViewSettings tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.CalcDMAInertiaMass );
        doc.AddView( tab );
        doc.ActiveView = tab;
      }
    }
    #endregion ViewFactory Calc Activators for RSA/DMA Inertia Mass calibration

    #region ViewFactory Calc Activators for RSA/DMA Encoder Correction calibration
    /// <summary>
    /// Same always-new-tab, user-level-gated activation, for the encoder correction calculation
    /// view.
    /// </summary>
    public static void DoDMAEncoderCorrCalc( Form parentForm, IInstrument instr, IAppDoc doc )
    {
      if ( instr.UserLevel <= UserLevels.Supervisor )
      {
        IAppViewSettings tab = ( instr as ITartInstrument ).AppViewFactory.CreateViewSettings( AppViewType.CalcDMAEncoderCorr );
        doc.AddView( tab );
        doc.ActiveView = tab;
      }
    }

    /// <summary>
    /// Returns false unless the document is a results document that TartCalFactory accepts for
    /// encoder correction.
    /// </summary>
    public static bool CanDoDMAEncoderCorrCalc( IInstrument instr, IAppDoc doc )
    {
      IResultsDoc resultsDoc = doc as IResultsDoc;
      return ( resultsDoc != null && TartCalFactory.CanDoDMAEncoderCorrCalc( instr, resultsDoc.Results ) );
    }
    #endregion ViewFactory Calc Activators for RSA/DMA Encoder Correction calibration
  }
}
