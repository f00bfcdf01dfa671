/*
 * Base control panel that polls its derived class. A 500 ms WinForms timer calls the virtual
 * UpdateControlsState, but only while the panel is visible. The keyed constructor also builds a
 * SpecialDisposer over the component container. SpecialDispose calls the virtual Disconnect, so
 * subclasses can detach when disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RheologyWpfControls;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Analysis;



namespace CalroVex.CommonComponents.TartUI.ControlPanels
    {
    /// <summary>
    /// Control panel base control that is meant to be specialized (inherited).
    /// </summary>
    public class PControlPanelBase : ControlStateViewBase, ISpecialDispose
        {
        protected readonly AresG2Instrument aresInstr;                // instrument on which this control panel operates

        protected int          updateDeferTickCount = 0;

        private const string KeyStr = "PControlPanelBase";      

        protected bool         inUpdateControlsState;
        


        #region Construction
        //----------------------------------------------------------------------
        public PControlPanelBase() : base(KeyStr)
            {
            // Runs the designer setup only, so no disposer is built and aresInstr stays null.
            InitializeComponent();
            }

        public PControlPanelBase(string key, AresG2Instrument instrument) : base(key)
            {
            Initialize();
            // Assigned after the timer is created. A WinForms timer ticks only through the message
            // loop, so no tick reaches UpdateControlsState before the constructor finishes.
            aresInstr = instrument;
            ImageName = "TAGhost";
            }

        protected void Initialize()
            {
            InitializeComponent();
            AddSpecialDisposer();
            }

        protected virtual void Disconnect()
            {

            }
        #endregion Construction

        // virtual from ISpecialDispose
        public virtual void SpecialDispose(bool disposing)
            {
            // Disconnect runs only when disposing is true.
            if (disposing)
                {
                Disconnect();
                }
            }

        SpecialDisposer specialDisposer;

        private void AddSpecialDisposer()
            {
            // On the keyed-constructor path InitializeComponent has already created the container;
            // the check keeps it from being replaced.
            if (components == null)
                components = new System.ComponentModel.Container();
            
            specialDisposer = new SpecialDisposer(components, this);
            }


        // Support for asynch update of controls
        // Controls are updated at intervals of 0.5s.
        //  
        private void updateTimer_Tick(object sender, EventArgs e)
            {
            // Visible is false while the panel or any of its parents is hidden, so hidden panels
            // skip their update work.
            if (Visible)
                UpdateControlsState();
            }

        
        #region Methods

        /// <summary>
        /// Empty by default; derived panels put their refresh logic here, and it runs on the UI
        /// thread from the timer.
        /// </summary>
        protected virtual void UpdateControlsState()
            {

            }
        #endregion Methods

        #region Designer

        private System.Windows.Forms.Timer updateTimer;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                // Disposing the container also disposes updateTimer, which was created inside it,
                // so ticks stop.
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 500;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // PControlPanelBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = KeyStr;
            this.ResumeLayout(false);

            }

        #endregion Designer
        }
    }
