/*
 * Serves as the base Windows Forms control for DMA calibration pages. Subclasses assign
 * calSection, then call HandleCalSectionEvents(true), and every run-state change from that section
 * calls UpdateUI while the control has a parent. setLCDStatus maps a run state to a DMA status,
 * and PokeDMAStatus writes that status into the instrument's dictionary entry and pushes it. The
 * empty virtual methods are hooks that subclasses override.
 */
using System;
using System.Windows.Forms;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using static CalroVex.Utils.MainApp;
using DMAStatus = CalroVex.CommonComponents.InstrumentAresG2.DMACommand.DMAStatus;

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    public class CalBase : UserControl, ICalBase
    {
        /// <summary>
        /// Assigned by subclasses. IsDMAReady, HandleCalSectionEvents and PokeDMAStatus all
        /// dereference it, so it must be set before any of them runs.
        /// </summary>
        protected DMACalSection.IDMACalSection calSection;
        protected int iTickCnt = 0;
        protected int iTotalTicks = 50;
        protected readonly object lockObj = new object();
        public CalBase()
        {
            InitializeComponent();
        }
        #region public methods
        public bool CompletedFlag
        {
            get;
            set;
        }
        public virtual bool TimerOn
        {
            get;
            set;
        }

        public bool IsDMAReady
        {
            // Returns false when the section has no instrument; otherwise the instrument's DMA
            // control decides.
            get { return calSection.DmaInstr != null && calSection.DmaInstr.DMAControl.IsDMAReady;}
        }

        public virtual void InitCalibrationText()
        { }

        public virtual void SetCalibrationText()
        { }

        public virtual void ForceReset()
        { }

        public virtual void Disconnect()
        {
            // Removing the run-state handler stops a disconnected page from calling UpdateUI.
            HandleCalSectionEvents(false);
        }
        public virtual void OnExpandoClose()
        { }
        #endregion

        #region protected methods
        protected virtual void UpdateUI()
        {}
        #endregion
        #region events from Cal sub page(s)
        /// <summary>
        /// Receive all run state change notifications from the Cal sub pages
        /// and pass to the sub-classes as needed.
        /// </summary>
        /// <param name="runState">the new state of the subpage</param>
        protected void calSection_OnCalRunStateChange(CalRunState runState)
        {
            // A control with no parent is detached from any form, so the refresh is skipped; the
            // run state passed in is not used here.
            if (Parent != null)
            {
                UpdateUI();
            }
        }

        public virtual void HandleCalSectionEvents(bool bHandle)
        {
            // C# events keep duplicate subscriptions, so calling this with true twice makes
            // UpdateUI run twice per change; each true call needs a matching false call.
            if (bHandle)
            {
                calSection.OnCalRunStateChange += calSection_OnCalRunStateChange;
            }
            else
            {
                calSection.OnCalRunStateChange -= calSection_OnCalRunStateChange;
            }
        }

        protected void PokeDMAStatus(DMAStatus dmaStat)
        {
            // Only a status whose numeric value is zero clears the busy flag.
            calSection.DmaInstr.IsBusy = (uint)dmaStat != 0;
            var dictionary = calSection.DmaInstr.SuperTart;
            // The busy flag is already updated at this point, but during shutdown the dictionary
            // write and the push to the instrument are skipped.
            if (CalroVex.Utils.MainApp.App.IsShuttingDown)
                return;
            (dictionary.TartDic[TocDef.Con_9000_RheolString_Over08_4] as TartValue).SetValue((int)dmaStat);
            // tell the DMA that it is changed.
            dictionary.PushIntObject(TocDef.Con_9000_RheolString_Over08_4, (int)dmaStat);
        }

        /// <summary>
        /// Calibrate and CalStart both report Calibrating, CalWaiting reports Waiting (a reference is
        /// required), and every other state reports Idle.
        /// </summary>
        protected void setLCDStatus(CalRunState runState)
        {
            // For example, CalStart sends Calibrating, so the instrument is marked busy just as it
            // is for Calibrate.
            if (runState == CalRunState.Calibrate || runState == CalRunState.CalStart)
                PokeDMAStatus(DMAStatus.Calibrating);
            else if (runState == CalRunState.CalWaiting)
                PokeDMAStatus(DMAStatus.Waiting);
            else
                PokeDMAStatus(DMAStatus.Idle);
        }
        #endregion
        private void onParentChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Designer-created components are released only on explicit disposal, and before the base
        /// control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "CalBase";
            ParentChanged += onParentChanged;
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        #endregion
     }
}
