/*
 * Gives calibration panels a shared base that watches the instrument's DMA status value and locks
 * or unlocks each section in calSections as that status changes. The full constructor stores the
 * instrument and variable preferences. init subscribes to the status change, and disconnect first
 * disconnects each section and then unsubscribes. The sections also share one owner: TakeOwnership
 * records the caller and hides all the others, so only the owner can stay shown.
 */
using System.Collections.Generic;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.Variables;
using Utils = CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    public class CalPanelBase : TartPanelBase, ICalPanelMgr
    {
        protected readonly ITartInstrument instrument;
        protected readonly IVariablePreferences varPrefs;
        /// <summary>
        /// Starts empty; while it is empty, the lock, ownership and disconnect loops do nothing.
        /// </summary>
        protected List<IDMACalSection> calSections = new List<IDMACalSection>();
        private System.ComponentModel.IContainer components = null;

        public CalPanelBase()
        {
            InitializeComponent();
        }

        public CalPanelBase(string keyStr, ITartInstrument instr, IVariablePreferences vPrefs)
            : base(keyStr, instr.SuperTart)
        {
            instrument = instr;
            varPrefs = vPrefs;

        }

        protected override void init()
        {
            Title = " Instrument Calibration";
            ImageName = "TAGears";
        
            // Paired with the handleInstrEvents(false) call in disconnect, so the handler added
            // here is removed when the panel disconnects.
            handleInstrEvents(true);
            base.init();
        }

        /// <summary>
        /// Support for managing access to the the DMA section
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void onLCDStatusChng(ITartWrap tw, TocDef tdChng)
        {
            // Reads the current status from the dictionary rather than from the change arguments,
            // and converts its integer value to DMAStatus.
            DMAStatus status = (DMAStatus)(int)(tart.TartDic[TocDef.eTLI_DMA_STATUS] as TartValue).GetInt();

            // Any status other than Idle locks the sections; for example, an Idle status gives
            // false and unlocks all of them.
            bool bLockFlag = (status != DMAStatus.Idle);

            // When the handler runs off the UI thread, the lock is posted to the UI thread once
            // per section instead of being set directly.
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {
                foreach (IDMACalSection calSection in calSections)
                    Utils.MainApp.App.BeginInvokeForUI(new LockSectionDelagate(LockSection), calSection, bLockFlag);
            }
            else
            {
                foreach (IDMACalSection calSection in calSections)
                    LockSection(calSection, bLockFlag);
            }
        }

        public void LockSection(IDMACalSection calSection, bool bLock)
        {
            calSection.LockFlag = bLock;
        }


        protected virtual bool handleInstrEvents(bool bHandle)
        {
            // The parameterless constructor leaves instrument null, and skipping this in design
            // mode keeps the designer from dereferencing it.
            if (!DesignMode)
            {
                ISuperTartDB dicTart = instrument.SuperTart;
                if (bHandle)
                    dicTart.TartDic[TocDef.eTLI_DMA_STATUS].OnValueChanged += onLCDStatusChng;
                else
                    dicTart.TartDic[TocDef.eTLI_DMA_STATUS].OnValueChanged -= onLCDStatusChng;
            }
            // Returns true in every path, whether or not the handler was changed.
            return true;
        }


        protected delegate void LockSectionDelagate(IDMACalSection calSection, bool bLock);


        /// <summary>
        /// Support for only showing one calibration section at a time.
        /// </summary>
        /// <param name="calOwner"></param>
        /// <returns></returns>
        public bool TakeOwnership(IDMACalSection calOwner)
        {
            CalOwner = calOwner;
            // The new owner's own ShowCalibration is left unchanged; only the other sections are
            // hidden.
            foreach (IDMACalSection calSection in calSections)
            {
                if (calSection != calOwner)
                    calSection.ShowCalibration = false;
            }
            return true;
        }

        /// <summary>
        /// Get/Set method for the name of the calibration section that created this instance of the CalPanelBase - implements ICalPanelMgr
        /// </summary>
        public IDMACalSection CalOwner { get; set; }

        protected override void disconnect()
        {
            foreach (IDMACalSection calSection in calSections)
                calSection.Disconnect();

            // Sections are disconnected first, then the status handler is removed, so no more lock
            // updates reach them.
            handleInstrEvents(false);
        }

        ///<summary>
        ///The current selected Clamp Geometry stored in ToolLibrary table
        /// </summary> 
        protected DMAClampGeometry SelectedClamp 
        {
            get
            {   
                AresG2Instrument ares = instrument as AresG2Instrument;
                IGeometry geom = ares.GeometryManager.SelectedGeometry;
                // Gives null when the selected geometry is not a DMA clamp geometry.
                DMAClampGeometry currClamp = geom as DMAClampGeometry;

                return currClamp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
