using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.ISLCode;
using BaseOp = CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.TartUI.G3
{
    /// <summary>
    /// Convenience class for Calibration Panels
    /// </summary>
    /// 
    public class TartPanel : DockCntrlBase, ISpecialDispose
    {
        /// <summary>
        /// Configuration database for the connected instrument; SetInstrDoc replaces it when the
        /// panel moves to another instrument.
        /// </summary>
        protected ISuperTartDB tart;
        protected ITartUI tartUI;
        private const string KeyStr = "TartPanel";
        private SpecialDisposer specialDisposer = null;


        /// <summary>
        /// Constructor for the design view
        /// </summary>
        public TartPanel() : base (KeyStr)
        {
            // The designer constructor never sets tart, so the helpers that use it fail on a panel
            // built this way.
            InitializeComponent();
        }

        /// <summary>
        /// Used to create Calibration Panels based on the base class
        /// </summary>
        /// <param name="key"></param>
        /// <param name="tart"></param>
        /// <param name="doc"></param>
        public TartPanel(string key, ISuperTartDB tart, ITartUI tartUI, TartCalBaseDoc doc) : base(key)
        {
            InitializeComponent();
            this.tart = tart;
            Doc = doc;
            this.tartUI = tartUI;

            ImageName = "TAGhost";
            // Must follow InitializeComponent so the disposer is added to the container that
            // Dispose releases.
            AddSpecialDisposer();
        }

        private void AddSpecialDisposer()
        {
            if ( components == null)
            {
                components = new Container();
            }   
            specialDisposer = new SpecialDisposer(components, this);
        }

        /// <summary>
        /// Sets the instrument and document from new geometry calibration document.
        /// Called by tab container when moving from one instrument to another for each cal panel instance. 
        /// </summary>
        /// <param name="calWrap"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public virtual bool SetInstrDoc(TartGeometryCalWrapper calWrap, IGeometryDoc doc)
        {
            tart = calWrap.Ares.SuperTart;
            Geomdoc = doc;
            // A geometry panel has no cal document, so Doc is cleared to keep it from pointing at
            // the previous instrument's data.
            Doc = null;
            tartUI = calWrap.Ares.TartUI;

            ImageName = "TAGhost";
            // Registered again for each instrument switch, and InitializeComponent does not run
            // again, so repeated calls add further disposers to the same container.
            AddSpecialDisposer();
            return true;
        }

        /// <summary>
        /// Holds result name/date, state, speed, cal and pic/dsp values
        /// </summary>
        public TartCalBaseDoc Doc { get; set; }
        public IGeometryDoc Geomdoc { get; set; }

        /// <summary>
        /// Update calibration file, meta data, when a cal op has completed, push the new file to the instrument, and notify the user
        /// </summary>
        /// <param name="tdLog"></param>
        /// <param name="tartMsgId"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        protected bool UpdateCal(TocDef tdLog, TartInstrError tartMsgId, string msg)
        {
            Trace.WriteLine("UpdateCal(" + tdLog.ToString() + ")");

            // update calibration file creation time (i.e., last calibration)
            tart.SetObject(tdLog, (ulong)DateTime.Now.ToFileTime());
            tart.PushObjectToServer(tdLog);
            // Blocks until the instrument confirms or the wait ends; an unconfirmed push
            // reports failure.
            if (!tart.WaitTx(tdLog))
                return false;

            Notify(tartMsgId, msg);
            return true;
        }

        protected void Notify(TartInstrError tartMsgId, string msg)
        {
            // Notifications go to the application's current instrument, which may not be the one
            // this panel's tart belongs to; nothing is shown if it is not an AresG3Instrument.
            if (MainApp.App is IHasInstrument)
            {
                var instr = (MainApp.App as IHasInstrument).Instrument as AresG3Instrument;
                if (instr != null)
                    instr.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.ModalMessageOnly, tartMsgId, msg);
            }
        }

        // begin thread-safe UI updates //

        // NEED TO USE THIS DELEGATE TO AVOID CROSS THREAD EXCEPTIONS!

        private delegate void updateControlTextDel(Control c, string txt);

        /// <summary>
        /// Sets control text from any thread; off the UI thread it is queued with BeginInvoke and
        /// applied later, not before this returns.
        /// </summary>
        protected void invokeTextUpdate(Control c, string txt)
        {
            if (c.InvokeRequired)
                BeginInvoke(new updateControlTextDel(updateControlText2), new Object[] { c, txt });
            else
                updateControlText2(c, txt);
        }

        private void updateControlText2(Control c, string txt)
        {
            c.Text = txt;
        }

        protected virtual void UpdateUI()
        {
           Trace.WriteLine("UpdateUI base");
        }

        private delegate void updateVoidDel();

        /// <summary>
        /// Can be called from instrument callback threads; the update runs asynchronously on the UI
        /// thread.
        /// </summary>
        public void InvokeUpdateUI()
        {
            if (InvokeRequired)
                BeginInvoke(new updateVoidDel(UpdateUI));
            else
                UpdateUI();
        }


        // end thread-safe UI updates //

        // begin convenience methods for accessing Tart config data
        protected double GetTartDbl(TocDef td)
        {
            // Returns NaN for a missing key or a non-numeric entry, so callers must test for NaN
            // and not compare to zero.
            if (tart.TartDic.HasKey(td))
            {
                TartValue tv = tart.TartDic[td] as TartValue;
                if (tv != null)
                    return tv.GetDouble();
            }
            return double.NaN;
        }
        // end convenience methods for accessing Tart config data

        protected string formatDouble(double x)
        {
            // Fixed five decimal places, using the current culture's decimal separator.
            return x.ToString("F05");
        }

        protected virtual string formatDbl(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.General, 10, 5, false);
        }

        protected bool pushCal(TocDef tdCal, double value)
        {
            bool wasSet = false;

            Trace.WriteLine("pushCal( " + tdCal.ToString() + ", " + value.ToString() + " )");
            try
            {
                // Calibration doubles are stored as float, so precision beyond single precision is
                // lost, for example 1.23456789 becomes about 1.234568.
                tart.SetObject(tdCal, (float)value);
                tart.PushObjectToServer(tdCal);
                wasSet = tart.WaitTx(tdCal);
            }
            catch (Exception e)
            {
                string msg = "pushCal failed on: " + tdCal.ToString() + " " + e.Message;
                Notify(TartInstrError.TDB_SET_FAIL, msg);
            }

            // This runs after an exception too, so a throw gives two notifications.
            if (!wasSet)
            {
                string msg = string.Format(Properties.Resources.TartPanel_TartPushFailed, tdCal.ToString(), tdCal, formatDbl(value));
                Notify(TartInstrError.TDB_SET_FAIL, msg);
            }

            return wasSet;
        }

        protected bool pushCal(TocDef tdCal, int ivalue)
        {
            bool wasSet = false;

            Trace.WriteLine("pushCal( " + tdCal.ToString() + ", " + ivalue.ToString() + " )");
            try
            {
                tart.SetObject(tdCal, ivalue);
                tart.PushObjectToServer(tdCal);
                wasSet = tart.WaitTx(tdCal);
            }
            catch (Exception e)
            {
                string msg = "pushCal failed on: " + tdCal.ToString() + " " + e.Message;
                Notify(TartInstrError.TDB_SET_FAIL, msg);
            }

            if (!wasSet)
            {
                string msg = string.Format(Properties.Resources.TartPanel_TartPushFailed, tdCal.ToString(), tdCal, ivalue.ToString());
                Notify(TartInstrError.TDB_SET_FAIL, msg);
            }

            return wasSet;
        }

        /// <summary>
        /// Execute the parent container's standard method to set focus to the calibration page from external view
        /// </summary>
        public void SetFocusToCalibration()
        {
            // Assumes MainApp.App implements IDocViewApp; any other type throws a null reference
            // exception here.
            if ( (MainApp.App as IDocViewApp).CurrentContext != "Calibration")
                (MainApp.App as IDocViewApp).CurrentContext = "Calibration";
        }

        protected bool DoTDBSave() // PERSEPHONE
        {
            bool result = false;

            // The restart is sent only after the save is acknowledged, so an unconfirmed save
            // never triggers a restart.
            tart.SetCmdOpRemote(BaseOp.OpId.TDBSave);
            if (tart.WaitTx(TocDef.CMDT_OPCTRL))
            {
                tart.SetCmdOpRemote(BaseOp.OpId.RestartSystem);
                if (tart.WaitTx(TocDef.CMDT_OPCTRL))
                    result = true;
            }
            Notify(TartInstrError.TDB_PLAIN_MSG, string.Format(" Do TDBSave {0}", result));
            return result;
        }

        public virtual void SpecialDispose(bool disposing)
        {
            if (disposing)
                disconnect();
        }

        protected virtual void disconnect()
        {
        }

        #region Utilities

        protected void ClosePanel()
        {
            // Expects the panel to sit two levels below a CalDocTab; any other parent chain does
            // nothing, and a missing parent throws.
            var docTab = this.Parent.Parent as DocTabs.CalDocTab;
            if (docTab != null)
            {
                docTab.Close();
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The Component Designer design area (Container of the components used in this class).
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Release all resources used by this class
        /// </summary>
        /// <param name="disposing">Boolean flag indicating whether it is disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support 
        /// Must be initialized from "Designer View" so that objects are available for access
        /// </summary>
        private void InitializeComponent()
        {
            // allocate the container for components
            components = new System.ComponentModel.Container();
            
            //
            // TartPanel
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }

} // ns: CalroVex.CommonComponents.TartUI.G3
