using System;
using System.ComponentModel;
using System.Windows.Forms;


using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Clamp-specific geometry manager: supplies clamp wording for the selection UI and routes
    /// clamp menu commands before falling back to the base manager.
    /// </summary>
    public class SimpleStepGeomMgr : AresG3GeometryManager
    {
        #region components

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        #region constructors

        public SimpleStepGeomMgr()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
            // no additional initialization required.
        } //end constructor

        /// <summary>
        /// Release resources when the object is destroyed
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            } // end if
            base.Dispose(disposing);
            // no additional cleanup required.
        } 
        #endregion
        #region methods

        /// <summary>
        /// Changes the visibility of the given menu item based on the geometry manager's
        /// support for it's command.
        /// </summary>
        /// <param name="mi">Menu item to be adjusted</param>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            //assume that we will deal with the command
            string cmd = mi.MenuCmd;
            // Only the cases below set this to false, and only then is the base class asked.
            bool isHandled = true;
            switch (cmd)
            {
                case "GeometryNew":
                    // Enabling depends on the current user's permission to create geometries, not
                    // on instrument state.
                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
                    isHandled = true;
                    break;
                case "ClampManager":
                    // The ClampManager entry is shown through the ribbon geometry view with the
                    // clamp view label.
                    this.TweakRibbonGeometryView(mi, Resources.ViewClamps);
                    break;
                default:
                    isHandled = false;
                    break;
            } //end switch
            // NOTE: no else is necessary here since the default block handles the unsupported state
            //		 of the switch. This test must come first since the default indicates that we do
            //		 not support the command.
            if (!isHandled) isHandled = base.TweakMenuItem(mi);
            return isHandled;
        } //end TweakMenuItem


        /// <summary>
        /// This is called after the entire gui command handler progress finished.
        /// It is a second chance to handle a command that could not by handled by the base classes and
        /// the cmd controller.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // Exceptions from command handling are reported as an instrument error notification
            // and the command counts as unhandled.
            try
            {
                return this.handleCmdImpl(mi);
            } //end try
            catch (Exception ex)
            {
                string errText = String.Format(CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_, mi.MenuCmd, ex.Message);
                ((ITartInstrNotify)this.InstrumentGeometry).Notify(NotificationLevel.Error,
                    TartInstrError.AresGeomHandleCmdEx, errText);
                return false;
            } //end catch
        } //end HandlCmd

        /// <summary>
        /// Notified when the geometry selection changes, passed to derived classes via this method
        /// </summary>
        protected override void OnSelectedGeometryChanged()
        {
            // Base handling runs first so the new selection is in place before the clamp change
            // command is raised.
            base.OnSelectedGeometryChanged();
            this.handleClampChange();
        }

        #endregion

        #region properties

        /// <summary>
        /// Title text use in select geometry dialog
        /// </summary>
        protected override string SelectGeometryTitle
        {
            get
            {
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.SelectClampTitle;
            }
        } //end SelectGeometryTitle

        /// <summary>        
        /// Select geometry tooltip title
        /// </summary>
        protected override string SelectGeometryToolTipTitle
        {
            get
            {
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.SelectClampToolTipTitle;
            }
        } //end SelectGeometryToolTitpTItle

        /// <summary>
        /// Select Geometry tooltip text
        /// </summary>
        protected override string SelectGeometryToolTipText
        {
            get
            {
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.SelectClampToolTipText;
            }
        } //end SelectGeometryToolText

        /// <summary>
        /// The message displayed when there are no existing geometry instances of this geometry's class type,
        /// which currently are displayed / saved in the GeneralDB. Only when this method returns null, will the
        /// GeometryEditor windows be brought to default state after some cleaning-up with the GeometryManager.
        /// </summary>
        public override string PromptSelectOrCreateGeometry
        {
            get
            {
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.PromptSelectOrCreateClamp;
            }
        }

        #endregion


        /// <summary>
        /// Handles ClampManager and RibbonGeometryNew here; any other command goes on to the base
        /// HandleCmd.
        /// </summary>
        private bool handleCmdImpl(MenuItemWrapper mi)
        {
            //assume that we will deal with the command
            string cmd = mi.MenuCmd;
            bool isHandled = true;
            switch (cmd)
            {
                case "ClampManager":
                    ClampManager.ShowClampManager(this.ActiveInstrument);
                    break;
                case "RibbonGeometryNew":
                   // If the active instrument is not an IInstrumentGeometry, null is passed.
                   ClampManager.CreateNewClamp(this.ActiveInstrument as IInstrumentGeometry);
                    break;
                default:
                    isHandled = false;
                    break;
            } //end switch
            // NOTE: no else is necessary here since the default block handles the unsupported state
            //		 of the switch. This test must come first since the default indicates that we do
            //		 not support the command.
            if (!isHandled) isHandled = base.HandleCmd(mi);
            return isHandled;
        } //end handleCmdImpl
      
        /// <summary>
        /// Null when no geometry document is selected or its geometry is not a clamp.
        /// </summary>
        private IDmaClamp SelectedClamp
        {
            get
            {
                GeometryDoc geomDoc = this.SelectedGeometryDoc as GeometryDoc;
                if (geomDoc != null) return geomDoc.Geometry as IDmaClamp;
                return null;
            }
        }

        /// <summary>
        /// May be called after an automatic creation of a new clamp.
        /// Called after a compatible clamp was selected in the 
        /// clamp choice window.
        /// </summary>
        private void handleClampChange()
        {
            //if instrument is unused and this was an app automation call 
            //then don't do anything
            if (!this.ActiveInstrument.IsOnline || MainApp.App.InvokeRequiredForUI || (MainApp.App as IAppAutomation).IsScriptContext) return;
            // The change is forwarded as a ClampChange command so the application's command
            // handler reacts to it; nothing happens if the application is not an ICmdConsumer.
            ICmdConsumer executor = MainApp.App as ICmdConsumer;
            if (executor != null)
            {
                MenuItemWrapper mi = new MenuItemWrapper("ClampChange");
                executor.HandleCmd(mi);
            }
        } //end handleClampChange



    } //end class SimpleStepGeomMgr
} //end namespace CalroVex.CommonComponents.InstrumentAresG3
