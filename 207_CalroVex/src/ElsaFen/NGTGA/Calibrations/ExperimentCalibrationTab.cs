/*
 * Tab that hosts the Curie-point calibration procedure. When the instrument accessor is available
 * at construction, it prepares a per-serial folder for last-used templates and removes the offline
 * message. If that folder holds files, it asks whether to start from them, then loads the
 * procedure template into the layout panel. If the accessor is missing, the offline message stays
 * and no template is loaded. The tab also records the active document name when shown and enables
 * and handles the print command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	public partial class ExperimentCalibrationTab : PrintableDocTabFromStringBase
	{
		#region Variables
		readonly ExperimentCalibrationViewSettings _viewSettings;
        /// <summary>
        /// Static, so one set is shared by every tab instance; null means no set.
        /// </summary>
        public static object[] InstCalSet { get; set; } = null;
		private bool _useLastSaved = false;

		#endregion
		#region Public	//	------------------------ Public members-------------------------------------

		/// <summary>
		/// Gives an array the same length as InstCalSet, holding each element's calibration GUID,
		/// or fixed placeholder text for elements that are not base calibration records; an empty
		/// array when the set is null.
		/// </summary>
		public static string[] InstCalSetGuids 
		{
			get {
				if (InstCalSet == null) return new string[0];
				string[]		ss = new string[InstCalSet.Length];
				for(int i = 0;i<ss.Length;i++) 
				{
					if(InstCalSet[i] is dbBaseTCalData) ss[i] = (InstCalSet[i] as dbBaseTCalData).calibrationGuid;
					else							ss[i] = "Common.Strings.CalGuidNone";
				}
				return ss;
			}
		}
		public static bool AutoExpend { get; set; }
		public ExperimentCalibrationTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)		//parent view in sandbar ribbon
		{
			Title = Resources.CalibrationTabName;
			// Settings of another type leave _viewSettings null, and ConnectView is then skipped.
			_viewSettings = settings as ExperimentCalibrationViewSettings;
			_viewSettings?.ConnectView(this);
			InitializeComponent();
			//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
			var accessor = iiAccessor.GetInstAccessor();	//init StartupInfo
			if (accessor != null)
			{
				// Static and overwritten by each tab built while an accessor exists; it lives
				// under the user's roaming application data, one folder per instrument serial.
				lastUsedTemplateRoot = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
									+ "\\CalroVex\\TRIOS\\Discovery TGA\\LastCalTemplates\\" + accessor.Startup.InstSerial;
				if(!Directory.Exists(lastUsedTemplateRoot)) Directory.CreateDirectory(lastUsedTemplateRoot);
				pnlLayout.Controls.Remove(lblOfflineMessage);				//OnLine
				// The prompt appears only when the folder or any subfolder holds at least one
				// file; answering No keeps the default template path.
				if (LastUsedFileExists())
				{
					var dialogResult = TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.CalibrationSetup, Resources.AutoCalUseLatest,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Thermal.Discovery.NGTGA.IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_Calibrations_ExperimentCalibrationTab_PromptCalibrationSetup());
					if (dialogResult == DialogResult.Yes) {_useLastSaved = true;}
				}
				// Runs after the prompt because it reads _useLastSaved to pick the template
				// folder.
				CreateProcedureTemplate(accessor);
			} 
			//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
			VisibleChanged += GeneralCalibrationTab_VisibleChanged;
		}

		/// <summary>
		/// Only becoming visible updates the shared active document name; hiding leaves the last
		/// value.
		/// </summary>
		private void GeneralCalibrationTab_VisibleChanged(object sender, EventArgs e)
		{
			if(Visible)
			{
				var tab = sender as DocTabBase;
				if(tab != null) ThermalCalibrationBaseDoc.ActiveDocumentName = tab.Doc.FileName;
			}
		}

		#region Factory method called from nightly updater via reflection

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new ExperimentCalibrationViewSettings();
		}

		#endregion

		#endregion
		//==============================================================================================

		#region Private	//	------------------------ Private and Protected members ---------------------
		public static string lastUsedTemplateRoot = "";
		/// <summary>
		/// Opens the Curie-point template from the last-used folder when _useLastSaved is set,
		/// otherwise from the local template path. If the last-used file fails to open, the flag is
		/// cleared and the method retries once with the local path. The retry runs with the flag
		/// false, so it cannot recurse again. A failed local open shows a message and adds no
		/// panel.
		/// </summary>
		private void CreateProcedureTemplate(iiAccessor accessor)
		{
			string calTemplateRoot = iiAccessor.LocalCalTemplatePath;		//Startup.templRoot
			if(_useLastSaved) calTemplateRoot = lastUsedTemplateRoot;
			var filePath = $"{calTemplateRoot}\\TGA.CalibrationTypes.CuriePoint.tmp";
			var template = iiAccessor.OpenTemplateFile(filePath);
			if(template == null) {
				if(_useLastSaved) {
					_useLastSaved = false;			//error in data
					CreateProcedureTemplate(accessor);
					return;
				}
				TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.FailOpenTemplateTitle,
							string.Format(Resources.FailedOpenTemplate, Resources.CalExperimentSetTitle), MessageBoxIcon.Asterisk);
				return;
			}

			// The procedure panel is placed inside pnlLayout, which the designer code docks below
			// the header.
			var addPanel = new ProcedureTemplate(template, "TGA.CalibrationTypes.CuriePoint", accessor, pnlLayout);
			addPanel.Show();
		}
		/// <summary>
		/// Called from the designer's Dispose before the base disposal, so the view leaves its
		/// settings only on managed disposal.
		/// </summary>
		public void SpecialDispose(bool disposing)
		{
			if (disposing)
			{
				_viewSettings.DisconnectView();
			}
		}
		private static bool LastUsedFileExists()
		{
			// Checks that the folder exists before enumerating, since enumerating a missing folder
			// throws; one file anywhere in the tree is enough.
			return Directory.Exists(lastUsedTemplateRoot) && Directory.EnumerateFiles(lastUsedTemplateRoot, "*", SearchOption.AllDirectories).Any();
		}


		//=========== Main menu handelers ============================================================================
		public override bool TweakMenuItem(MenuItemWrapper mi)	/// </summary>	<param name="mi">The menu item to modify.</param>
		{
			var handled = false;
			// MoveTo Print
			switch (mi.MenuCmd)
			{
				case "FilePrint":
					mi.Enabled = true;
					handled = true;
					break;

			}
			if (!handled)
			{
				handled = base.TweakMenuItem(mi);
			}
			return handled;
		}
		/// <summary>
		/// Handles a command delivered by the menu system.
		/// </summary>
		/// <param name="mi">The menu item triggering the command.</param>
		/// <returns>true if the command was handled.</returns>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			var handled = false;

			switch (mi.MenuCmd)
			{
				// Print is handled here; any other command is passed to the base class.
				case "FilePrint":
					handled = true;
					OnPrint();
					break;
			}
			if (!handled)
			{
				handled = base.HandleCmd(mi);
			}

			return handled;
		}

		protected override string PrintString => string.Empty;

		#endregion
	}
}
