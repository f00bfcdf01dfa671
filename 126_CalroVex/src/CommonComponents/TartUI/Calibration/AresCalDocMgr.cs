/*
 * Builds a fixed list of calibration settings when constructed, then opens, tracks and closes the
 * matching calibration documents on request. Which settings appear depends on whether the
 * instrument is a master, whether users may calibrate it, and whether the app's user level is at
 * or below Factory. The order of the Add calls sets the indexes used by Count and the indexer.
 * Open documents live in a separate list that ShowDocument fills and that view-close events and
 * Remove drain. Run-state events from each new document set or clear the instrument's busy flag
 * and are passed on through CalibrationStateChanged.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.CodeWrapper;

using CalroVex.General;
using CalroVex.ISLCode.ISLRecords;

using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.InstrumentAresG3;
using PriorityLevel = CalroVex.Utils.UserLevels;


namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
    public class AresCalDocMgr : IAresCalDocMgr, ICalibrationDocuments
    {
	    private readonly ITartInstrument ares;
        /// <summary>
        /// Holds only documents that are open now, at most one per CalType, because ShowDocument
        /// reuses any match that findDoc returns.
        /// </summary>
        private readonly List<TartCalBaseDoc> documents = new List<TartCalBaseDoc>();
        private readonly List<CalibrationDocumentSettings> settings = new List<CalibrationDocumentSettings>();

        public AresCalDocMgr(ITartInstrument instr)
        {
            ares = instr;

            // A non-master instrument gets no entries, so Count is 0 and no index is valid.
            if (ares.IsMaster)
            {
                if (instr.CanUserCalibrate)
                {
                    Add(AresCalDocType.AresXducerCal);
                    Add(AresCalDocType.UndoCal);
                    Add(AresCalDocType.Temperature); // Must do after Undo
                }
                Add(AresCalDocType.BathFriction);
            }

            // Any UserLevel at or below Factory passes, and such a user gets the extra entries,
            // still only on a master.
            if (MainApp.App.UserLevel <= PriorityLevel.Factory && ares.IsMaster)
            {
                Add(AresCalDocType.NormalPositionSpringOffset);
                Add(AresCalDocType.ShaftMassCompensation);
                Add(AresCalDocType.TorqueGainBandwidth);
                Add(AresCalDocType.TorqueTransducerMotorConstant);
                Add(AresCalDocType.NormalTransducerMotorConstant);
                Add(AresCalDocType.Commutation);
                Add(AresCalDocType.LoopBackTest);
                Add(AresCalDocType.EncoderMapping);
                Add(AresCalDocType.XducerCompl);
                Add(AresCalDocType.ResidualMotorTorque);
                Add(AresCalDocType.PhaseCal);
                Add(AresCalDocType.AresMotorTorque);
                Add(AresCalDocType.OrthogonalNormalPosition);
                Add(AresCalDocType.OSPForcePosCal);
                Add(AresCalDocType.OSPInertiaCal);
                Add(AresCalDocType.OrthoPhaseCal);
                Add(AresCalDocType.TartParameters);
                Add(AresCalDocType.TartDic);
            }

            (MainApp.App as IDocViewApp).DocumentViewClosed += new EventHandler<ClosedViewEventArgs>(AresCalDocMgr_DocumentViewClosed);
        }
        
	    private void Add(AresCalDocType docType)
	    {
            // Appends, so each settings index follows the order of the Add calls in the
            // constructor.
            settings.Add( CalSettingsFactory.Build(docType, ares.InstrumentType) );
        }

        /// <summary>
        /// Handles only windows whose document is a TartCalBaseDoc. The window is disposed if it
        /// can be, then the document leaves the open list and is disposed, so a later ShowDocument
        /// for that type builds a fresh one.
        /// </summary>
        private void AresCalDocMgr_DocumentViewClosed(object sender, ClosedViewEventArgs e)
        {
            if (e.Window != null)
            {
                TartCalBaseDoc calDoc = e.Window.Doc as TartCalBaseDoc;
                if (calDoc != null)
                {
                    IDisposable windowDisposable = e.Window as IDisposable;
                    if (windowDisposable != null)
                        windowDisposable.Dispose();

                    documents.Remove(calDoc);
                    calDoc.Dispose();
                }

            }
        }

        #region ICalibrationDocuments Members

        public int Count
        {
            get { return settings.Count; }
        }

        public ICalibrationDocumentSettings this[int index]
        {
            // List throws ArgumentOutOfRangeException for any index outside 0 to Count-1.
            get { return settings[index]; }
        }

        public IInstrument Instrument
        {
            // Read from the application on every call, not from the ares field; canCreateDoc
            // checks its RunState.
            get { return (MainApp.App as IHasInstrument).Instrument; }
        }

        public void ShowDocument(int type)
        {
            // The int is cast straight to AresCalDocType with no range check.
            ShowDocument((AresCalDocType)type);
        }

        public void ShowDocument(AresCalDocType calType)
        {
            // Both guards return without notice, so the caller gets no sign that nothing was
            // shown.
            if (ares.IsRunning)
                return;
            if (!ares.IsOnline)
                return;

            // An open document of the same type is reused. Only a newly created one is subscribed,
            // added to the list and marked running.
            TartCalBaseDoc doc = findDoc(calType);
            if (doc == null)
            {
                doc = createDoc(calType);

                if (doc != null)
                {
                    doc.RunStateChanged += doc_RunStateChanged;
                    documents.Add(doc);
                    doc.IsRunning = true;
                }

            }

            // Reused and new documents alike get the current ResultsSrc, are made active and run
            // DoCalc. When createDoc refused, nothing is shown.
            if (doc != null)
            {
                doc.ResultsSrc = ResultsSrc;
                (MainApp.App as IDocViewApp).ActiveDoc = doc;
                doc.DoCalc();
            }
        }

        /// <summary>
        /// Run sets the instrument busy and Done clears it. Other states leave the flag alone, but
        /// every change is passed on to subscribers.
        /// </summary>
        void doc_RunStateChanged(object sender, CalDocRunStateEventArg e)
        {
            if (e.State == CalDocRunState.Run)
                ares.IsBusy = true;

            if (e.State == CalDocRunState.Done)
            {
                ares.IsBusy = false;
            }

            if (CalibrationStateChanged != null)
                CalibrationStateChanged(this, new CalibrationDocumentStateChangedEventArgs());
        }

        public bool IsDocumentCalibrating(int type)
        {
            // A type with no open document counts as not calibrating.
            TartCalBaseDoc doc = findDoc((AresCalDocType)type);
            if (doc != null)
                return doc.DocState == CalDocRunState.Run;
            return false;
        }

        public event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;
        
        #endregion

        /// <summary>
        /// Creates a new cal doc of the given type, unless another calibration prevents it.
        /// </summary>
        /// <returns>The new doc, or null if it cannot be created now.</returns>
        private TartCalBaseDoc createDoc(AresCalDocType docType)
        {
            if (canCreateDoc(docType))
                return CalSettingsFactory.CreateDoc(docType);
            else
                return null;
        }
        
	    private bool canCreateDoc(AresCalDocType docType)
	    {
            // Example: with a Script-type document open, a request for an ISECmd type returns
            // false, while a Util type still returns true at the next check.
            AresCalExeType exetype = CalSettingsFactory.GetExeType(docType);

            if ( exetype == AresCalExeType.Util )      // file access only
                return true;

            // Any run state other than Stopped blocks every type that is not Util.
            if ( Instrument.RunState != RunState.Stopped ) // instrument running cal exp
                return false;

            // Every open document counts, whether running or idle; only its execution type
            // matters.
            foreach (TartCalBaseDoc doc in documents)   // another exp  running
            {
                AresCalExeType type = CalSettingsFactory.GetExeType(doc.CalType);
                if (type == AresCalExeType.ISECmd || type == AresCalExeType.Script)
                    return false;
            }
            return true;
	    }

        public bool Remove(AppDocBase doc)
        {
            // Only unsubscribes and removes the document from the list; unlike the view-close
            // handler, it does not dispose it. Returns false for other document kinds or for a
            // document not in the list.
            if (doc is TartCalBaseDoc)
            {
                TartCalBaseDoc calDoc = doc as TartCalBaseDoc;
                calDoc.RunStateChanged -= doc_RunStateChanged;
                return documents.Remove(calDoc);
            }
            else
                return false;
        }

        private TartCalBaseDoc findDoc(AresCalDocType docType)
	    {
            foreach (TartCalBaseDoc doc in documents)
            {
                if (doc.CalType == docType)
                    return doc;
            }
            return null;
	    }

        #region ICalibrationDocuments Members

        /// <summary>
        /// Copied into a document each time ShowDocument displays it.
        /// </summary>
        public IResultsFile ResultsSrc { get; set; }

        public IResultsFile ResultsDest { get; set; }


        #endregion
    }
}
