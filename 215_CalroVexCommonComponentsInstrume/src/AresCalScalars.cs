/*
 * Exposes a fixed list of instrument TOC values as scalars in the bucket named by TartBucketGuid.
 * It also fetches the DSP command log into a results file's options in the background. The
 * constructor takes the database from the AresG2 instrument and runs initScalars. That appends
 * each TOC id to a TartValueScalarDictionary, registers the log file with an FTP daemon and
 * records every resulting bucket scalar id as an option scalar. UpdateFTPScalars starts a thread
 * whose worker reads the log and stores it in the options bucket. EOTFtpState, shared by that
 * thread and its callers, moves from Pending to Done or Idle when the worker ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;



namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public sealed class AresCalScalars : InstrControlBase,  ITartInstrControlBase
    {
        /// <summary>
        /// Progress of the background log fetch, seen by callers that poll EOTFtpState.
        /// </summary>
        public enum FTPState
        {
            Idle,
            Pending,
            Done
        }

        #region Private data members

        private readonly ISuperTartDB tart;
        private TartValueScalarDictionary tvsd;
        public static Guid TartBucketGuid = new Guid("4D431488-FCB4-4e5f-8D87-6FB795566CB4");

        private readonly List<Guid> optionScalarSet = new List<Guid>();

        /// <summary>
        /// TOC entries appended in this order to the scalar dictionary during initScalars.
        /// </summary>
        private readonly TocDef[] tdScalars =
        {
            (TocDef)5111,
            (TocDef)5114,
            (TocDef)5030,
            (TocDef)5031,
            (TocDef)5032,
            (TocDef)5034,
            (TocDef)3093,
            (TocDef)3094,
            (TocDef)5046,
            (TocDef)5047,
            (TocDef)5048,
            (TocDef)5049,
            (TocDef)5050,
            (TocDef)5051,
            (TocDef)5052,
            (TocDef)5053,
            (TocDef)5054,
            (TocDef)5256,
            (TocDef)5257,
            (TocDef)5258,
            (TocDef)5104,
            (TocDef)5105,
            (TocDef)5106,
            (TocDef)3075,
            (TocDef)5112,
            (TocDef)5120,
            (TocDef)5036,
            (TocDef)5055,
            (TocDef)5056,
            (TocDef)5057,
            (TocDef)5058,
            (TocDef)5059,
            (TocDef)5060,
            (TocDef)5061,
            (TocDef)5062,
            (TocDef)5063,
            (TocDef)5202,
            (TocDef)5203,
            (TocDef)5204,
            (TocDef)5260,
            (TocDef)5261,
            (TocDef)5262,
            (TocDef)5064,
            (TocDef)5065,
            (TocDef)5068,
            (TocDef)5033,
            (TocDef)5035,
            (TocDef)6560,
            (TocDef)6567,
            (TocDef)6562,
            (TocDef)6561,
            (TocDef)6563,
            (TocDef)6565,
            (TocDef)6564,
            (TocDef)6566,
            (TocDef)6568,
            (TocDef)6569,
            (TocDef)6570,
            (TocDef)6571,
            (TocDef)6572,
            (TocDef)6573,
            (TocDef)6574,
            (TocDef)6575,
            (TocDef)6576,
            (TocDef)6577,
            (TocDef)6578,
            (TocDef)6579,
            (TocDef)6580,
            (TocDef)6581,
            (TocDef)6582,
            (TocDef)6583,
            (TocDef)6584,
            (TocDef)6585,
            (TocDef)6586,
            (TocDef)5071,
            (TocDef)5072,
            (TocDef)5066,
            (TocDef)5067,
            (TocDef)5068,
            (TocDef)5117,
            (TocDef)5118
        };

        /// <summary>
        /// Scalar id for the DSP command log text, used both in the FTP registration and in the
        /// options bucket.
        /// </summary>
        private readonly Guid ftpIds =  TartScalarIds.OptionDSPCmdLog;
        private AresFTPDaemon aresFTP;
        private const string ftpFile = "dspcmdlog.txt";

        /// <summary>
        /// Carries one fetch: the results file to fill, the owner whose database, daemon and state
        /// it uses, and whether to end in Idle instead of Done.
        /// </summary>
        internal class optionUpdateWorker
        {
            private readonly ResultsFile rf;
            private readonly AresCalScalars calScalars;
            private readonly OptionsHelper optHelp;
            private readonly bool bForceToIdle;
            internal optionUpdateWorker(AresCalScalars calScalars, ResultsFile rf, bool bForceToIdle)
            {
                this.rf = rf;
                this.calScalars = calScalars;
                this.bForceToIdle = bForceToIdle;
                optHelp = new OptionsHelper();
            }

            /// <summary>
            /// Worker thread to update scalars.
            /// </summary>
            internal void DoWork()
            {
                try
                {
                    // UpdateFTPScalars already sets Pending before the thread starts; setting it
                    // here keeps it Pending for this whole run.
                    calScalars.EOTFtpState = FTPState.Pending; // set to pending
                    optHelp.BuildOptionText(rf);

                    var ihasOptions = rf as IHasOptions;
                    if (ihasOptions != null)
                    {
                        var calBk = ihasOptions.Options.ScalarPool.MainBucket;
                         // Get the DSP Command Trace information
                        string ftpData;

                        // fall back to the ftp file if the trace can't be read directly.
                        if(!calScalars.Tart.GetDSPCmdTrace(out ftpData))
                        {
                            // The FTP copy is refreshed and used only if its state reads Updated;
                            // otherwise ftpData keeps what GetDSPCmdTrace returned through its out
                            // parameter.
                            calScalars.aresFTP.Update(ftpFile);
                            if (calScalars.aresFTP.Files[ftpFile].State == AresFTPDaemon.FileState.Updated)
                            // Get File contents.
                                ftpData = calScalars.aresFTP.Files[ftpFile].Contents;
                        }

                        // Empty text is not stored. The scalar is added to the options bucket only
                        // when missing, then overwritten with the new text.
                        if (ftpData.Length > 0)
                        {
                            if (!calBk.Contains(calScalars.ftpIds))
                                calBk.Add(calScalars.ftpIds);

                              ((SuperValue) calBk[calScalars.ftpIds]).SetValue(ftpData);                          
                        }


                  
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // IDLE -> PENDING -> DONE -> IDLE steady state
                    calScalars.EOTFtpState = (bForceToIdle) ?
                        FTPState.Idle : FTPState.Done;
                }
            }
        }

        /// <summary>
        /// Written by UpdateFTPScalars and by the worker thread; callers poll it to learn when the
        /// log fetch has ended.
        /// </summary>
        public AresCalScalars.FTPState EOTFtpState { get; set; }

        #endregion

        #region Contructor
        public AresCalScalars(IInstrument instr)
            : base(instr, TartBucketGuid)
        {
            EOTFtpState = FTPState.Idle;
            // Requires an AresG2Instrument: for any other instrument the as-cast yields null and
            // reading SuperTart throws.
            tart = (instr as AresG2Instrument).SuperTart;
            initScalars();
            Bucket.SetAllScalarsVisible(true);
        }
        #endregion

        #region Private Methods

        protected override void initScalars()
        {
            // Runs the base setup first. The final loop then records every scalar in Bucket, base
            // and TOC ones alike, as an option scalar.
            base.initScalars();
            tvsd = new TartValueScalarDictionary(this);
            
            foreach(TocDef t in tdScalars)
                tvsd.AppendScalar(t);

            // FTP scalars
            aresFTP = new AresFTPDaemon((instr as AresG2Instrument).ConnectionPoint,"");
            aresFTP.Append(ftpFile,ftpIds);

            foreach (Scalar sc in Bucket)
                optionScalarSet.Add(sc.Id);
        }

        /// <summary>
        /// Returns at once, and the fetch runs on a new thread. Its end is signalled only through
        /// EOTFtpState, with forceToIdle choosing Idle over Done.
        /// </summary>
        public void UpdateFTPScalars(ResultsFile rf, bool forceToIdle)
        {
            // spawn off worker
            EOTFtpState = FTPState.Pending;
            var wdr = new optionUpdateWorker(this, rf, forceToIdle);
            var thread = new System.Threading.Thread(wdr.DoWork);
            thread.Start();
        }

        #endregion

        #region Public Properties

        public ISuperTartDB Tart
        {
            get { return tart; }
        }

        public TartValueScalarDictionary TartScalarDic
        {
            get { return tvsd; }
        }

        public override List<Guid> OptionScalarSet
        {
            get { return optionScalarSet; }
        }

        #endregion


        #region ITartInstrControlBase Members

        /// <summary>
        /// The explicit interface members forward to the inherited InstrControlBase
        /// implementations.
        /// </summary>
        InstrumentType ITartInstrControlBase.InstrType
        {
            get { return InstrType; }
        }

        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket)
        {
            MergeOptions(destBucket);
        }

        bool ITartInstrControlBase.IsOptionScalar(Guid id)
        {
            return IsOptionScalar(id);
        }

        #endregion
    }
}
