/*
 * Builds the list of calibration entries an ARES instrument offers, then opens and tracks the
 * calibration documents the user picks from that list. The constructor fills `settings` once, in
 * display order. The entries depend on instrument type, on whether the user may calibrate, on
 * whether this unit is the master, and on user level. `ShowDocument` reuses an open document of
 * the requested type or creates one, subject to the conflict rules in `canCreateDoc`. Run-state
 * events from open documents drive the instrument's busy flag and are re-raised as
 * `CalibrationStateChanged`. Closing a document view drops the document from `documents` and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
  public class AresCalDocMgr : IAresCalDocMgr, ICalibrationDocuments
  {
    private readonly ITartInstrument ares;
    /// <summary>
    /// Calibration documents currently open, at most one per calibration type, because
    /// `ShowDocument` reuses any match found by `findDoc`.
    /// </summary>
    private readonly List<TartCalBaseDoc> documents = new List<TartCalBaseDoc>();
    /// <summary>
    /// Entries exposed through `Count` and the indexer. Their index order is the order of the `Add`
    /// calls in the constructor.
    /// </summary>
    private readonly List<CalibrationDocumentSettings> settings = new List<CalibrationDocumentSettings>();

    public AresCalDocMgr( ITartInstrument instr )
    {
      ares = instr;
      // `DMA` is left out here but gets `UndoCal` in the developer block below, so a master `DMA`
      // with a developer user still has it, listed only once.
      if (instr.CanUserCalibrate && ((IInstrument)ares).IsMaster && ares.InstrType != TartInstrType.DMA)
        Add(AresCalDocType.UndoCal);

      if (ares.InstrType != TartInstrType.DMA && instr.CanUserCalibrate && ((IInstrument)ares).IsMaster)
        Add( AresCalDocType.Temperature );
      if (ares.InstrType == TartInstrType.RSA &&  ((IInstrument)ares).IsMaster)
      {
        if(instr.CanUserCalibrate)
          Add( AresCalDocType.AresXducerCal );
        Add( AresCalDocType.BathFriction );
      }
      else if (ares.InstrType == TartInstrType.RSA2 && ((IInstrument)ares).IsMaster)
      {
        if (instr.CanUserCalibrate)
        {
          Add(AresCalDocType.RSAXducerCal);
        }
      }
      else if (ares.InstrType == TartInstrType.DMA && ((IInstrument)ares).IsMaster)
      {
        if (instr.CanUserCalibrate)
        {
          Add(AresCalDocType.DMAClampCal);
          Add(AresCalDocType.DMAInstrCal);
          Add(AresCalDocType.DMACalSummary);
        }
      }
      // CalDoc is setup based on instrument type ares and user level
      if( App.UserLevel <= UserLevels.Dev )
      {
        if (((IInstrument)ares).IsMaster)
        {
          // Developer-level entries are added only on the master. Some of them (`RSAMotorForce`,
          // `MagTemp`) appear for both `RSA2` and `DMA`.
          Add( AresCalDocType.PhaseCal ); // This is only required for Ares-I
          Add( AresCalDocType.TartParameters );
          Add( AresCalDocType.TartDic );
          Add(AresCalDocType.FilterCal);
          Add( AresCalDocType.ADGainCal );
          if (ares.InstrType == TartInstrType.RSA)
          {
            Add(AresCalDocType.Impairments);
            Add(AresCalDocType.Commutation);
            Add(AresCalDocType.AresMotorTorque);
            Add(AresCalDocType.MotorTqCorr);
            Add(AresCalDocType.XducerCompl);
            Add(AresCalDocType.OSPFilterCal);
            Add(AresCalDocType.OSPForcePosCal);
            Add(AresCalDocType.OrthoPhaseCal);
            Add(AresCalDocType.OSPInertiaCal);
            Add(AresCalDocType.OSPNormPosCal);
            Add(AresCalDocType.OSPNormSetPtCal);
          }
          else if (ares.InstrType == TartInstrType.RSA2)
          {
            Add(AresCalDocType.RSAMotorForce);
            Add(AresCalDocType.RSADeflection);
            Add(AresCalDocType.MagTemp);
          }
          else if (ares.InstrType == TartInstrType.DMA)
          {
            Add(AresCalDocType.UndoCal);
            Add(AresCalDocType.DMABearingRampCal);
            Add(AresCalDocType.DMAStdyRateCal);
            Add(AresCalDocType.DMATouchScreenCal);
            Add(AresCalDocType.DMAThermocoupleCal);
            Add(AresCalDocType.RSAMotorForce);
            Add(AresCalDocType.DMAShaftMassCal);
            Add(AresCalDocType.DMAEncoderCorrCal);
            Add(AresCalDocType.DMAEncoderCal);
            Add(AresCalDocType.MagTemp);
            Add(AresCalDocType.DMAForcePosCal);
            Add(AresCalDocType.DMAPowerAmpOffset);
            Add(AresCalDocType.DMAInertiaMass);
          }
        }
      }
      CalibrationStateChanged += onCalStateChng;
      ((IInstrument)ares).RunStateChanged += Instrument_RunStateChanged;
      ((IDocViewApp)App).DocumentViewClosed += AresCalDocMgr_DocumentViewClosed;
    }

    /// <summary>
    /// Settings come from the factory, keyed by the calibration type and the instrument's own
    /// `InstrumentType`. No duplicate check is made.
    /// </summary>
    private void Add( AresCalDocType docType )
    {
      settings.Add( (CalibrationDocumentSettings) CalSettingsFactory.Build( docType, ((IInstrument)ares).InstrumentType ) );
    }

    /// <summary>
    /// Only views whose document is a `TartCalBaseDoc` are handled. The window is disposed first if
    /// it supports it, and then the document is untracked and disposed, so a later `ShowDocument`
    /// of that type creates a fresh one.
    /// </summary>
    private void AresCalDocMgr_DocumentViewClosed(object sender, ClosedViewEventArgs e)
    {
      if (e.Window != null)
      {
        TartCalBaseDoc doc = e.Window.Doc as TartCalBaseDoc;
        if (doc != null)
        {
          IDisposable disposable = e.Window as IDisposable;
          if (disposable != null)
            disposable.Dispose();
          documents.Remove(doc);
          doc.Dispose();
        }
      }
    }

    private void Instrument_RunStateChanged( object sender, RunStateEventArgs e )
    {
    }

    private void onCalStateChng( object sender, CalibrationDocumentStateChangedEventArgs e )
    {
    }
    #region ICalibrationDocuments Members

    public int Count
    {
      get { return settings.Count; }
    }

    /// <summary>
    /// Indexes `settings` directly, so an index outside 0..`Count`-1 throws as `List` does.
    /// </summary>
    public ICalibrationDocumentSettings this[int index]
    {
      get { return settings[index]; }
    }

    public IInstrument Instrument
    {
      // Taken from the application, not from the `ares` field given to the constructor.
      // `canCreateDoc` checks run state through this instance.
      get { return ((IHasInstrument)App).Instrument; }
    }

    public void ShowDocument( int type )
    {
      ShowDocument( (AresCalDocType) type );
    }

    public void ShowDocument( AresCalDocType calType )
    {
      Trace.WriteLine( "ShowDocument( " + calType.ToString() + " ) Running: " + ((IInstrument)ares).IsRunning );

      // Requests are dropped silently while the instrument runs, except the summary, which has no
      // run of its own, and always while the instrument is offline.
      if( ((IInstrument)ares).IsRunning && calType != AresCalDocType.DMACalSummary )
        return;
      if (!((IInstrument)ares).IsOnline)
        return;

      TartCalBaseDoc doc = findDoc( calType );
      if( doc == null )
      {
        // `createDoc` returns null when another document conflicts, and then nothing is shown.
        doc = createDoc( calType );
        if( doc != null )
        {
          doc.RunStateChanged += doc_RunStateChanged;
          documents.Add( doc );
          //Calibration Summary and Stored Cal dont have run
          if (calType == AresCalDocType.DMACalSummary)
            doc.IsRunning = false;
          else
            doc.IsRunning = true;
        }
      }
      if( doc != null )
      {
        // Runs for both reused and new documents: each show refreshes the results source, makes
        // the document active and recalculates.
        doc.ResultsSrc = ResultsSrc;
        ((IDocViewApp)App).ActiveDoc = doc;
        doc.DoCalc();
      }
    }

    private void doc_RunStateChanged( object sender, CalDocRunStateEventArg e )
    {
      // `Run` sets the instrument busy and `Done` clears it. Other states leave the flag as it is,
      // but every state change is still re-raised to listeners.
      if (e.State == CalDocRunState.Run)
      {
          ((IInstrument)ares).IsBusy = true;
      }
      if (e.State == CalDocRunState.Done)
      {
          ((IInstrument)ares).IsBusy = false;
      }
      if( CalibrationStateChanged != null )
        CalibrationStateChanged( this, new CalibrationDocumentStateChangedEventArgs() );
    }

    public bool IsDocumentCalibrating( int type )
    {
      // Returns false when no document of that type is open, not only when one is open but idle.
      TartCalBaseDoc doc = findDoc( (AresCalDocType) type );
      if( doc != null )
        return doc.DocState == CalDocRunState.Run;
      return false;
    }

    public event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;

    private TartCalBaseDoc createDoc( AresCalDocType docType )
    {
      if( canCreateDoc( docType ) )
        return CalSettingsFactory.CreateDoc( docType );
      return null;
    }

    /// <summary>
    /// Utility documents can always open. Any other document needs the instrument to be idle (its
    /// sequencer inactive) and no open ISECmd or Script document, so those run one at a time.
    /// </summary>
    private bool canCreateDoc( AresCalDocType docType )
    {
      AresCalExeType exeType = CalSettingsFactory.GetExeType( docType );
      if( exeType == AresCalExeType.Util ) // No Conflict issues for utilities
        return true;
      if (Instrument.RunState != RunState.Inactive)
        return false;
      // Check for FInalize or some other document type that does a finalize
      foreach( TartCalBaseDoc doc in documents )
      {
        AresCalExeType docExeType = CalSettingsFactory.GetExeType( doc.CalType );
        if( docExeType == AresCalExeType.ISECmd ||
            docExeType == AresCalExeType.Script)
          return false;
      }
      return true;
    }

    #endregion

    /// <summary>
    /// Stops listening to the document's run-state events and reports whether it was tracked. The
    /// document is not disposed here.
    /// </summary>
    public bool Remove(AppDocBase doc)
    {
      if (doc is TartCalBaseDoc)
      {
        TartCalBaseDoc calDoc = doc as TartCalBaseDoc;
        calDoc.RunStateChanged -= doc_RunStateChanged;
        return documents.Remove(calDoc);
      }
      return false;
    }

    private TartCalBaseDoc findDoc(AresCalDocType docType)
    {
      // Linear search returning the first document of the type, or null.
      foreach (TartCalBaseDoc doc in documents)
      {
        if (doc.CalType == docType)
          return doc;
      }
      return null;
    }
    /// <summary>
    /// Copied into each document whenever `ShowDocument` displays it.
    /// </summary>
    public IResultsFile ResultsSrc
    {
      get;
      set;
    }

    public IResultsFile ResultsDest
    {
      get;
      set;
    }
  }
}
