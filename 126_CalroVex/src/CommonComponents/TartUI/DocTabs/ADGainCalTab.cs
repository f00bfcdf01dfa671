/*
 * Runs the A/D gain calibration for the torque transducer from an open ARES G3 results document.
 * Construction fills an AdGainPanel from the results, and the apply button is enabled only if that
 * succeeds. Applying commits the panel through a CalFileWorker, stamps the calibration date on the
 * instrument, then starts the worker in the background. The worker's completion handler reports
 * the validation outcome and re-enables the button on failure. The instrument captured by
 * calculate is used by each later step.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.ARES.G3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class ADGainCalTab : ScrollPrintDocTab, ISpecialDispose
    {
        /// <summary>
        /// Set only inside calculate, when the app exposes an ITartInstrument. The commit,
        /// date-stamp and validation handlers all read it, and they are reached only through the
        /// commit button, which stays disabled when calculate fails.
        /// </summary>
        private ITartInstrument instr;
        private GroupBox groupBox2;
        private Button commitBtn;
        private Button exitBtn;
        private AdGainPanel adGainPanel1;
        private AdGainPanel adGainPanel2;
        private CalFileWorker calFileWorker1;
        private System.ComponentModel.IContainer components = null;

        public ADGainCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            InitializeComponent();
            Image = CalroVex.CommonComponents.TartUI.Properties.Resources.scalers16;
            Title = "ADGainCal"; ;
            commitBtn.Enabled = calculate();
        }

        /// <summary>
        /// Returns false when the app has no instrument, the instrument is not an ITartInstrument,
        /// the document is not IResults, or the results are not ResultsFileAresG3. Otherwise the
        /// result is whatever the first panel's Init reports.
        /// </summary>
        private bool calculate()
        {
            bool success = false;
            if (MainApp.App is IHasInstrument)
            {
                if ((MainApp.App as IHasInstrument).Instrument is ITartInstrument && (Doc is IResults))
                {
                    instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
                    //init the calFileWorker so that it can both get and set info from/in tart.
                    calFileWorker1.Init(instr.SuperTart, CalModeTypes.TorqueTransducer);

                    IResultsFile results = (Doc as IResults).Results;
                    if (results is ResultsFileAresG3)
                    {
                        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType iType = results.InstrumentType;

                        // Only the torque channel is calibrated here; with the second mode set to
                        // None the lower panel is hidden instead of initialised.
                        ADPanelMode mode1 = ADPanelMode.Torque;
                        ADPanelMode mode2 = ADPanelMode.None;

                        success = adGainPanel1.Init(instr, results as ResultsFileAresG3, mode1);
                        if (mode2 == ADPanelMode.None)
                        {
                            adGainPanel2.Visible = false;
                            tweakForm();
                        }
                        else
                            adGainPanel2.Init(instr, results as ResultsFileAresG3, mode2);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Shrinks the form by the distance between the two panel tops, so the hidden lower panel
        /// leaves no gap. With the designer values, 138 - 16 gives 122, so the group box goes from
        /// 272 to 150 high and both buttons move up from y 288 to 166.
        /// </summary>
        private void tweakForm()
        {
            int dx = adGainPanel2.Location.Y - adGainPanel1.Location.Y;
            groupBox2.Size = new Size(groupBox2.Size.Width, groupBox2.Size.Height - dx);
            commitBtn.Location = new Point(commitBtn.Location.X, commitBtn.Location.Y - dx);
            exitBtn.Location = new Point(exitBtn.Location.X, exitBtn.Location.Y - dx);
        }

        /// <summary>
        /// Both panels write into the same CalFileWorker; a hidden second panel counts as success,
        /// so only visible panels decide the outcome.
        /// </summary>
        private void onCommit(object sender, EventArgs e)
        {
            bool s1, s2;
            ITartInstrNotify notify = instr as ITartInstrNotify;
            s1 = adGainPanel1.Commit(calFileWorker1);
            s2 = adGainPanel2.Visible ? adGainPanel2.Commit(calFileWorker1) : true;

            // On success the button stays disabled until validation completes, so the worker is
            // not restarted while running. On failure nothing is stamped or started and the button
            // stays enabled for another try.
            if (s1 & s2)
            {
                commitBtn.Enabled = false;
                notify.Notify(NotificationLevel.InformationalAlert, TartInstrError.ADGainSuccess, adGainPanel1.SummaryString);
                updateCalStamp();
                calFileWorker1.RunWorkerAsync();
            }
            else
                notify.Notify(NotificationLevel.Error, TartInstrError.ValidationFailed);
        }

        /// <summary>
        /// Records the commit time as the calibration date, as a Windows file time (100-nanosecond
        /// intervals since 1601 UTC). The value is set locally, pushed to the server, then WaitTx
        /// is called on the same entry before onCommit starts the validation worker.
        /// </summary>
        private void updateCalStamp()
        {
            instr.SuperTart.SetObject(TocDef.TDINFO_DATE, (ulong)DateTime.Now.ToFileTime());
            instr.SuperTart.PushObjectToServer(TocDef.TDINFO_DATE);
            instr.SuperTart.WaitTx(TocDef.TDINFO_DATE);
        }

        public void SpecialDispose(bool disposing)
        {
            if (disposing)
            {
                DisposeForm();
                DisconnectEvents();
            }
        }

        private void DisposeForm()
        {
        }

        private void DisconnectEvents()
        {
        }

        private void onExit(object sender, EventArgs e)
        {
            Doc.RemoveView(Settings);
        }

        protected override string PrintString
        {
            get
            {
                StringBuilder docStr = new StringBuilder(CalroVex.CommonComponents.TartUI.Properties.Resources.ADGainCalTemplate);
                docStr.AppendLine("");
                docStr.AppendLine("");
                docStr.AppendLine(adGainPanel1.SummaryString);
                if (adGainPanel2.Visible)
                {
                    docStr.AppendLine(adGainPanel2.SummaryString);
                }
                return docStr.ToString();
            }
        }

        /// <summary>
        /// Runs when the CalFileWorker finishes. ValidationDone posts the notifications and returns
        /// false unless the state is REQUIRED_DATA_EXISTS; in that false case the apply button is
        /// enabled again so the user can retry.
        /// </summary>
        private void onCalValidationDone(object sender, RunWorkerCompletedEventArgs e)
        {
            Trace.WriteLine("onCalValidationDone: " + calFileWorker1.CalState.ToString());
            if ( ! CalVerifyNotify.ValidationDone(instr, TocDef.TDINFO_DATE, calFileWorker1))
                commitBtn.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.adGainPanel2 = new CalroVex.CommonComponents.TartUI.G3.Forms.AdGainPanel();
            this.adGainPanel1 = new CalroVex.CommonComponents.TartUI.G3.Forms.AdGainPanel();
            this.commitBtn = new System.Windows.Forms.Button();
            this.exitBtn = new System.Windows.Forms.Button();
            this.calFileWorker1 = new CalroVex.Rheology.ARES.TartDBWrapperG3.CalFileWorker();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.adGainPanel2);
            this.groupBox2.Controls.Add(this.adGainPanel1);
            this.groupBox2.Location = new System.Drawing.Point(10, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(356, 272);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "A/D Gain Calibration";
            // 
            // adGainPanel2
            // 
            this.adGainPanel2.Location = new System.Drawing.Point(3, 138);
            this.adGainPanel2.Name = "adGainPanel2";
            this.adGainPanel2.Size = new System.Drawing.Size(350, 132);
            this.adGainPanel2.TabIndex = 1;
            // 
            // adGainPanel1
            // 
            this.adGainPanel1.Location = new System.Drawing.Point(3, 16);
            this.adGainPanel1.Name = "adGainPanel1";
            this.adGainPanel1.Size = new System.Drawing.Size(350, 130);
            this.adGainPanel1.TabIndex = 0;
            // 
            // commitBtn
            // 
            this.commitBtn.Location = new System.Drawing.Point(23, 288);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new System.Drawing.Size(136, 32);
            this.commitBtn.TabIndex = 5;
            this.commitBtn.Text = "&Apply New Values";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new System.EventHandler(this.onCommit);
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.exitBtn.Location = new System.Drawing.Point(165, 288);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 6;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalroVex.Rheology.ARES.TartDBWrapperG3.CalStateTypes.INVALID;
            this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
            // 
            // ADGainCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.commitBtn);
            this.Controls.Add(this.groupBox2);
            this.Name = "ADGainCalTab";
            this.Size = new System.Drawing.Size(382, 332);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
