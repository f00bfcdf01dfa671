/*
 * Runs a calibration save on a BackgroundWorker thread. Init supplies the database link and a
 * mode, and OnDoWork dispatches on that mode. Depending on the mode, it moves a fixed set of
 * tables between server and local copy, issues save and serialize commands, or first verifies
 * queued expected values. Callers queue checks through the AddValidate overloads before starting
 * the worker, and follow progress through CalState, whose setter raises ReportProgress for each
 * stage. Some paths write the outcome straight into the field, so that final value is seen only by
 * reading the property, not as a progress event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class CalFileWorker : BackgroundWorker, ICalValidate
    {
        private ISuperTartDB tart;
        private CalModeTypes calMode;
        private CalStateTypes calState;
        /// <summary>
        /// Extra passes validateDictionary may make after the first; the do-while test allows up to
        /// 11 passes in all.
        /// </summary>
        private const int maxTries = 10;
        /// <summary>
        /// Expected values queued by AddValidate; nothing in this class removes items, so they
        /// accumulate across runs of the same instance.
        /// </summary>
        List<CalCheckItem> calChkList = new List<CalCheckItem>();

        /// <summary>
        /// Tables copied, in this order, by aresToTrios (pulled from the server) and triosToAres
        /// (pushed to it) before the save commands run.
        /// </summary>
        static readonly TocDef[] tdUpdate = new TocDef[]
            {
                TocDef.INFO_TBL,
                TocDef.STAT_TBL,
                TocDef.TEMP_TBL,
                TocDef.GAP_TBL,
                TocDef.MOT_TBL,
                TocDef.ACQ_TBL,
                TocDef.SP_TABLE,
                TocDef.OPTION_TBL
            };

        public CalFileWorker()
        {
            // Until Init changes it, OnDoWork falls into its default branch and only records
            // Error.
            calMode = CalModeTypes.Undefined;
        }

        /// <summary>
        /// Must be called before RunWorkerAsync; OnDoWork and the save paths use tart without a
        /// null check.
        /// </summary>
        public void Init(ISuperTartDB tartIn, CalModeTypes calModeIn)
        {
            tart = tartIn;
            calMode = calModeIn;
        }

        #region ICalValidate Members

        public void AddValidate(TocDef td, float fltNew)
        {
            calChkList.Add(new CalCheckItem(td, fltNew));
        }
        public void AddValidate(TocDef td, float[] fltArrayNew)
        {
            calChkList.Add(new CalCheckItem(td, fltArrayNew));
        }

        public void AddValidate(TocDef td, int intNew)
        {
            calChkList.Add(new CalCheckItem(td, intNew));
        }
        public void AddValidate(TocDef td, uint uIntNew)
        {
            calChkList.Add(new CalCheckItem(td, uIntNew));
        }
        #endregion

        public CalStateTypes CalState
        {
            get
            {
                return calState;
            }
            set
            {
                calState = value;
                // ReportProgress throws when progress reporting is off, hence the guard; the state
                // is stored either way.
                if (WorkerReportsProgress)
                {
                    // Scales the state's integer value against 6 with integer division: a state of
                    // 3 gives 50, a state of 4 gives 66.
                    int perc = (100 * (int)calState) / 6;
                    // These args are themselves passed as the user state, so a handler finds the
                    // CalStateTypes in the UserState of the object it receives as UserState.
                    ProgressChangedEventArgs e = new ProgressChangedEventArgs(perc, calState);
                    ReportProgress(perc, e);
                }
            }
        }

        public List<CalCheckItem> CalCheckList
        {
            get
            {
                return calChkList;
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Raises the DoWork event handlers before the mode-specific work below.
            base.OnDoWork(e);
            switch (calMode)
            {
                case CalModeTypes.AresSave:
                    aresSave();
                    break;
                case CalModeTypes.TriosSave:
                    // No work and no state change for this mode.
                    break;
                case CalModeTypes.AresToTriosSave:
                    aresToTrios();
                    break;
                case CalModeTypes.TriosToAresSave:
                    triosToAres();
                    break;
                case CalModeTypes.ValidateAndSave:
                    // The save is skipped when validation fails; validateDictionary has already
                    // set Error.
                    if (validateDictionary())
                        aresSave();
                    break;
                default:
                    calState = CalStateTypes.Error;
                    break;
            }
        }
        private void aresToTrios()
        {
            CalState = CalStateTypes.Init;
            foreach (TocDef td in tdUpdate)
            {
                // Each transfer is waited for before the next table starts, so all tables are in
                // place before the local save.
                tart.PullObjectFromServer(td, -1, -1, false);
                tart.WaitTx(td);
            }
            CalState = CalStateTypes.PutSettings;
            triosSave();
        }
        private void triosToAres()
        {
            CalState = CalStateTypes.Init;
            foreach (TocDef td in tdUpdate)
            {
                // Same per-table wait as aresToTrios, in the push direction, before the remote
                // save.
                tart.PushObjectToServer(td);
                tart.WaitTx(td);
            }
            CalState = CalStateTypes.PutSettings;
            aresSave();
        }
        /// <summary>
        /// Result is Done only when both remote commands return true; a failed SAVE_SETTINGS skips
        /// SERIALIZE. A 2 s pause precedes each command.
        /// </summary>
        private void aresSave()
        {
            CalStateTypes rc = CalStateTypes.Error;
            System.Threading.Thread.Sleep(2000);
            if (tart.SetCmdOpRemote(OpId.SAVE_SETTINGS))
            {
                CalState = CalStateTypes.PutSettings;
                System.Threading.Thread.Sleep(2000);
                CalState = CalStateTypes.Serialize;
                if (tart.SetCmdOpRemote(OpId.SERIALIZE))
                    rc = CalStateTypes.Done;
            }
            // Assigned to the field, so the final Done or Error raises no progress event.
            calState = rc;
        }
        /// <summary>
        /// Return values of the local commands are not checked, so this always ends in Done.
        /// </summary>
        private void triosSave()
        {
            System.Threading.Thread.Sleep(2000);
            tart.SetCmdOpLocal(OpId.SAVE_SETTINGS);
            CalState = CalStateTypes.PutSettings;
            System.Threading.Thread.Sleep(2000);
            CalState = CalStateTypes.Serialize;
            tart.SetCmdOpLocal(OpId.SERIALIZE);
            CalState = CalStateTypes.Done;
        }
        private bool validateDictionary()
        {
            System.Threading.Thread.Sleep(2000);
            int tries = 0;
            bool match;
            // Every item is checked on each pass even after a mismatch, and there is no pause
            // between passes; an empty list matches on the first pass.
            do
            {
                match = true;
                foreach (var item in calChkList)
                {
                    if (!item.Check(tart))
                        match = false;
                }
            } while (tries++ < maxTries && !match);

            CalState = match ? CalStateTypes.Serialize : CalStateTypes.Error;

            return match;
        }

    }
}
