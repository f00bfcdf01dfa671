/*
 * Maps each calibration document type to what the calibration UI needs for it: an execution kind
 * (GetExeType), a TOC entry for its date stamp (GetDateTimeTD), a settings record with title,
 * description and icon (Build), and a new document object (CreateDoc). Each mapping is its own
 * switch on AresCalDocType. They share no state and can be called in any order. A new document
 * type therefore needs a case in every switch that should know it, because a type a switch doesn't
 * list falls to that switch's default. AresCalDocSettings keeps the original description so
 * UpdateDescription can rebuild the displayed text from it plus DateTimeTd.
 */
using System.Drawing;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    //***********************************************************************************

    public class CalSettingsFactory
    {
        /// <summary>
        /// Sorts a document type into one of three execution kinds. Grouped case labels fall
        /// through to one shared return per kind. A type not listed, such as Invalid or
        /// DMAInstrCal, yields Unknown rather than an exception, even though Build and CreateDoc
        /// both handle DMAInstrCal. Example: DMAClampCal reaches the first return and gives Util,
        /// and DMAStdyRateCal reaches the last group and gives Script.
        /// </summary>
        public static AresCalExeType GetExeType(AresCalDocType docType)
        {
            switch (docType)
            {
                // Stacked labels with no statements between them share the return that ends the
                // group; C# allows falling through only from empty case sections like these.
                case AresCalDocType.TartParameters:
                case AresCalDocType.Temperature:
                case AresCalDocType.TartDic:
                case AresCalDocType.DMAThermocoupleCal:
				case AresCalDocType.DMATouchScreenCal:
				case AresCalDocType.DMAClampCal:
				case AresCalDocType.DMACalSummary:
                    return AresCalExeType.Util;
                // Each group ends in its own return, so moving a label from one group to another
                // is all it takes to reclassify a type.
                case AresCalDocType.Commutation:
                case AresCalDocType.AresXducerCal:
                case AresCalDocType.RSAXducerCal:
				case AresCalDocType.ToolExpansion:
                case AresCalDocType.ToolMass:
                case AresCalDocType.RSAMotorForce:
                case AresCalDocType.AresMotorTorque:
                case AresCalDocType.MagTemp:
                case AresCalDocType.XducerCompl:
                case AresCalDocType.DMAXducerCal:
                case AresCalDocType.DMAForcePosCal:
                case AresCalDocType.DMAPowerAmpOffset:
                case AresCalDocType.DMAShaftMassCal:
                case AresCalDocType.DMABearingRampCal:
                    return AresCalExeType.ISECmd;
                // This is the largest group, with twenty-one types; any of them returns Script.
                case AresCalDocType.PhaseCal:
                case AresCalDocType.FilterCal:
                case AresCalDocType.RSADeflection:
                case AresCalDocType.UndoCal:
                case AresCalDocType.Impairments:
                case AresCalDocType.DSPCal:
                case AresCalDocType.MotorMap:
                case AresCalDocType.MotorTqCorr:
                case AresCalDocType.BathFriction:
                case AresCalDocType.ADGainCal:
                case AresCalDocType.OSPFilterCal:
                case AresCalDocType.OSPNormPosCal:
                case AresCalDocType.OSPNormSetPtCal:
                case AresCalDocType.OrthoPhaseCal:
                case AresCalDocType.OSPInertiaCal:
                case AresCalDocType.OSPForcePosCal:
                case AresCalDocType.DMAEncoderCal:
                case AresCalDocType.DMAInertiaPhase:
                case AresCalDocType.DMAInertiaMass:
                case AresCalDocType.DMAEncoderCorrCal:
                case AresCalDocType.DMAStdyRateCal:
                    return AresCalExeType.Script;
                // Covers every enum value without a label above, so adding a value to
                // AresCalDocType without adding it here silently gives Unknown.
                default:
                    return AresCalExeType.Unknown;
            }
        }

        //**********************************************************************************

        public static TocDef GetDateTimeTD(AresCalDocType docType)
        {
            // Only TartParameters, Temperature, Commutation and TartDic return a real TOC entry,
            // TOC_MAG_MOUNT. Every other listed case breaks out, as does default, and the method
            // then returns 0 as a TocDef. Example: Temperature returns TOC_MAG_MOUNT, while
            // PhaseCal and Invalid both return 0, so a caller cannot tell an unlisted type from a
            // listed one that has no date entry.
            switch (docType)
            {
                case AresCalDocType.TartParameters:
                case AresCalDocType.Temperature:
                case AresCalDocType.Commutation:
                case AresCalDocType.TartDic:
                    return (TocDef.TOC_MAG_MOUNT);
                // Each of these cases breaks without a value, so each behaves exactly like
                // default; listing them changes no result.
                case AresCalDocType.Invalid:
                    break;
                case AresCalDocType.RSAMotorForce:
                    break;
                case AresCalDocType.AresMotorTorque:
                    break;
                case AresCalDocType.PhaseCal:
                    break;
                case AresCalDocType.FilterCal:
                    break;
                case AresCalDocType.MagTemp:
                    break;
                case AresCalDocType.RSADeflection:
                    break;
                case AresCalDocType.UndoCal:
                    break;
                case AresCalDocType.Impairments:
                    break;
                case AresCalDocType.DSPCal:
                    break;
                case AresCalDocType.MotorMap:
                    break;
                case AresCalDocType.XducerCompl:
                    break;
                case AresCalDocType.MotorTqCorr:
                    break;
                case AresCalDocType.BathFriction:
                    break;
                case AresCalDocType.ADGainCal:
                    break;
                case AresCalDocType.OSPFilterCal:
                    break;
                case AresCalDocType.OSPNormPosCal:
                    break;
                case AresCalDocType.OSPNormSetPtCal:
                    break;
                case AresCalDocType.OrthoPhaseCal:
                    break;
                case AresCalDocType.OSPInertiaCal:
                    break;
                case AresCalDocType.OSPForcePosCal:
                    break;
                case AresCalDocType.DMAXducerCal:
                    break;
                case AresCalDocType.DMAForcePosCal:
                    break;
                case AresCalDocType.DMAEncoderCal:
                    break;
                case AresCalDocType.DMAInertiaPhase:
                    break;
                case AresCalDocType.DMAPowerAmpOffset:
                    break;
                case AresCalDocType.DMAInertiaMass:
                    break;
                case AresCalDocType.DMAShaftMassCal:
                    break;
                case AresCalDocType.DMAEncoderCorrCal:
                    break;
                case AresCalDocType.DMAThermocoupleCal:
                    break;
                case AresCalDocType.DMABearingRampCal:
                    break;
                case AresCalDocType.DMATouchScreenCal:
                    break;
                case AresCalDocType.DMALevelingCal_Deprecated:
                    break;
				case AresCalDocType.DMAClampCal:
					break;
				case AresCalDocType.DMACalSummary:
					break;
				case AresCalDocType.DMAInstrCal:
					break;
				case AresCalDocType.DMAStdyRateCal:
					break;
				default:
                    break;
            }
            // The literal 0 converts to an enum type without a cast; it is the shared result for
            // every case that broke out of the switch.
            return (0);
        }

        //**********************************************************************************

        public static AresCalDocSettings Build(AresCalDocType docType, InstrumentType instrType)
        {
            // Builds the display settings for a document type from resource strings and a document
            // class's static DocumentImage, with the enum's underlying integer as the settings
            // type. instrType is read only for MagTemp. A type without a case, such as Invalid,
            // returns null. No DateTimeTd is passed, so every result starts with the constructor
            // default of 0, not the value GetDateTimeTD would give.
            switch (docType)
            {
                // (int)docType stores the enum's underlying integer, so anything reading the
                // settings type back must cast it to AresCalDocType to compare it with these
                // cases.
                case AresCalDocType.ToolExpansion:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.ToolExpansionCalDoc_Title,
                            Properties.Resources.ToolExpansionCalDoc_Description, ToolExpansionCalDoc.DocumentImage);

                // Each case builds a new settings object on each call, so callers never share one
                // instance and can change its Description independently.
                case AresCalDocType.Temperature:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.TartTempDoc_Title,
                            Properties.Resources.TartTempDoc_Description, TartTempDoc.DocumentImage);
                // PhaseCal's icon comes from PhaseCalDoc, while the ortho-phase cases below use
                // OrthoPhaseCalDoc's.
                case AresCalDocType.PhaseCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalPhaseTitle,
                            Properties.Resources.AresCalPhaseDesc, PhaseCalDoc.DocumentImage);

			case AresCalDocType.OrthoPhaseCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalOrthoPhaseTitle,
                            Properties.Resources.AresCalOrthoPhaseDesc, OrthoPhaseCalDoc.DocumentImage);

                // OSPInertiaCal and OSPForcePosCal reuse OrthoPhaseCalDoc's image, so changing
                // that image changes the icons of all three entries.
                case AresCalDocType.OSPInertiaCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalOrthoInertiaTitle,
                            Properties.Resources.AresCalOrthoInertiaDesc, OrthoPhaseCalDoc.DocumentImage);

                case AresCalDocType.OSPForcePosCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalOrthoForcePosTitle,
                            Properties.Resources.AresCalOrthoForcePosDesc, OrthoPhaseCalDoc.DocumentImage);

                // The transducer cases below each name their own title and description resources,
                // but DMAXducerCal borrows RSAXducerCal's icon.
                case AresCalDocType.AresXducerCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresXducerCalDoc_Title,
                            Properties.Resources.AresXducerCalDoc_Description, AresXducerCalDoc.DocumentImage);
                        
                case AresCalDocType.RSAXducerCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.RSAXducerCalDoc_Title,
                            Properties.Resources.RSAXducerCalDoc_Description, RSAXducerCalDoc.DocumentImage);

                // Takes its icon from RSAXducerCalDoc, not from DMAXducerCalDoc's own
                // DocumentImage, which Image32 in DMAXducerCalDoc returns.
                case AresCalDocType.DMAXducerCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAXducerCalDoc_Title,
                            Properties.Resources.DMAXducerCalDoc_Description, RSAXducerCalDoc.DocumentImage);

                case AresCalDocType.TartParameters:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.TartParameterDoc_Title,
                            Properties.Resources.TartParameterDoc_Description, TartParameterDoc.DocumentImage);

                // From here on many types use TartCalBaseDoc.DocumentImage, so those entries all
                // show the same icon.
                case AresCalDocType.TartDic:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.TartDictDoc_Title,
                            Properties.Resources.TartDictDoc_Description, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.FilterCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalFilterTitle,
                            Properties.Resources.AresCalFilterDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.OSPFilterCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalFilterOSPTitle,
                            Properties.Resources.AresCalFilterOSPDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.OSPNormPosCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalOSPNormalPositionTitle,
                            Properties.Resources.AresCalOSPNormalPositionDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.OSPNormSetPtCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalOSPNormalSetPtTitle,
                            Properties.Resources.AresCalOSPNormalSetPtDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.ADGainCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalADGainTitle,
                            Properties.Resources.AresCalADGainDesc, TartCalBaseDoc.DocumentImage);

                // Commutation is one of the four types for which GetDateTimeTD returns
                // TOC_MAG_MOUNT, but this builder ignores that and leaves DateTimeTd at 0.
                case AresCalDocType.Commutation:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.TartCommutationDoc_Title,
                            Properties.Resources.TartCommutationDoc_Description, TartCommutationDoc.DocumentImage);

                case AresCalDocType.AresMotorTorque:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresMotorTorqueCalDoc_Title,
                            Properties.Resources.AresMotorTorqueCalDoc_Description, TartCalBaseDoc.DocumentImage);



                case AresCalDocType.DMAForcePosCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAForcePosCalDoc_Title,
                            Properties.Resources.DMAForcePosCalDoc_Description, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.DMABearingRampCal:
                    return
						new AresCalDocSettings((int)docType, Properties.Resources.DMABearingRampCalDoc_Title,
							Properties.Resources.DMABearingRampCalDoc_Description, TartCalBaseDoc.DocumentImage);

                // The enum label says StdyRate, but the resource names say StdyRamp; search by the
                // resource names when editing these strings.
                case AresCalDocType.DMAStdyRateCal:
                    return
						new AresCalDocSettings((int)docType, Properties.Resources.DMAStdyRampCalDoc_Title,
										  Properties.Resources.DMAStdyRampCalDoc_Description, TartCalBaseDoc.DocumentImage);

                // DMATouchScreenCal takes its strings from the DMALcdResistance resources,
                // matching the class CreateDoc creates for it.
                case AresCalDocType.DMATouchScreenCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMALcdResistance_CalDoc_Title,
                            Properties.Resources.DMALcdResistance_Description, TartCalBaseDoc.DocumentImage);
				
				case AresCalDocType.DMAClampCal:
					return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAClampCal_CalDoc_Title,
                            Properties.Resources.DMAClampCalDoc_Description, DMAClampCalDoc.DocumentImage);

				case AresCalDocType.DMAInstrCal:
					return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAInstrCal_CalDoc_Title,
                            Properties.Resources.DMAInstrCalDoc_Description, DMAInstrCalDoc.DocumentImage);

				case AresCalDocType.DMACalSummary:
					return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAClampSummary_CalDoc_Title,
                            Properties.Resources.DMACalSummaryDoc_Description, DMACalSummaryDoc.DocumentImage);

                // RSAMotorForce and ToolMass are both ISECmd types in GetExeType; only ToolMass
                // has its own icon class here.
                case AresCalDocType.RSAMotorForce:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.RSAMotorForceCalDoc_Title,
                            Properties.Resources.RSAMotorForceCalDoc_Description, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.ToolMass:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.ToolMassCalDoc_Title,
                            Properties.Resources.ToolMassCalDoc_Description, ToolMassCalDoc.DocumentImage);
         
                // MagTemp is the only case that reads instrType.
                case AresCalDocType.MagTemp:
                    // For InstrumentType.DMA the title is DMAMagCalTitle, and for any other value
                    // it is RSAMagCalTitle. The description is RSAMagCalDesc either way. Example:
                    // the same MagTemp type built for a DMA instrument and for any other
                    // instrument differs only in its title.
                    string magTitle = instrType == InstrumentType.DMA ? Properties.Resources.DMAMagCalTitle : Properties.Resources.RSAMagCalTitle;
                    return
                        new AresCalDocSettings((int)docType, magTitle,
                            Properties.Resources.RSAMagCalDesc, TartCalBaseDoc.DocumentImage);
                        

                case AresCalDocType.RSADeflection:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.rsaDeflectionCalTitle,
                            Properties.Resources.rsaDeflectionCalDesc, TartCalBaseDoc.DocumentImage);

                // UndoCal takes its icon from UndoCalModeDoc, the same class CreateDoc
                // instantiates for this type.
                case AresCalDocType.UndoCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalRestoreTitle,
                            Properties.Resources.AresCalRestoreDesc, UndoCalModeDoc.DocumentImage);

                case AresCalDocType.Impairments:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalImpairmentsTitle,
                            Properties.Resources.AresCalImpairmentsDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.DSPCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalDSPTitle,
                            Properties.Resources.AresCalDSPDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.MotorMap:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalMotorMapTitle,
                            Properties.Resources.AresCalMotorMapDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.XducerCompl:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalXdCompTitle,
                            Properties.Resources.AresCalXdCompDesc, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.MotorTqCorr:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalMotorTqTitle,
                            Properties.Resources.AresCalMotorTqDec, TartCalBaseDoc.DocumentImage);

                case AresCalDocType.BathFriction:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.AresCalBathFrictionTitle,
                            Properties.Resources.AresCalBathFrictionDesc, BathFrictionCalDoc.DocumentImage);

                // Every case from here to the end, except DMAInertiaMass, uses the same document
                // class for its icon that CreateDoc uses for its object.
                case AresCalDocType.DMAEncoderCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAEncoderCalTitle,
                            Properties.Resources.DMAEncoderCalDesc, DMAEncoderCalDoc.DocumentImage);

                case AresCalDocType.DMAInertiaPhase:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAInertiaPhaseCalTitle,
                            Properties.Resources.DMAInertiaPhaseCalDesc, DMAInertiaPhaseCalDoc.DocumentImage);

                // DMAPowerAmpOffset shows DMAXducerCal's description text, so editing
                // DMAXducerCalDoc_Description changes both entries.
                case AresCalDocType.DMAPowerAmpOffset:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAPowerAmpOffsetCalDoc_Title,
                            Properties.Resources.DMAXducerCalDoc_Description, DMAPowerAmpOffsetCalDoc.DocumentImage);

                // DMAInertiaMass shows DMAInertiaPhase's description and takes its icon from
                // DMAInertiaMassCalDoc.
                case AresCalDocType.DMAInertiaMass:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAInertiaMassCalDoc_Title,
                            Properties.Resources.DMAInertiaPhaseCalDesc, DMAInertiaMassCalDoc.DocumentImage);

                case AresCalDocType.DMAShaftMassCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAShaftMassCalDoc_Title,
                            Properties.Resources.DMAShaftMassCalDoc_Description, DMAShaftMassCalDoc.DocumentImage);

                case AresCalDocType.DMAEncoderCorrCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMAEncoderCorrCalDoc_Title,
                            Properties.Resources.DMAEncoderCorrCalDoc_Description, DMAEncoderCorrCalDoc.DocumentImage);

                // DMA_TCCalDocTitle and DMA_TCCalDocDescription are the thermocouple entry's own
                // resources; no other case uses them.
                case AresCalDocType.DMAThermocoupleCal:
                    return
                        new AresCalDocSettings((int)docType, Properties.Resources.DMA_TCCalDocTitle,
                                Properties.Resources.DMA_TCCalDocDescription, DMAThermocoupleCalDoc.DocumentImage);


				// Null marks a type with no settings entry, for example Invalid or
				// DMALevelingCal_Deprecated. The overload taking ITartInstrument passes this
				// result straight to UpdateDescription.
				default:
                    return null;
            }
        }

        //**********************************************************************************

        public static AresCalDocSettings Build(AresCalDocType docType, ITartInstrument ares)
        {
            // Reads the instrument type through IInstrument so the shared builder can pick the
            // MagTemp title, then appends DateTimeTd to the description. The ares object must also
            // implement IInstrument, or the explicit cast throws InvalidCastException. docType
            // must be one the builder handles, because its result is used with no null check.
            var retVal = Build(docType, ((IInstrument)ares).InstrumentType);
            // DateTimeTd is still the constructor default here, so the suffix is the string form
            // of TocDef value 0.
            retVal.UpdateDescription(ares);
            return (retVal);
        }

        //**********************************************************************************

        public static TartCalBaseDoc CreateDoc(AresCalDocType docType)
        {
            // Creates a new document object on each call, and handles the same set of types as
            // Build. An unlisted type such as Invalid gives null. Some class names differ from
            // their labels, for example DMATouchScreenCal creates DMALcdResistanceCalDoc and
            // DMAStdyRateCal creates DMAStdyRampCalDoc, so trace a type by its case label.
            switch (docType)
            {
                case AresCalDocType.TartParameters:
                    return (new TartParameterDoc());
                case AresCalDocType.Commutation:
                    return (new TartCommutationDoc());
                case AresCalDocType.Temperature:
                    return (new TartTempDoc());
                case AresCalDocType.AresXducerCal:
                    return (new AresXducerCalDoc());
                case AresCalDocType.RSAXducerCal:
                    return (new RSAXducerCalDoc());
                case AresCalDocType.DMAXducerCal:
                    return (new DMAXducerCalDoc());
                case AresCalDocType.ToolExpansion:
                    return (new ToolExpansionCalDoc());
                case AresCalDocType.ToolMass:
                    return (new ToolMassCalDoc());
                case AresCalDocType.TartDic:
                    return (new TartDictDoc());
                case AresCalDocType.RSAMotorForce:
                    return (new RSAMotorForceCalDoc());
                case AresCalDocType.AresMotorTorque:
                    return (new AresMotorTorqueCalDoc());
                case AresCalDocType.DMAForcePosCal:
                    return (new DMAForcePosCalDoc());
                case AresCalDocType.DMABearingRampCal:
                    return (new DMABearingRampCalDoc());
                case AresCalDocType.DMAStdyRateCal:
                    return (new DMAStdyRampCalDoc());
                case AresCalDocType.DMATouchScreenCal:
                    return (new DMALcdResistanceCalDoc());
				case AresCalDocType.DMAClampCal:
					return (new DMAClampCalDoc());
				case AresCalDocType.DMAInstrCal:
					return (new DMAInstrCalDoc());
				case AresCalDocType.DMACalSummary:
					return (new DMACalSummaryDoc());
                case AresCalDocType.XducerCompl:
                    return (new XducerComplCalDoc());
                case AresCalDocType.PhaseCal:
                    return (new PhaseCalDoc());
                case AresCalDocType.OrthoPhaseCal:
                    return (new OrthoPhaseCalDoc());
                case AresCalDocType.OSPInertiaCal:
                    return (new OrthoInertiaCalDoc());
                case AresCalDocType.OSPForcePosCal:
                    return (new OrthoForcePosCalDoc());
                case AresCalDocType.FilterCal:
                    return (new FilterCalDoc());
                case AresCalDocType.OSPFilterCal:
                    return (new OspFilterCalDoc());
                case AresCalDocType.OSPNormPosCal:
                    return (new OspNormPosCalDoc());
                case AresCalDocType.OSPNormSetPtCal:
                    return (new OSPNormSetPtCalDoc());
                case AresCalDocType.ADGainCal:
                    return (new ADGainCalDoc());
                case AresCalDocType.MagTemp:
                    return (new MagTempCalDoc());
                case AresCalDocType.RSADeflection:
                    return (new RSADeflectionCalDoc());
                case AresCalDocType.UndoCal:
                    return (new UndoCalModeDoc());
                case AresCalDocType.Impairments:
                    return (new ImpairmentsDoc());
                case AresCalDocType.DSPCal:
                    return (new DSPCalDoc());
                case AresCalDocType.BathFriction:
                    return (new BathFrictionCalDoc());
                case AresCalDocType.MotorTqCorr:
                    return (new MotorTqCorrCalDoc());
                case AresCalDocType.MotorMap:
                    return (new MotorMapDoc());
                case AresCalDocType.DMAEncoderCal:
                    return (new DMAEncoderCalDoc());
                case AresCalDocType.DMAInertiaPhase:
                    return (new DMAInertiaPhaseCalDoc());
                case AresCalDocType.DMAPowerAmpOffset:
                    return (new DMAPowerAmpOffsetCalDoc());
                case AresCalDocType.DMAInertiaMass:
                    return (new DMAInertiaMassCalDoc());
                case AresCalDocType.DMAShaftMassCal:
                    return (new DMAShaftMassCalDoc());
                case AresCalDocType.DMAEncoderCorrCal:
                    return (new DMAEncoderCorrCalDoc());
                case AresCalDocType.DMAThermocoupleCal:
                    return (new DMAThermocoupleCalDoc());
                // Unmapped types return null instead of throwing, so callers must check the result
                // before using it.
                default:
                    return null;
            }
        }
    }

    //***********************************************************************************

    public class AresCalDocSettings : CalibrationDocumentSettings
    {
        /// <summary>
        /// The unchanged constructor description. UpdateDescription always rebuilds from it, so
        /// calling UpdateDescription twice gives one suffix, not two.
        /// </summary>
        private readonly string descriptionBase;

        /// <summary>
        /// The public setter is the only way to change this after construction; Build leaves it at
        /// the constructor default.
        /// </summary>
        public TocDef DateTimeTd { get; set; }

        /// <summary>
        /// dt defaults to 0, the same value GetDateTimeTD returns for types without a date entry.
        /// </summary>
        public AresCalDocSettings(int type, string title, string description, Image image, TocDef dt = 0) 
            :base(type, title, description, image)
        {
            descriptionBase = description;
            DateTimeTd = dt;
        }

        /// <summary>
        /// Replaces Description with the stored base text followed directly by DateTimeTd, with no
        /// separator between them.
        /// </summary>
        public void UpdateDescription(ITartInstrument ares)
        {
            // Interpolating an enum calls its ToString: a value with a name prints that name,
            // otherwise the number.
            Description = $"{descriptionBase}{DateTimeTd}";
        }
    }
}
