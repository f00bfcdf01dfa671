/*
 * Maps each AresCalDocType value to what the calibration UI needs for it: how the calibration is
 * executed, which TocDef marks its date, the settings (title, description, image) shown for it,
 * and a new document object. The four static methods of CalSettingsFactory are separate switches
 * over the same enum and do not call each other, so a new calibration type has to be added to each
 * one. A type missing from a switch gets that method's default: Unknown, default(TocDef), or null.
 * Build never passes a TocDef, so settings it creates start with DateTimeTd at default(TocDef)
 * until a caller sets it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;                                   // for MessageBoxResult

using CalroVex.Utils;                              // for MainAppNotify
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

using CalroVex.CommonComponents.TartUI.Properties;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.G3.Calibration
{
	/// <summary>
	/// Holds no state; every member is static and answers by switching on the document type alone.
	/// </summary>
	public class CalSettingsFactory
    {
		/// <summary>
		/// Sorts each document type into one of three execution kinds. Values not listed here fall
		/// to Unknown, e.g. FilterCal, MotorMap or ADGainCal, even though some of them have cases
		/// in the other methods.
		/// </summary>
		public static AresCalExeType GetExeType(AresCalDocType docType)
		{
			switch(docType)
			{
				// These three types are run as utilities rather than through instrument commands
				// or scripts.
				case AresCalDocType.TartParameters:
				case AresCalDocType.Temperature:
				case AresCalDocType.TartDic:
					return AresCalExeType.Util;

				case AresCalDocType.AresXducerCal:
				case AresCalDocType.ToolMass:
				case AresCalDocType.ToolExpansion:
				case AresCalDocType.Commutation:
				case AresCalDocType.AresMotorTorque:
				case AresCalDocType.MagTemp:
				case AresCalDocType.XducerCompl:
				case AresCalDocType.NormalPositionSpringOffset:
				case AresCalDocType.EncoderMapping:
				case AresCalDocType.NormalGainBandwidth:
				case AresCalDocType.ResidualMotorTorque:
				case AresCalDocType.TorqueGainBandwidth:
				case AresCalDocType.TorqueTransducerMotorConstant:
				case AresCalDocType.NormalTransducerMotorConstant:
				case AresCalDocType.ShaftMassCompensation:
				case AresCalDocType.OrthogonalNormalPosition:
				case AresCalDocType.LoopBackTest:
					return AresCalExeType.ISECmd;

				// Of these, PhaseCal, OSPNormPosCal, OrthoPhaseCal, OSPInertiaCal, OSPForcePosCal
				// and UndoCal are built by CreateDoc as ScriptCalDoc subclasses, which name the
				// script to run.
				case AresCalDocType.PhaseCal:
				case AresCalDocType.RSADeflection:
				case AresCalDocType.UndoCal:
				case AresCalDocType.DSPCal:
				case AresCalDocType.MotorTqCorr:
				case AresCalDocType.BathFriction:
				case AresCalDocType.OSPNormPosCal:
				case AresCalDocType.OrthoPhaseCal:
				case AresCalDocType.OSPInertiaCal:
				case AresCalDocType.OSPForcePosCal:
					return AresCalExeType.Script;

				// Invalid and any enum value with no case above both end here.
				case AresCalDocType.Invalid:
				default:
					return AresCalExeType.Unknown;
			}
		}

		/// <summary>
		/// Returns the TocDef that holds a calibration's date and time. Only the four types in the
		/// first group get a real TocDef; every other type, listed or not, gets default(TocDef).
		/// </summary>
		public static TocDef GetDateTimeTD(AresCalDocType docType)
		{
			switch(docType)
			{
				case AresCalDocType.TartParameters:
				case AresCalDocType.Temperature:
				case AresCalDocType.Commutation:
				case AresCalDocType.TartDic:
					// The four types share this one TocDef value.
					return (TocDef)6560;

				// these calibrations are missing a numverified TocDef
				case AresCalDocType.AresMotorTorque:
				case AresCalDocType.PhaseCal:
				case AresCalDocType.FilterCal:
				case AresCalDocType.MagTemp:
				case AresCalDocType.RSADeflection:
				case AresCalDocType.UndoCal:
				case AresCalDocType.Impairments:
				case AresCalDocType.DSPCal:
				case AresCalDocType.MotorMap:
				case AresCalDocType.XducerCompl:
				case AresCalDocType.MotorTqCorr:
				case AresCalDocType.BathFriction:
				case AresCalDocType.ADGainCal:
				case AresCalDocType.OSPFilterCal:
				case AresCalDocType.OSPNormPosCal:
				case AresCalDocType.OSPNormSetPtCal:
				case AresCalDocType.OrthoPhaseCal:
				case AresCalDocType.OSPInertiaCal:
				case AresCalDocType.OSPForcePosCal:

				// These cases return the same value as default, so the list changes no behavior;
				// removing a case here would not change the result.
				case AresCalDocType.NormalPositionSpringOffset:
				case AresCalDocType.EncoderMapping:
				case AresCalDocType.NormalDCGainLinearityCheck:
				case AresCalDocType.NormalGainBandwidth:
				case AresCalDocType.ResidualMotorTorque:
				case AresCalDocType.TorqueGainBandwidth:
				case AresCalDocType.TorqueTransducerMotorConstant:
				case AresCalDocType.NormalTransducerMotorConstant:
				case AresCalDocType.ShaftMassCompensation:
				case AresCalDocType.OrthogonalNormalPosition:
				case AresCalDocType.LoopBackTest:
				default:
					return default(TocDef);
			}
		}



		/// <summary>
		/// Builds the settings entry for one document type: the title and description come from
		/// Resources, and the image comes from the static DocumentImage of a document class.
		/// instrType only matters for MagTemp. Unlisted types, such as Invalid, Impairments or
		/// MotorMap, return null, so callers must check the result. Build covers FilterCal, MagTemp
		/// and RSADeflection, but CreateDoc does not, so those types get settings and still no
		/// document.
		/// </summary>
		public static AresCalDocSettings Build(AresCalDocType docType, InstrumentGeneral.InstrumentType instrType)
		{
			// The enum's underlying int is what the settings store as their type id, so
			// renumbering AresCalDocType changes the ids stored here.
			int docTypeInt = (int)docType;

			switch (docType)
			{
				case AresCalDocType.ToolExpansion:
					return new AresCalDocSettings(docTypeInt, Resources.ToolExpansionCalDoc_Title, Resources.ToolExpansionCalDoc_Description, ToolExpansionCalDoc.DocumentImage);

				case AresCalDocType.Temperature:
					return new AresCalDocSettings(docTypeInt, Resources.TartTempDoc_Title, Resources.TartTempDoc_Description, TartTempDoc.DocumentImage);

				case AresCalDocType.PhaseCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalPhaseTitle, Resources.AresCalPhaseDesc, PhaseCalDoc.DocumentImage);

				case AresCalDocType.OrthoPhaseCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalOrthoPhaseTitle, Resources.AresCalOrthoPhaseDesc, OrthoPhaseCalDoc.DocumentImage);

				case AresCalDocType.OSPInertiaCal:
					// The inertia and force-position entries borrow OrthoPhaseCalDoc's image. All
					// three classes return Resources.gears_large, so the picture is the same
					// either way.
					return new AresCalDocSettings(docTypeInt, Resources.AresCalOrthoInertiaTitle, Resources.AresCalOrthoInertiaDesc, OrthoPhaseCalDoc.DocumentImage);

				case AresCalDocType.OSPForcePosCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalOrthoForcePosTitle, Resources.AresCalOrthoForcePosDesc, OrthoPhaseCalDoc.DocumentImage);

				case AresCalDocType.AresXducerCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresXducerCalDoc_Title, Resources.AresXducerCalDoc_Description, AresXducerCalDoc.DocumentImage);

				case AresCalDocType.TartParameters:
					return new AresCalDocSettings(docTypeInt, Resources.TartParameterDoc_Title, Resources.TartParameterDoc_Description, TartParameterDoc.DocumentImage);

				case AresCalDocType.TartDic:
					// TartDic uses the base document image, not one from TartDictDoc.
					return new AresCalDocSettings(docTypeInt, Resources.TartDictDoc_Title, Resources.TartDictDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.FilterCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalFilterTitle, Resources.AresCalFilterDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.OSPNormPosCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalOSPNormalPositionTitle, Resources.AresCalOSPNormalPositionDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.Commutation:
					return new AresCalDocSettings(docTypeInt, Resources.TartCommutationDoc_Title, Resources.TartCommutationDoc_Description, TartCommutationDoc.DocumentImage);

				case AresCalDocType.AresMotorTorque:
					return new AresCalDocSettings(docTypeInt, Resources.AresMotorTorqueCalDoc_Title, Resources.AresMotorTorqueCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.NormalPositionSpringOffset:
					return new AresCalDocSettings(docTypeInt, Resources.NormalPositionSpringOffsetCalDoc_Title, Resources.NormalPositionSpringOffsetCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.EncoderMapping:
					return new AresCalDocSettings(docTypeInt, Resources.EncoderMappingCalDoc_Title, Resources.EncoderMappingCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.NormalGainBandwidth:
					return new AresCalDocSettings(docTypeInt, Resources.NormalGainBandwidthCalDoc_Title, Resources.NormalGainBandwidthCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.ResidualMotorTorque:
					return new AresCalDocSettings(docTypeInt, Resources.ResidualMotorTorqueCalDoc_Title, Resources.ResidualMotorTorqueCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.TorqueGainBandwidth:
					return new AresCalDocSettings(docTypeInt, Resources.TorqueGainBandwidthCalDoc_Title, Resources.TorqueGainBandwidthCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.ShaftMassCompensation:
					return new AresCalDocSettings(docTypeInt, Resources.ShaftMassCompensationCalDoc_Title, Resources.ShaftMassCompensationCalDoc_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.LoopBackTest:
					return new AresCalDocSettings(docTypeInt, Resources.LoopBackTest_Title, Resources.LoopBackTest_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.OrthogonalNormalPosition:
					return new AresCalDocSettings(docTypeInt, Resources.OrthogonalNormalPosition_Title, Resources.OrthogonalNormalPosition_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.TorqueTransducerMotorConstant:
					return new AresCalDocSettings(docTypeInt, Resources.TorqueTransducerMotorTorqueConstant_Title, Resources.TorqueTransducerMotorTorqueConstant_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.NormalTransducerMotorConstant:
					return new AresCalDocSettings(docTypeInt, Resources.NormalTransducerMotorTorqueConstant_Title, Resources.NormalTransducerMotorTorqueConstant_Description, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.ToolMass:
					return new AresCalDocSettings(docTypeInt, Resources.ToolMassCalDoc_Title, Resources.ToolMassCalDoc_Description, ToolMassCalDoc.DocumentImage);

				case AresCalDocType.MagTemp:
					// Only the title depends on the instrument: on AresG2 it is the DMA title, and
					// on any other type it is the RSA title. The description is the RSA text in
					// both cases.
					String magTempTitle = instrType == InstrumentGeneral.InstrumentType.AresG2 ? Resources.DMAMagCalTitle : Resources.RSAMagCalTitle;
					return new AresCalDocSettings(docTypeInt, magTempTitle, Resources.RSAMagCalDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.RSADeflection:
					return new AresCalDocSettings(docTypeInt, Resources.rsaDeflectionCalTitle, Resources.rsaDeflectionCalDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.UndoCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalRestoreTitle, Resources.AresCalRestoreDesc, UndoCalModeDoc.DocumentImage);

				case AresCalDocType.DSPCal:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalDSPTitle, Resources.AresCalDSPDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.XducerCompl:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalXdCompTitle, Resources.AresCalXdCompDesc, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.MotorTqCorr:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalMotorTqTitle, Resources.AresCalMotorTqDec, TartCalBaseDoc.DocumentImage);

				case AresCalDocType.BathFriction:
					return new AresCalDocSettings(docTypeInt, Resources.AresCalBathFrictionTitle, Resources.AresCalBathFrictionDesc, BathFrictionCalDoc.DocumentImage);

				// Any type without a case here gets no settings; see the summary above.
				default:
					return null;
			}
		}


		/// <summary>
		/// Returns a new document for each call, or null for types with no case here (Invalid,
		/// FilterCal, MagTemp, RSADeflection and others). Building a document can have side effects
		/// on the instrument; see the PhaseCalDoc case.
		/// </summary>
		public static TartCalBaseDoc CreateDoc(AresCalDocType docType)
		{
			switch(docType)
			{
				case AresCalDocType.TartParameters:
					return new TartParameterDoc();

				case AresCalDocType.Commutation:
					return new TartCommutationDoc();

				case AresCalDocType.Temperature:
					return new TartTempDoc();

				case AresCalDocType.AresXducerCal:
					return new AresXducerCalDoc();

				case AresCalDocType.ToolExpansion:
					return new ToolExpansionCalDoc();

				case AresCalDocType.ToolMass:
					return new ToolMassCalDoc();

				case AresCalDocType.TartDic:
					return new TartDictDoc();

				case AresCalDocType.AresMotorTorque:
					return new AresMotorTorqueCalDoc();

				case AresCalDocType.NormalPositionSpringOffset:
					return new NormalPositionSpringOffsetCalDoc();

				case AresCalDocType.EncoderMapping:
					return new EncoderMappingCalDoc();

				case AresCalDocType.NormalGainBandwidth:
					return new NormalGainBandwidthCalDoc();

				case AresCalDocType.ShaftMassCompensation:
					return new ShaftMassCompensationCalDoc();

				case AresCalDocType.LoopBackTest:
					return new LoopBackTestCalDoc();

				case AresCalDocType.OrthogonalNormalPosition:
					return new OrthogonalNormalPositionCalDoc();

				case AresCalDocType.ResidualMotorTorque:
					return new ResidualMotorTorqueCalDoc();

				case AresCalDocType.TorqueGainBandwidth:
					return new TorqueGainBandwidthCalDoc();

				case AresCalDocType.TorqueTransducerMotorConstant:
					return new TorqueTransducerMotorConstantCalDoc();

				case AresCalDocType.NormalTransducerMotorConstant:
					return new NormalTransducerMotorConstantCalDoc();

				case AresCalDocType.XducerCompl:
					return new XducerComplCalDoc();

				case AresCalDocType.PhaseCal:
					// The PhaseCalDoc constructor sets SuppressData to false on the instrument it
					// reaches through Ares, so this call changes instrument state.
					return new PhaseCalDoc();

				case AresCalDocType.OrthoPhaseCal:
					return new OrthoPhaseCalDoc();

				case AresCalDocType.OSPInertiaCal:
					return new OrthoInertiaCalDoc();

				case AresCalDocType.OSPForcePosCal:
					return new OrthoForcePosCalDoc();

				case AresCalDocType.OSPNormPosCal:
					return new OspNormPosCalDoc();

				case AresCalDocType.UndoCal:
					return new UndoCalModeDoc();

				case AresCalDocType.DSPCal:
					return new DSPCalDoc();

				case AresCalDocType.BathFriction:
					return new BathFrictionCalDoc();

				case AresCalDocType.MotorTqCorr:
					return new MotorTqCorrCalDoc();

				default:
					return null;
			}
		}

	}

	///////////////////////////////////////////////////////////////////////////////
	////////////////////////////// AresCalDocSettings /////////////////////////////
	///////////////////////////////////////////////////////////////////////////////

	public class AresCalDocSettings : CalibrationDocumentSettings
	{
		/// <summary>
		/// Keeps the description as first given. UpdateDescription always starts from this copy, so
		/// calling it repeatedly replaces the suffix instead of piling up suffixes.
		/// </summary>
		private readonly String descriptionBase;

		/// <summary>
		/// Is appended to the description by UpdateDescription. It starts as the constructor's dt,
		/// default(TocDef) unless given.
		/// </summary>
		public TocDef DateTimeTd { get; set; }

		/// <summary>
		/// The description goes to the base as the current Description and is also kept as the
		/// unchanging base text.
		/// </summary>
		public AresCalDocSettings(int type, String title, String description, System.Drawing.Image image, TocDef dt = default(TocDef)) : base(type, title, description, image)
		{
			descriptionBase = description;
			DateTimeTd = dt;
		}
		/// <summary>
		/// Sets Description to the stored base text followed by DateTimeTd.ToString(). The result
		/// depends only on those two values, so two calls with the same DateTimeTd give the same
		/// text. After DateTimeTd is set, calling this again brings the description up to date.
		/// </summary>
		public void UpdateDescription(CommonComponents.InstrumentAresG3.ITartInstrument ares)
		{
			this.Description = descriptionBase + DateTimeTd.ToString();
		}
	}
}       //  // end namespace CalroVex.CommonComponents.TartUI.G3.Calibration
