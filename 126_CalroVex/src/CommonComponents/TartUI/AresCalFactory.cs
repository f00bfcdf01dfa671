/*
 * Gates and launches the ARES, RSA and DMA calibration work for one instrument. The CanDo checks
 * test the instrument's state, or ask TartCalFactory, and count matching zones in the open results
 * document; menu handlers can use them to decide what to offer. The analysis methods either add a
 * new view of a calibration type to the document or reuse an existing one, then make it the active
 * view. The calibration commands ask for confirmation in a message box and then run a named
 * instrument script through DoScript. The load and save commands move calibration files through
 * file dialogs and, when the instrument is online, show PutAresCalBox. Every modal dialog is
 * passed a lambda that fetches its default result from the locator singleton.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using CalroVex.CommonComponents.TartUI.G3.Forms;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3
{
    /// <summary>
    /// Encapsulates all of the code to do various ARES, RSA and DMA(3-point bend) calibrations.
    /// Views are created, etc that are then appended to the current document.
    /// </summary>
    public class AresCalFactory
    {
		/// <summary>
		/// Two filter entries: calibration files with the .tart extension, and all files. It is
		/// shared by the load and save dialogs.
		/// </summary>
		private const string filterStr = @"Ares Calibration files (*.tart)|*.tart|All Files(*.*)|*.*";

		/// <summary>
		/// Analysis for Filter Cal
		/// </summary>
		public static bool CanDoFilterCalCalc(IInstrument instr, IAppDoc doc)
		{
			// A document that is not an IResultsDoc returns false straight away, and
			// TartCalFactory is never asked.
			IResultsDoc rd = doc as IResultsDoc;
			return (rd != null && TartCalFactory.CanDoFilterCalCalc(instr, rd.Results) );
      }

		public static void DoFilterCalCalc(Form parentForm, IInstrument instr, IAppDoc doc)
		{
			// UserLevel is compared as an int. Any level above 3 returns without adding a view,
			// and the caller gets no signal that nothing happened.
			if ((int)(instr.UserLevel) <= 3) // Minions do not see the calibration analysis
			{
				// A new view is created on every call, with no search of doc.Views. Calling this
				// twice leaves two filter analysis views in the document.
				IAppViewSettings avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalFilterAnalysis);
				doc.AddView(avs);
				doc.ActiveView = avs;
			}
        }
		/// <summary>
		/// Analysis for AD Gain Cal
		/// </summary>
		public static bool CanDoADGainCalCalc(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			return (rd != null && TartCalFactory.CanDoADGainCalCalc(instr, rd.Results) );
      }

		/// <summary>
		/// Same flow as DoFilterCalCalc, but it adds a new AD gain analysis view each time.
		/// </summary>
		public static void DoADGainCalCalc(Form parentForm, IInstrument instr, IAppDoc doc)
		{
			if ((int)(instr.UserLevel) <= 3) // Minions do not see the calibration analysis
			{
				IAppViewSettings avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalADGainAnalysis);
				doc.AddView(avs);
				doc.ActiveView = avs;
			}
        }

		/// <summary>
		/// Analysis for Ares Phase Cal
		/// </summary>
		/// <param name="ospFlag">Optional structural phase, else axial</param>
		public static bool CanDoPhaseCalCalc(IInstrument instr, IAppDoc doc, bool ospFlag)
		{
			// The gates run in a fixed order: the instrument must be an AresG3Instrument, online,
			// master, and allowed to service calibrate, and the document must carry results. The
			// first gate that fails returns false.
			if (!(instr is AresG3Instrument))
			{
				return (false);
			}

			AresG3Instrument ares = instr as AresG3Instrument;

			if (!ares.IsOnline || !ares.IsMaster)
			{
				return (false);
			}

			if (!(ares.CanServiceCalibrate))
			{
				return (false);
			}

			IResultsDoc rd = doc as IResultsDoc;

			if (rd == null)
			{
				return (false);
			}

			// cnt counts the zones that match the chosen procedure and ramp pair. With ospFlag
			// false, the match is InitialCondition with AresForceTqCal. With ospFlag true, it is
			// OscillationPosition with ExtendedFrequencyCal.
			int cnt = 0;
			IResultsFile rf = rd.Results;

			// There has to be 1 Cal Phase - but it can be in the leading or following Init zones
			if (ospFlag == false)
			{
				foreach (IResultsZone rz in rf)
				{
					if (rz.ProcedureType == ProcedureType.InitialCondition && rz.RampType == (int) InitialRampType.AresForceTqCal)
					{
						cnt++;
					}
				}
			}
			else
			{
				foreach (IResultsZone rz in rf)
				{
					if (rz.ProcedureType == ProcedureType.OscillationPosition && rz.RampType == (int) OspRampType.ExtendedFrequencyCal)
					{
						cnt++;
					}
				}
			}
			// Exactly one match is required. A file with one matching zone before the test and
			// another after it gives cnt 2 and returns false, and no matching zone gives 0 and
			// also returns false.
			return (cnt == 1);
      }

		/// <summary>
		/// Analysis for Ares OSP Normal Position Cal
		/// </summary>
		public static bool CanDoOspForcePosCal(IInstrument instr, IAppDoc doc)
		{
			// Uses the same instrument and document gates as CanDoPhaseCalCalc, in the same order.
			if (!(instr is AresG3Instrument))
			{
				return (false);
			}

			AresG3Instrument ares = instr as AresG3Instrument;

			if (!ares.IsOnline || !ares.IsMaster)
			{
				return (false);
			}

			if (!(ares.CanServiceCalibrate))
			{
				return (false);
			}

			IResultsDoc rd = doc as IResultsDoc;

			if (rd == null)
			{
				return (false);
			}

			int cnt = 0;
			IResultsFile rf = rd.Results;

			// There has to be 1 Steady Normal Calibration - but it can be in the leading or following Init zones
			foreach (IResultsZone rz in rf)
			{
				// Only OscillationForce zones with the PositionConstCal ramp are counted.
				if (rz.ProcedureType == ProcedureType.OscillationForce && rz.RampType == (int)OspRampType.PositionConstCal)
				{
					cnt++;
				}
			}
			// Exactly one such zone enables the analysis. Zero or two or more disables it.
			return (cnt == 1);
		}

		/// <summary>
		/// Expects doc to be an IResultsDoc, which CanDoOspForcePosCal establishes. The rf local is
		/// not read afterwards.
		/// </summary>
		public static void DoOspForcePosCal(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			ResultsFileAresG3 rf = rd.Results as ResultsFileAresG3;

			// Find or create a view
			IAppViewSettings avs = null;

			// The loop does not break. If several views of this type exist, the last one in
			// doc.Views is the one reused.
			foreach (IAppViewSettings view in doc.Views)
			{
				if (view.Type == (int)AppViewType.CalOspForcePositionAnalysis)
				{
					avs = view;
				}
			}
			// A view is created and added only when none of this type exists, so repeated calls
			// keep a single force/position analysis view.
			if (avs == null)
			{
				avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalOspForcePositionAnalysis);
				doc.AddView(avs);
			}

			// Make it active
			doc.ActiveView = avs;
		}

		/// <summary>
		/// Analysis for DMA Force/Position Cal
		/// </summary>
		public static bool CanDoDMAForcePosCal(IInstrument instr, IAppDoc doc)
		{
			// Uses the same instrument and document gates as the other zone-counting checks.
			if (!(instr is AresG3Instrument))
			{
				return (false);
			}

			AresG3Instrument ares = instr as AresG3Instrument;

			if (!ares.IsOnline || !ares.IsMaster)
			{
				return (false);
			}

			if (!(ares.CanServiceCalibrate))
			{
				return (false);
			}

			IResultsDoc rd = doc as IResultsDoc;

			if (rd == null)
			{
				return (false);
			}

			int cnt = 0;
			IResultsFile rf = rd.Results;

			// There has to be at least 2 Transducer Calibrations - but it can be in the leading or following Init zones
			foreach (IResultsZone rz in rf)
			{
				// Counts DmaInitialCondition zones whose ramp is DmaForcePositionCal.
				if (rz.ProcedureType == ProcedureType.DmaInitialCondition && rz.RampType == (int)InitialRampType.DmaForcePositionCal)
				{
					cnt++;
				}
			}
			// This is a minimum rather than an exact count. For example, 3 matching zones give
			// true and 1 gives false.
			return (cnt >= 2); // 2 or 3 supported
        }

		/// <summary>
		/// Find-or-create like DoOspForcePosCal, keyed on the DMA force/position view type.
		/// </summary>
		public static void DoDMAForcePosAnalysis(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			ResultsFileAresG3 rf = rd.Results as ResultsFileAresG3;

			// Find or create a view
			IAppViewSettings avs = null;

			foreach (IAppViewSettings view in doc.Views)
			{
				if (view.Type == (int)AppViewType.CalDmaForcePositionAnalysis)
				{
					avs = view;
				}
			}
			if (avs == null)
			{
				avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalDmaForcePositionAnalysis);
				doc.AddView(avs);
			}

			// Make it active
			doc.ActiveView = avs;
		}

		/// <summary>
		/// Analysis for DMA Inertia Phase Cal
		/// </summary>
		public static bool CanDoDMAInertiaPhaseCal(IInstrument instr, IAppDoc doc)
		{
			if (!(instr is AresG3Instrument))
			{
				return (false);
			}

			AresG3Instrument ares = instr as AresG3Instrument;

			if (!ares.IsOnline || !ares.IsMaster)
			{
				return (false);
			}

			if (!(ares.CanServiceCalibrate))
			{
				return (false);
			}

			IResultsDoc rd = doc as IResultsDoc;

			if (rd == null)
			{
				return (false);
			}

			int cnt = 0;
			IResultsFile rf = rd.Results;

			// There has to be 1 Cal Phase - but it can be in the leading or following Init zones
			foreach (IResultsZone rz in rf)
			{
				// Counts InitialCondition zones with the FreeInertiaCal ramp.
				if (rz.ProcedureType == ProcedureType.InitialCondition && rz.RampType == (int)InitialRampType.FreeInertiaCal)
				{
					cnt++;
				}
			}
			// At least one zone is enough here. The ARES phase check differs: it needs exactly
			// one.
			return (cnt >= 1);
		}

		/// <summary>
		/// Reuses the last existing DMA inertia phase view, or adds a new one, then activates it.
		/// </summary>
		public static void DoDMAInertiaPhaseCal(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			ResultsFileAresG3 rf = rd.Results as ResultsFileAresG3;

			// Find or create a view
			IAppViewSettings avs = null;

			foreach (IAppViewSettings view in doc.Views)
			{
				if (view.Type == (int)AppViewType.CalDMAInertiaPhaseAnalysis)
				{
					avs = view;
				}
			}
			if (avs == null)
			{
				avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalDMAInertiaPhaseAnalysis);
				doc.AddView(avs);
			}

			// Make it active
			doc.ActiveView = avs;
		}

		/// <summary>
		/// Expects doc to be an IResultsDoc. Users above level 3 get no view.
		/// </summary>
		public static void DoPhaseCalCalc(Form parentForm, IInstrument instr, IAppDoc doc)
        {
			IResultsDoc rd = doc as IResultsDoc;
			ResultsFileAresG3 rf = rd.Results as ResultsFileAresG3;

			if ((int)(instr.UserLevel) <= 3) // Minions do not see the calibration analysis
			{
				bool isSplineCal = SplinePhaseCalTab.SupportsSplineCal(instr);

				// Instruments that support spline calibration get the spline area analysis; all
				// others get the direct area analysis. Only views of the chosen type are searched
				// for reuse.
				AppViewType avType = SplinePhaseCalTab.SupportsSplineCal(instr) ? AppViewType.CalRheoSplineAreaAnalysis : AppViewType.CalRheoDirectAreaAnalysis;

				// Find or create a view
				IAppViewSettings avs = null;

				foreach (IAppViewSettings view in doc.Views)
				{
					if (view.Type == (int)avType)
					{
						avs = view;
					}
				}
				// A view is created only when no view of the chosen type exists. The other area
				// type is never created or removed here.
				if (avs == null)
				{
                    avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(avType);
					doc.AddView(avs);
				}

				// Make it active
				doc.ActiveView = avs;
			}
		}

		public static void DoOSPPhaseCalCalc(Form parentForm, IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			ResultsFileAresG3 rf = rd.Results as ResultsFileAresG3;
			// The spline capability is read from OspPhaseCalTab here, not from SplinePhaseCalTab.
			bool isSplineCal = OspPhaseCalTab.SupportsSplineCal(instr);

			// The OSP analysis has only a spline form. An instrument without spline support gets
			// no view at any user level.
			if ((int)(instr.UserLevel) <= 3 && isSplineCal == true) // Minions do not see the calibration analysis
			{
				AppViewType avType = AppViewType.CalOspSplineAreaAnalysis;

				// Find or create a view
				IAppViewSettings avs = null;

				foreach (IAppViewSettings view in doc.Views)
				{
					if (view.Type == (int)avType)
					{
						avs = view;
					}
				}
				if (avs == null)
				{
					avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(avType);
					doc.AddView(avs);
				}

				// Make it active
				doc.ActiveView = avs;
			}
		}
		/// <summary>
		/// Lets the user pick a calibration file and loads it into the instrument's SuperTart. If
		/// the instrument is online, it then shows PutAresCalBox in AllData mode. The instr
		/// argument must be an AresG3Instrument.
		/// </summary>
		public static void LoadAresCalFile(IInstrument instr)
		{
			AresG3Instrument ares = instr as AresG3Instrument;
			// The dialog starts on the instrument's own file path, and its default extension is
			// taken from that path. A path with no extension gives an empty default extension.
			string origFile = ares.InstrumentFile;

			string calFile = origFile;
			string ext = System.IO.Path.GetExtension(calFile);

			using (var dialog = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
			{
				(DialogResult result, string fileName) = dialog.ShowDialog(
					(dlg) =>
					{
						dlg.Title = Resources.AresCalFactory_LoadAresCalFile_Load_Ares_Calibration;
						dlg.FileName = calFile;
						dlg.DefaultExt = ext;
						dlg.Filter = filterStr;
						dlg.FilterIndex = 0;
					},
					(res, dlg) => dlg.FileName,
					() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
							Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>()
							 .CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForLoadAresCalFile(calFile));

				// Cancel or any result other than OK leaves the instrument untouched.
				if (result == DialogResult.OK)
				{
					// Got the file name, do it now.
					ares.SuperTart.LoadCalFile(fileName);
					// Offline, the file is still loaded into SuperTart but nothing is sent through
					// PutAresCalBox.
					if (ares.IsOnline)
					{
						using (var calBox = DialogWrapper.CreateFromForm(
							new PutAresCalBox((AresG3Instrument)ares, CalModeTypes.AllData)))
						{
							calBox.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
								.Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>()
								.CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBox());
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the instrument's calibration to a file the user chooses. The instr argument must
		/// implement IAresG3Instrument; the save call at the end goes through ITartInstrument.
		/// </summary>
		public static void SaveAresCalFile(IInstrument instr)
		{
			IAresG3Instrument ares = instr as IAresG3Instrument;
			string origFile = ares.InstrumentFile;

			string calFile = origFile;
			// As in LoadAresCalFile, the suggested name and extension come from the instrument's
			// current file.
			string ext = System.IO.Path.GetExtension(calFile);

			using (var dialog = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))
			{
				(DialogResult result, string fileName) = dialog.ShowDialog(
					(dlg) =>
					{
						dlg.Title = Resources.AresCalFactory_SaveAresCalFile_Save_Ares_Calibration;
						dlg.FileName = calFile;
						dlg.DefaultExt = ext;
						dlg.Filter = filterStr;
						dlg.FilterIndex = 0;
					},
					(res, dlg) => dlg.FileName,
					() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
							Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>()
							.CommonComponents_TartUI_AresCalFactory_PromptGetFilePathForSaveAresCalFile(calFile));

				// When the user confirms and the instrument is online, PutAresCalBox is shown in
				// CalData mode before the file is written.
				if (result == DialogResult.OK && ares.IsOnline)
				{
					using (var calBox = DialogWrapper.CreateFromForm(
						new PutAresCalBox(ares, CalModeTypes.CalData)))
					{
						calBox.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptPutAresCalBoxSave());
					}
				}
				// The file is written on OK whether the instrument is online or not. Offline, only
				// this step runs.
				if (result == DialogResult.OK)
					((ITartInstrument)ares).SuperTart.SaveCalFile(fileName);
			}
		}
		/// <summary>
		/// The default overload runs the script with no calibration TocDef (NULL).
		/// </summary>
		public static void DoScript([Localizable(false)] string progName, IAresG3Instrument ares)
		{
			// TocDef.NULL is passed through, so AresTartScalars instruments have their ActiveCalTD
			// set to NULL before the script runs.
			DoScript(progName, ares, TocDef.NULL);
		}

		public static void DoScript([Localizable(false)] string progName, IAresG3Instrument ares, TocDef logTD)
		{
			// The log TocDef is stored only when GeneralScalars is an AresTartScalars. With any
			// other scalars type it is dropped and the script still runs.
			if (ares.GeneralScalars is AresTartScalars)
			{
				(ares.GeneralScalars as AresTartScalars).ActiveCalTD = logTD;
			}
			// A new AresG3CodeWrapper is built for each call, and the script named by progName
			// runs on it.
			AresG3CodeWrapper ts = new AresG3CodeWrapper(ares);
			ts.DoScript(progName);
		}


		internal static string BuildTitle(IAresG3Instrument ares, string rootTitle)
		{
			// For example, an instrument named ARES-1 with root title Filter gives "ARES-1 :
			// Filter".
			return ares.TartUI.InstrumentName + " : " + rootTitle;
		}

		/// <summary>
		/// Show the dialog that lets the user view/change the "impairments" used to calculate actual temperatures.
		/// </summary>
		public static void DoTempOffset(Form parentForm, IAresG3Instrument ares)
		{
			// The TempOffsetForm is shown modal to parentForm and disposed when the using block
			// ends. Its dialog result is not examined.
			using (var impairmentsDialog = DialogWrapper.CreateFromForm(new TempOffsetForm(ares)))
			{
				impairmentsDialog.ShowDialog(parentForm,
					() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoTempOffset());
			}
		}

		/// <summary>
		/// Impairment calibration
		/// </summary>
		public static void DoImpairments(Form parentForm, IAresG3Instrument ares)
        {
			// Only OK runs the ImpairMapCal script. Cancel does nothing.
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalImpairmentsTitle), Resources.AresCalImpairmentsPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalImpairments()) == DialogResult.OK)
			{
				DoScript("ImpairMapCal", ares);
			}
        }

		/// <summary>
		/// DSP calibration
		/// </summary>
		public static void DoDSPCal(Form parentForm, IAresG3Instrument ares)
        {
			// Confirmation with OK runs the DSPCal script.
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalDSPTitle), Resources.AresCalDSPPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalDSP()) == DialogResult.OK)
			{
				DoScript("DSPCal", ares);
			}
        }
		
		/// <summary>
		/// Motor map calibration
		/// </summary>
		public static void DoMotorMap(Form parentForm, IAresG3Instrument ares)
        {
			// Unlike most prompts here, the title is the raw resource without the instrument name,
			// and the icon is Asterisk.
			if (TAMessageBox.Show(parentForm, Resources.AresCalMotorMapTitle, Resources.AresCalMotorMapPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorMap()) == DialogResult.OK)
			{
				DoScript("MotorMapCal", ares);
			}
        }

        /// <summary>
        /// Parallel plate offset calibration
        /// </summary>
        public static void DoSteelCal(Form parentForm, IAresG3Instrument ares)
        {
			// RSAG2 goes to the three-point-bend path. Every other instrument type, DMA included,
			// takes the torsion path.
			if (ares.InstrumentType == InstrumentType.RSAG2)
			{
				DoSteelCalRSA(parentForm, ares);
			}
			else
			{
				DoSteelCalAres(parentForm, ares);
			}
        }
		public static void DoSteelCalAres(Form parentForm, IAresG3Instrument ares)
		{
			// The selected geometry must be a TorsionFixture. Any other geometry, or none, shows
			// the bad-geometry warning.
			TorsionFixture tf = ares.GeometryManager.SelectedGeometry as TorsionFixture;

			if (tf != null)
			{
				// A torsion fixture that is not rectangular falls through silently: no prompt, no
				// warning, no script.
				if ((bool)(tf.IsRectangular))
				{
					if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalPhaseTitle), Resources.AresCalPhasePrompt,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalPhase()) == DialogResult.OK)
					{
						// The geometry is sent to the instrument before SteelCal starts, and both
						// steps run only after OK.
						ares.SendGeometry(tf);

						DoScript("SteelCal", ares);
					}
				}
			}
			else
			{
				TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalPhaseTitle), Resources.AresCalPhaseBadGeomAres, MessageBoxIcon.Warning);
			}
		}

		public static void DoSteelCalRSA(Form parentForm, IAresG3Instrument ares)
		{
			// The selected geometry must be a ThreePointBendingFixture. Otherwise the RSA-specific
			// warning is shown.
			ThreePointBendingFixture tpb = ares.GeometryManager.SelectedGeometry as ThreePointBendingFixture;

			if (tpb != null)
			{
					if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalPhaseTitle), Resources.AresCalPhasePrompt,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalPhaseRSA()) == DialogResult.OK)
					{
						// Sends the bending fixture, then runs the same SteelCal script as the
						// ARES path, with an RSA-specific default-result prompt.
						ares.SendGeometry(tpb);

						DoScript("SteelCal", ares);
					}
			}
			else
			{
				TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalPhaseTitle), Resources.AresCalPhaseBadGeomRSA, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Filter calibration
		/// </summary>
		public static void DoFilterCal(Form parentForm, IAresG3Instrument ares)
        {
			// Confirmation with OK runs the FilterCal script.
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalFilterTitle), Resources.AresCalFilterPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalFilter()) == DialogResult.OK)
			{
				DoScript("FilterCal", ares);
			}
        }

		/// <summary>
		/// Filter calibration for Ares OSP
		/// </summary>
		public static void DoFilterCalOSP(Form parentForm, IAresG3Instrument ares)
		{
			// Same as DoFilterCal, but with the OSP title, prompt and FilterCalOsp script.
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalFilterOSPTitle), Resources.AresCalFilterOSPPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalFilterOSP()) == DialogResult.OK)
			{
				DoScript("FilterCalOsp", ares);
			}
		}

		/// <summary>
		/// OSP  calibration
		/// </summary>
		public static void DoOSPNormalPositionCal(Form parentForm, IAresG3Instrument ares)
		{
			// Confirmation with OK runs the CalibrateNormPosOutput script.
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalOSPNormalPositionTitle), Resources.AresCalOSPNormalPositionPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalOSPNormalPosition()) == DialogResult.OK)
			{
				DoScript("CalibrateNormPosOutput", ares);
			}
		}

		/// <summary>
		/// AD Gain calibration
		/// </summary>
		public static void DoADGainCal(Form parentForm, IAresG3Instrument ares)
        {
			// The prompt text depends on instrument type: RSAG2, DMA, and an ARES prompt for all
			// other types. The title, default provider and script are shared.
			string prompt;
			if (ares.InstrumentType == InstrumentType.RSAG2)
			{
				prompt = Resources.AresCalADGainPromptRSA;
			}
			else if (ares.InstrumentType == InstrumentType.DMA)
			{
				prompt = Resources.AresCalADGainPromptDMA;
			}
			else
			{
				prompt = Resources.AresCalADGainPromptAres;
			}
			if (TAMessageBox.Show(parentForm, BuildTitle(ares, Resources.AresCalADGainTitle), prompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalADGain()) == DialogResult.OK)
			{
				// Every instrument type runs the same ADGainCal script.
				DoScript("ADGainCal", ares);
			}
        }

		/// <summary>
		/// Do "RSA Flex Fixture" compliance calibration.
		/// </summary>
		public static void DoRSADeflectionCal(Form parentForm, IAresG3Instrument ares)
		{
			// Uses the raw resource title and runs rsaDeflectionCal on OK.
			if (TAMessageBox.Show(parentForm, Resources.rsaDeflectionCalTitle, Resources.rsaDeflectionCalPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoRSADeflectionCal()) == DialogResult.OK)
			{
				DoScript("rsaDeflectionCal", ares);
			}
		}

		/// <summary>
		/// Motor Torque calibration
		/// </summary>
		public static void DoMotorTqCal(Form parentForm, IAresG3Instrument ares)
		{
			// The title is not prefixed with the instrument name. Only OK starts the script.
			if (TAMessageBox.Show(parentForm, Resources.AresCalMotorTqTitle, Resources.AresCalMotorTqPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptAresCalMotorTq()) == DialogResult.OK)
			{
				// Has to use the new Tart.Script with the torqueMode member set prior to usage
				DoScript("MotorTorqueCal", ares, TocDef.ITOC_TYPE_MOTOR_TORQUE_CAL);
			}
		}

		/// <summary>
		/// Restore to specific original calibration.
		/// </summary>
		public static void DoUndoCalMode(Form parentForm, IAresG3Instrument ares)
		{
			// The instrument's name is formatted into the restore prompt resource.
			string prompt = string.Format(Resources.AresCalRestorePrompt, ares.TartUI.InstrumentName);

			if (TAMessageBox.Show(parentForm, Resources.AresCalRestoreTitle, prompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
						.Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoUndoCalMode()) == DialogResult.OK)
			{
				// The UnCal script runs only after the user confirms with OK.
				DoScript("UnCal", ares);
			}
		}

		/// <summary>
		/// Show ARES Xd Compliance calibration dialog
		/// </summary>
		public static void DoAresXdCompliance(Form parentForm, IInstrument instr)
		{
			// The as cast gives null when instr is not an AresG3Instrument, and that null is
			// passed to XdCompliance.
			AresG3Instrument ares = instr as AresG3Instrument;

			if (TAMessageBox.Show(parentForm, Resources.AresCalXdCompTitle, Resources.AresCalXdCompPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () =>
				                                                        {
					                                                        return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoAresXdCompliance();
				                                                        }) == DialogResult.OK)
			{
				// The dialog is shown modally and its result is ignored.
				using (XdCompliance xdc = new XdCompliance(ares))
				{
					// Closing with OK or with any other result leads to the same outcome.
					if (xdc.ShowDialog(parentForm) == DialogResult.OK)
					{   // Turns out we do nothing
					}
				}
			}
        }

		/// <summary>
		/// Show ARES Xd Compliance calibration dialog
		/// </summary>
		public static void DoRSACompliance(Form parentForm, IInstrument instr)
		{
			// Shows the same XdCompliance form as DoAresXdCompliance, with the same title and
			// prompt resources but its own default-result lambda.
			AresG3Instrument ares = instr as AresG3Instrument;

			if (TAMessageBox.Show(parentForm, Resources.AresCalXdCompTitle, Resources.AresCalXdCompPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoRSACompliance()) == DialogResult.OK)
			{
				using (XdCompliance xdc = new XdCompliance(ares))
				{
					if (xdc.ShowDialog(parentForm) == DialogResult.OK)
					{   // Turns out we do nothing
					}
				}
			}
		}

		/// <summary>
		/// Show ARES BathFriction calibration dialog
		/// </summary>
		public static void DoAresBathFriction(Form parentForm, IAresG3Instrument ares)
		{
			// Confirmation with OK runs the BathFriction script.
			if (TAMessageBox.Show(parentForm, Resources.AresCalBathFrictionTitle, Resources.AresCalBathFrictionPrompt,
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoAresBathFriction()) == DialogResult.OK)
			{
				DoScript("BathFriction", ares);
			}
		}
		/// <summary>
		/// Analysis for DMA Inertia Mass Cal
		/// </summary>
		public static bool CanDoDMAInertiaMassCalc(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			// Like the other delegating checks: without an IResultsDoc the answer is false, and
			// otherwise TartCalFactory decides from the results.
			return (rd != null && TartCalFactory.CanDoDMAInertiaMassCalc(instr, rd.Results));
		}

		public static void DoDMAInertiaMassCalc(Form parentForm, IInstrument instr, IAppDoc doc)
		{
			// Users above level 3 get nothing. Otherwise a new inertia mass view is added on every
			// call, with no reuse, and made active.
			if ((int)(instr.UserLevel) <= 3) // Minions do not see the calibration analysis
			{
				IAppViewSettings avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalDmaInertiaMassAnalysis);
				doc.AddView(avs);
				doc.ActiveView = avs;
			}
		}

		/// <summary>
		/// DMA Encoder Correction Cal
		/// </summary>
		public static void DoDMAEncoderCorrCalc(Form parentForm, IInstrument instr, IAppDoc doc)
		{
			if ((int)(instr.UserLevel) <= 3) // Minions do not see the calibration analysis
			{
				// A new encoder correction view is added on every call, with no search for an
				// existing one.
				IAppViewSettings avs = (instr as ITartInstrument).AppViewFactory.CreateViewSettings(AppViewType.CalDmaEncoderCorrectionAnalysis);
				doc.AddView(avs);
				doc.ActiveView = avs;
			}
		}

		/// <summary>
		/// Analysis for DMA Encoder Correction Cal
		/// </summary>
		public static bool CanDoDMAEncoderCorrCalc(IInstrument instr, IAppDoc doc)
		{
			IResultsDoc rd = doc as IResultsDoc;
			// Without an IResultsDoc the answer is false, and otherwise TartCalFactory decides
			// from the results.
			return (rd != null && TartCalFactory.CanDoDMAEncoderCorrCalc(instr, rd.Results) );
		}
	}
}
