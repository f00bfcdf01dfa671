/*
 * Calibration documents run by a named script. ScriptCalDoc is the shared base: each subclass
 * gives its CalType, its titles and images, the script name and the operator prompt. A subclass
 * may also override checkGeometry to reject the attached fixture before the run. Every subclass is
 * created by CalSettingsFactory.CreateDoc, and CalSettingsFactory.Build uses their static
 * DocumentImage for the settings list. The instrument is reached through DocMgr by way of the Ares
 * property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;                              // for MessageBoxResult, MessageBoxImage

using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
	/// <summary>
	/// Passes true to the base constructor for every script document.
	/// </summary>
	public abstract class ScriptCalDoc : TartCalBaseDoc
	{
		protected ScriptCalDoc() : base(true)
		{
		}

		/// <summary>
		/// By default any attached geometry is accepted. Overrides show a message box and return
		/// false to refuse the run.
		/// </summary>
		public virtual bool checkGeometry()
		{
			return true;
		}

		///	The string presented to the operator before the calibration
		///
		public virtual String PromptStr { get { return "";  } }

		///	The name of the TCL script called to perform the test
		///
		public abstract String ScriptName { get; }

		/// <summary>
		/// Is null when there is no DocMgr or when its instrument is not an AresG3Instrument.
		/// </summary>
		protected AresG3Instrument Ares { get { return DocMgr != null ? DocMgr.Instrument as AresG3Instrument : null; } }

		/// <summary>
		/// Gives "&lt;instrument type name&gt; : &lt;rootTitle&gt;" for message box captions. Ares
		/// must be non-null here, because the type name is read from it.
		/// </summary>
		protected String buildTitle(String rootTitle)
		{
			return ((TartInstrumentBase)Ares).InstrumentTypeName + " : " + rootTitle;
		}

		/// <summary>
		/// Adds the prompt, the script name and CalTD to the base text for debug output.
		/// </summary>
		public override string ToString()
		{
			String s = base.ToString() + "\nPrompt: " + PromptStr + "\n Script: " +
					   ScriptName + " TocDef: " + CalTD.ToString();
			return s;
		}

	}

	public class PhaseCalDoc : ScriptCalDoc
	{
		/// <summary>
		/// Building this document turns SuppressData off on the current instrument, so Ares must
		/// already resolve when the constructor runs.
		/// </summary>
		public PhaseCalDoc()
		{
			((TartInstrumentBase)Ares).SuppressData = false;
		}

		public override AresCalDocType CalType { get { return AresCalDocType.PhaseCal; } }

		/// <summary>
		/// Title uses the short resource and Header uses the full one, and both carry the
		/// instrument prefix.
		/// </summary>
		public override String Title { get { return instrumentPrefixTitle(Resources.AresCalPhaseShortTitle); } }

		public override String Description { get { return Resources.AresCalPhaseDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalPhaseTitle); } }

		public static Image DocumentImage { get { return Resources.gears_large; } }

		public override Image Image32 { get { return DocumentImage; } }

		public override Image Image16 { get { return Resources.gears; } }

		/// <summary>
		/// The script name is passed to the instrument as is, so it must not be translated.
		/// </summary>
		[Localizable(false)]
		public override String ScriptName { get { return "SteelCalLinear"; } }

		public override String PromptStr { get { return Resources.AresCalPhasePrompt; } }

		/// <summary>
		/// Accepts only a torsion fixture whose solid-sample view is rectangular. Any other case,
		/// including no fixture at all, logs the result, shows a Hand-icon message box and returns
		/// false.
		/// </summary>
		public override bool checkGeometry()
		{
			TorsionFixture torsionFixture = ActiveGeom as TorsionFixture;
			// The && test stops at a null fixture, so the SolidSample cast is only done on a real
			// TorsionFixture.
			bool valid = torsionFixture != null && ((SolidSample)torsionFixture).IsRectangular;
			// This line reports the type of ActiveGeom, or nothing when no fixture is attached.
			MainAppNotify.NotifyNoDialogDebug(String.Format("PhaseCalDoc.checkGeometry() valid: {0} {1}", valid, ActiveGeom != null ? ActiveGeom.GetType() : null), null, false);
			if (!valid)
				MessageBox.Show(Resources.AresCalPhaseBadGeomAres, buildTitle(Resources.AresCalPhaseTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
			return valid;
		}
	}

	/// <summary>
	/// Has no checkGeometry override, so any fixture is accepted before the inertia script runs.
	/// </summary>
	public class OrthoInertiaCalDoc : ScriptCalDoc
	{
		public override AresCalDocType CalType { get { return AresCalDocType.OSPInertiaCal; } }

		public override String Title { get { return instrumentPrefixTitle(Resources.AresCalOrthoInertiaShortTitle); } }

		public override String Description { get { return Resources.AresCalOrthoInertiaDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalOrthoInertiaTitle); } }

		public static Image DocumentImage { get { return Resources.gears_large; } }

		public override Image Image32 { get { return DocumentImage; } }

		public override Image Image16 { get { return Resources.gears; } }

		[Localizable(false)]
		public override String ScriptName { get { return "OspInertiaCal"; } }

		public override String PromptStr { get { return Resources.AresCalOrthoInertiaPrompt; } }
	}

	/// <summary>
	/// Like the inertia document, it accepts any fixture because it has no geometry check.
	/// </summary>
	public class OrthoForcePosCalDoc : ScriptCalDoc
	{
		public override AresCalDocType CalType { get { return AresCalDocType.OSPForcePosCal; } }

		public override String Title { get { return instrumentPrefixTitle(Resources.AresCalOrthoForcePosShortTitle); } }

		public override String Description { get { return Resources.AresCalOrthoForcePosDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalOrthoForcePosTitle); } }

		public static Image DocumentImage { get { return Resources.gears_large; } }

		public override Image Image32 { get { return DocumentImage; } }

		public override Image Image16 { get { return Resources.gears; } }

		[Localizable(false)]
		public override String ScriptName { get { return "OspForcePosCal"; } }

		public override String PromptStr { get { return Resources.AresCalOrthoForcePosPrompt; } }
	}

	public class OrthoPhaseCalDoc : ScriptCalDoc
	{
		public override AresCalDocType CalType { get { return AresCalDocType.OrthoPhaseCal; } }

		public override String Title { get { return instrumentPrefixTitle(Resources.AresCalOrthoPhaseShortTitle); } }

		public override String Description { get { return Resources.AresCalOrthoPhaseDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalOrthoPhaseTitle); } }

		public static Image DocumentImage { get { return Resources.gears_large; } }

		public override Image Image32 { get { return DocumentImage; } }

		public override Image Image16 { get { return Resources.gears; } }

		[Localizable(false)]
		public override String ScriptName { get { return "OspPhaseCal"; } }

		public override String PromptStr { get { return Resources.AresCalOrthoPhasePrompt; } }

		/// <summary>
		/// Requires a three-point bending fixture. On refusal, the caption reuses the phase
		/// calibration title, not the orthogonal one.
		/// </summary>
		public override bool checkGeometry()
		{
			ThreePointBendingFixture bendingFixture = ActiveGeom as ThreePointBendingFixture;
			bool valid = bendingFixture != null;
			if (!valid)
				MessageBox.Show(Resources.AresCalOrthoPhaseBadGeomAres, buildTitle(Resources.AresCalPhaseTitle), MessageBoxButton.OK, MessageBoxImage.Hand);
			return valid;
		}
	}

	/// <summary>
	/// Has no DocumentImage or image overrides of its own. Build gives it
	/// TartCalBaseDoc.DocumentImage, and Image32 and Image16 come from the base class.
	/// </summary>
	public class OspNormPosCalDoc : ScriptCalDoc
	{
		public override AresCalDocType CalType { get { return AresCalDocType.OSPNormPosCal; } }

		public override String Title { get { return instrumentPrefixTitle(Resources.AresCalOSPNormalPositionShortTitle); } }

		public override String Description { get { return Resources.AresCalOSPNormalPositionDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalOSPNormalPositionTitle); } }

		[Localizable(false)]
		public override String ScriptName { get { return "CalibrateNormPosOutput"; } }

		public override String PromptStr { get { return Resources.AresCalOSPNormalPositionPrompt; } }
	}

	public class UndoCalModeDoc : ScriptCalDoc
	{
		public override AresCalDocType CalType { get { return AresCalDocType.UndoCal; } }

		/// <summary>
		/// Unlike the other documents, this Title has no instrument prefix; only Header gets one.
		/// </summary>
		public override String Title { get { return Resources.AresCalRestoreShortTitle; } }

		public override String Description { get { return Resources.AresCalRestoreDesc; } }

		public override String Header { get { return instrumentPrefixTitle(Resources.AresCalRestoreTitle); } }

		public static Image DocumentImage { get { return Resources.gears_large; } }

		public override Image Image32 { get { return DocumentImage; } }

		public override Image Image16 { get { return Resources.gears; } }

		[Localizable(false)]
		public override String ScriptName { get { return "UnCal"; } }

		public override String PromptStr { get { return Resources.AresCalRestorePrompt; } }
	}
}
