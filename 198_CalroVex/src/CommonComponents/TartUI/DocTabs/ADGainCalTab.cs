/*
 * A/D gain calibration tab that shows one or two gain panels for the current instrument's results
 * file and applies their new values. The constructor runs calculate, which initialises the shared
 * cal file worker and the panels and enables the commit button only if the first panel
 * initialised. On commit, the visible panels write into calFileWorker1, the calibration date is
 * stamped and pushed to the instrument, and the worker is started. Its completion handler checks
 * the outcome through CalVerifyNotify and re-enables commit on failure. The print text is built
 * from the panel summaries.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
namespace CalroVex.CommonComponents.TartUI.DocTabs
{
	/// <summary>A/D Gain Calibration Dialog...</summary>
	public partial class ADGainCalTab : ScrollPrintDocTab, ISpecialDispose
	{
		/// <summary>
		/// Set by calculate only when the app's instrument is an ITartInstrument and the document
		/// holds results; the commit, date stamp and validation handlers use it.
		/// </summary>
		private ITartInstrument instr;
        public ADGainCalTab(IAppDoc doc, IAppViewSettings settings )
            : base( doc, settings )
		{
			InitializeComponent();
            Image = Properties.Resources.scalers16;
            Title = "ADGainCal";
            // The button stays disabled unless calculate reports that the first panel initialised.
            commitBtn.Enabled = calculate();

		}
        /// <summary>
        /// Returns true only when the app has an ITartInstrument, the document is IResults, the
        /// results file is ResultsFileAresG2 and adGainPanel1.Init succeeds; every other path
        /// leaves it false, and adGainPanel2's Init result does not affect it.
        /// </summary>
        private bool calculate()
        {
            bool valid = false;
            if( MainApp.App is IHasInstrument  )
            {
                if( (MainApp.App as IHasInstrument).Instrument is ITartInstrument && Doc is IResults )
                {
                    instr =  (MainApp.App as IHasInstrument).Instrument as ITartInstrument ;
                    // Initialised once here in ADC/DAC mode; onCommit passes this same worker to
                    // both panels and then runs it.
                    calFileWorker1.Init( instr.SuperTart, CalModeTypes.ADC_DAC );

                    IResultsFile resultsFile = (Doc as IResults).Results;
                    if( resultsFile is ResultsFileAresG2 )
                    {
                        InstrumentType it = resultsFile.InstrumentType ;
                        // For example an AresG2 file gives panel 1 Ares mode and hides panel 2, an
                        // RSAG2 file gives panel 1 DMA mode and panel 2 RSA mode, and any other
                        // type gives DMA and hides panel 2.
                        ADPanelMode panMode = (ADPanelMode)(it == InstrumentType.AresG2 ? ADPanelMode.Ares : ADPanelMode.DMA);
                        ADPanelMode sbMode = (ADPanelMode)(it == InstrumentType.RSAG2 ? ADPanelMode.RSA : ADPanelMode.None);
                        valid = adGainPanel1.Init( instr, resultsFile as ResultsFileAresG2, panMode );
                        if( sbMode == ADPanelMode.None )
                        {
                            adGainPanel2.Visible = false;
                            // With the second panel hidden, the form is shrunk to close the gap it
                            // leaves.
                            tweakForm();
                        }
                        else
                            adGainPanel2.Init( instr, resultsFile as ResultsFileAresG2, sbMode );
                    }
                }
            }
            return valid;
        }
        private void tweakForm()
        {
            // dy is the distance between the two panels' tops: with the designer positions 138 -
            // 16 = 122, so the group box drops from 272 to 150 high and both buttons move up from
            // y=288 to y=166.
            int dy = adGainPanel2.Location.Y - adGainPanel1.Location.Y;
            groupBox2.Size = new System.Drawing.Size( groupBox2.Size.Width,  groupBox2.Size.Height - dy );
            commitBtn.Location = new System.Drawing.Point( commitBtn.Location.X,  commitBtn.Location.Y - dy );
            exitBtn.Location = new System.Drawing.Point( exitBtn.Location.X,  exitBtn.Location.Y - dy );
        }
		private void onCommit(object sender, EventArgs e)
		{
			bool ok1, ok2; 
            ITartInstrNotify n = instr as ITartInstrNotify;
			ok1 = adGainPanel1.Commit( calFileWorker1 );   // should succeed...
            // Only a visible second panel is committed; a hidden one counts as success so it
            // cannot block the apply.
            if( adGainPanel2.Visible ) 
                ok2 = adGainPanel2.Commit( calFileWorker1 );
            else
                ok2 = true;
            // On success commit stays disabled until validation fails, the date stamp is written
            // before the worker starts, and RunWorkerAsync returns at once, leaving the outcome to
            // onCalValidationDone.
            if( ok1 && ok2)
            {
                commitBtn.Enabled = false;
                n.Notify( NotificationLevel.Resolved, TartInstrError.CalApplyNoError, adGainPanel1.SummaryString );
                updateCalStamp();
                calFileWorker1.RunWorkerAsync();
            }
            else
                n.Notify( NotificationLevel.Severe, TartInstrError.CalApplyErrors );
		}
        /// <summary>
        /// Stores the current time as a Windows file time in the instrument's calibration date
        /// object, pushes it to the server, then waits on WaitTx for that object, so the stamp is
        /// sent before validation runs.
        /// </summary>
        void updateCalStamp()
        {
            instr.SuperTart.SetObject( TocDef.TDID_INFO_ARESCAL20L05_DATE, (UInt64)DateTime.Now.ToFileTime() );
            instr.SuperTart.PushObjectToServer( TocDef.TDID_INFO_ARESCAL20L05_DATE );
            instr.SuperTart.WaitTx( TocDef.TDID_INFO_ARESCAL20L05_DATE );
        }
        public void SpecialDispose( bool disposing )
        {
            if( disposing )
            {
                DisposeForm();    // always in order...
                DisconnectEvents();
            }
        }
        private void DisposeForm()
        {
        }
        private void DisconnectEvents()
        {
        }

		/// <summary>
		/// Closes this view by removing it from its document with the tab's own settings.
		/// </summary>
		private void onExit( object sender, EventArgs e )
		{
            // first remove main content
            Doc.RemoveView( Settings );
		}

        /// <summary>
        /// Template text, two blank lines, then panel 1's summary and, only when panel 2 is
        /// visible, its summary.
        /// </summary>
        protected override string PrintString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder( Properties.Resources.ADGainCalTemplate );
                sb.AppendLine( "" );
                sb.AppendLine( "" );
                sb.AppendLine( adGainPanel1.SummaryString );
                if (adGainPanel2.Visible)
                {
                    sb.AppendLine(adGainPanel2.SummaryString);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Runs when calFileWorker1 finishes, as wired in the designer; a false result from
        /// CalVerifyNotify re-enables commit so the values can be applied again.
        /// </summary>
        void onCalValidationDone( object sender, System.ComponentModel.RunWorkerCompletedEventArgs e )
        {
            Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString() );
            if( !CalVerifyNotify.ValidationDone( instr, TocDef.TDID_INFO_ARESCAL20L05_DATE, calFileWorker1 ) )
                commitBtn.Enabled = true;
        }
	}
}
