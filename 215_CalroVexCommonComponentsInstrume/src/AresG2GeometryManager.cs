/*
 * Extends the shared GeometryManager for the ARES G2 instrument. It keys its recent-geometry list
 * by instrument type and, outside LsRace mode, merges the base geometry menu with its own
 * designer-built tools menu. It adds a "GeometrySend" command, and both menu tweaking and command
 * handling let the base class act first, reporting any exception through the instrument's notify
 * interface and returning false. When the selected geometry or its contents change, it pushes tool
 * expansion to the instrument, but only when not initializing and the instrument is online, idle
 * and master.
 */
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class AresG2GeometryManager : GeometryManager
    {
        /// <summary>
        /// Holds the instrument tool items; it is created in InitializeComponent and appended after
        /// the base geometry items.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Owns the context menu strips, so disposing it in Dispose releases them.
        /// </summary>
        private IContainer components = null;

        public AresG2GeometryManager()
        {
            // The recent list is keyed before InitializeComponent runs, so the key getter needs
            // MainApp.App to implement IHasInstrument at construction time, or the cast's result
            // is null and the getter throws.
            InitializeRecentList(LocalGeometryManagerKey);
            InitializeComponent();
        }
        protected string LocalGeometryManagerKey
        {
            get
            {
                // This default is kept when the app's instrument is not an AresG2Instrument or is
                // the TestMinstrumentSim type; otherwise an instrument type printing as "Foo"
                // gives the key "FooGeometryManager".
                string id = "AresG2GeometryManagerKey";
                AresG2Instrument inst = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
                if (inst != null)
                {
                    if (inst.InstrumentType != InstrumentType.TestMinstrumentSim)
                        id = inst.InstrumentType.ToString() + "GeometryManager";
                }
                return id;
            }
        }

        protected override bool CalibrationTabSupported => true;

        protected override ContextMenuStrip GetContextMenuStrip()
        {
            //do not show ARES G2 Tools menu for LSRACE mode.
            if (MainApp.App.UserLevel != UserLevels.LsRace)
            {
                // A new strip owned by components is built on every call, with the base geometry
                // items first and the instrument tools second.
                ContextMenuStrip stripToAppend = new ContextMenuStrip(components);

                //load geometry editing items
                AppendToolStripMenuItems(base.GetContextMenuStrip(), stripToAppend);

                //now the instrument's tools
                AppendToolStripMenuItems(contextMenuStrip, stripToAppend);

                return stripToAppend;
            }
            else
                return base.GetContextMenuStrip();
        }

        /// <summary>
        /// Enables or disables a menu item according to the instrument state.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            try
            {
                return tweakMenuItemImpl(mi);
            }
            catch (Exception ex)
            {
                string msg = string.Format(Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_, mi.MenuCmd, ex.Message);
                (InstrumentGeometry as ITartInstrNotify).Notify(NotificationLevel.InstrError, TartInstrError.AresGeomTweakMenuEx, msg);
                return false;
            }
        }
        private bool tweakMenuItemImpl(MenuItemWrapper menuItem)
        {
            // Tell the base class to tweak its menu items first.
            bool handled = base.TweakMenuItem(menuItem);
            if (!handled)
            {
                // Starting from the current state means a command this switch does not know keeps
                // its enabled flag unchanged.
                bool enable = menuItem.Enabled;
                switch (menuItem.MenuCmd)
                {
                    case "GeometrySend":
                        // Short-circuiting disables the item when the geometry is not an
                        // ITartInstrument; otherwise it needs both calibration rights and an
                        // online instrument.
                        enable = (InstrumentGeometry is ITartInstrument) &&
                            (InstrumentGeometry as ITartInstrument).CanUserCalibrate &&
                            (InstrumentGeometry as ITartInstrument).IsOnline;
                        // Indicate a successful tweak.
                        handled = true;
                        break;
                }

                if (handled)
                {
                    // Enabled is assigned only when it actually changes.
                    if (enable != menuItem.Enabled)
                        menuItem.Enabled = enable;
                }
            }

            return handled;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            try
            {
                return handleCmdImpl(mi);
            }
            catch (Exception ex)
            {
                string msg = string.Format(Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_, mi.MenuCmd, ex.Message);
                (InstrumentGeometry as ITartInstrNotify).Notify(NotificationLevel.InstrError, TartInstrError.AresGeomHandleCmdEx, msg);
                return false;
            }
        }

        private bool handleCmdImpl(MenuItemWrapper mi)
        {
            // Let the base class try first.
            bool handled = base.HandleCmd(mi);
            if (!handled)
            {
                switch (mi.MenuCmd)
                {
                    case "GeometrySend":
                        // The command counts as handled even when SendSelectedGeometry's guards
                        // stop it from sending.
                        SendSelectedGeometry();
                        handled = true;
                        break;
                }
            }
            return handled;
        }
        #region Action methods - e.g., Pull, Push calibration values
        /// <summary>
        /// Send the geometry for the Ares to change.
        /// </summary>
        void SendSelectedGeometry()
        {
            // Commands arriving while initializing are ignored.
            if (!Initializing)
            {
                ITartInstrument inst = InstrumentGeometry as ITartInstrument;
                // Sending needs the instrument online, not running and master; otherwise nothing
                // happens and no message is shown.
                if (inst.IsOnline && !inst.IsRunning && inst.IsMaster)
                {
                    GeometryDoc gd = SelectedGeometryDoc as GeometryDoc;
                    if (gd != null)
                    {
                        //for Ares send the master...
                        InstrumentGeometry.SendGeometry( /*send master*/gd.Geometry);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same guards as SendSelectedGeometry, then hands the selected geometry and
        /// instrument to GeometryAresG2Helper.
        /// </summary>
        void PushToolExpansion()
        {
            if (!Initializing)
            {
                ITartInstrument inst = InstrumentGeometry as ITartInstrument;
                if (inst.IsOnline && !inst.IsRunning && inst.IsMaster)
                {
                    GeometryDoc gd = SelectedGeometryDoc as GeometryDoc;
                    if (gd != null)
                        GeometryAresG2Helper.PushToolExpansion(gd.Geometry, inst);
                }
            }
        }
        #endregion

        /// <summary>
        /// Unlike OnSelectedGeometryChanged, this override does not call the base method; any
        /// content change goes straight to PushToolExpansion.
        /// </summary>
        protected override void OnActiveGeometryContentsChanged(List<Guid> scalarsChanged)
        {
            // user is changing calibration (maybe by pressing Enter key in a textbox)
            PushToolExpansion();
        }
        protected override void OnSelectedGeometryChanged()
        {
            // The base method runs first, so the selection it updates is the one PushToolExpansion
            // reads.
            base.OnSelectedGeometryChanged();

            // they chose a different file (e.g., to reload old values)
            PushToolExpansion();
        }
        #region Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, and the base class is
            // always disposed afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresG2GeometryManager));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // AresG2GeometryManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "AresG2GeometryManager";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
