/*
 * Manages clamp geometries for an instrument, adapting the general geometry manager's menus,
 * commands and prompts to clamps. Menu state (TweakMenuItem) and command execution (HandleCmd)
 * each check a few clamp-specific commands first and pass any other command to the base class.
 * Clamp management and creation go to ClampManager. When the selected geometry changes, it may
 * raise a "ClampChange" command to the application. The UI titles and prompts come from clamp
 * resource strings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public class SimpleStepGeomMgr : AresG2GeometryManager
	{
		private IContainer components = null;

		public SimpleStepGeomMgr() : base()
		{
			InitializeComponent();
		}

		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			Debug.Assert(mi != null);

			string cmd = mi.MenuCmd;

			bool handled = true;
			switch (cmd)
			{
				case "GeometryNew":
					// "GeometryNew" is enabled only when the current user has the
					// create-geometries setting, and it is re-evaluated each time the item is
					// tweaked.
					mi.Enabled = App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
					break;

				case "ClampManager":
					base.TweakRibbonGeometryView(mi, Resources.ViewClamps);
					break;

				default:
					handled = false;
					break;
			}

			// Unrecognised commands fall through to the base manager, so the result reports
			// whether either level handled them.
			if (!handled)
				handled = base.TweakMenuItem(mi);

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
                // Any exception from handleCmdImpl, including one from base.HandleCmd, is reported
                // as a Fatal notification with the command name and message, and the command
                // counts as not handled.
                string sMsg = string.Format(Resources.AresG2GeometryManager_TweakMenuItem_Command___0__Message___1_,
					                            mi.MenuCmd,
					                            ex.Message);

				(InstrumentGeometry as ITartInstrNotify).Notify(NotificationLevel.Fatal, TartInstrError.AresGeomHandleCmdEx, sMsg);
				return false;
			}
		}
		protected override void OnSelectedGeometryChanged()
		{
			base.OnSelectedGeometryChanged();

			// The base class processes the selection change before the clamp change is announced.
			handleClampChange();
		}

		protected override string SelectGeometryTitle
		{
			get
			{
				return Resources.SelectClampTitle;
			}
		}

		protected override string SelectGeometryToolTipTitle
		{
			get
			{
				return Resources.SelectClampToolTipTitle;
			}
		}

		protected override string SelectGeometryToolTipText
		{
			get
			{
				return Resources.SelectClampToolTipText;
			}
		}

		public override string PromptSelectOrCreateGeometry
		{
			get
			{
				return Resources.PromptSelectOrCreateClamp;
			}
		}


		private bool handleCmdImpl(MenuItemWrapper mi)
		{
			Debug.Assert(mi != null);

			string cmd = mi.MenuCmd;
			bool handled = true;
			switch (cmd)
			{
				case "ClampManager":
                    ClampManager.ShowClampManager(base.ActiveInstrument);
					break;

				case "RibbonGeometryNew":
                    // The "as" cast yields null when the active instrument does not implement
                    // IInstrumentGeometry.
                    ClampManager.CreateNewClamp(base.ActiveInstrument as IInstrumentGeometry);
					break;

				default:
					handled = false;
					break;
			}

			if (!handled)
				handled = base.HandleCmd(mi);

			return handled;
		}


		private IDmaClamp SelectedClamp
		{
			get
			{ 
				GeometryDoc gdoc = this.SelectedGeometryDoc as GeometryDoc;
				// Null when the selected document is not a GeometryDoc or its geometry is not an
				// IDmaClamp.
				return (gdoc != null) ? (gdoc.Geometry as IDmaClamp) : null;
			}
		}

		private void handleClampChange()
		{
            // "ClampChange" is sent only when the instrument is online, no UI-thread invoke is
            // required, and no script is running; otherwise a selection change raises nothing.
            if ( base.ActiveInstrument.IsOnline && !App.InvokeRequiredForUI && !((App as IAppAutomation).IsScriptContext) )
			{
				ICmdConsumer tartmain = App as ICmdConsumer;
				if (tartmain != null)
				{
					MenuItemWrapper miw = new MenuItemWrapper("ClampChange");
					tartmain.HandleCmd(miw);
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on explicit disposal, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
