using System;
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// None is -1, distinct from NotDone at 0, so a default-initialised value reads as NotDone, not
    /// None.
    /// </summary>
    public enum CalibrationRequiredState
    {
        /// <summary>
        /// None signals that calibration state does not apply.
        /// </summary>
        None = -1,
        NotDone = 0,
        Done = 1,
        Required = 2
    }

    /// <summary>
    /// Enum containing all camera setting that can be changed by the Application.
    /// </summary>
    public enum CameraSetting
    {
        /// <summary>
        /// Values are implicit from 0; order matters if the values are stored or exchanged.
        /// </summary>
        FocusIn = 0,
        FocusOut,
        Lighting,
        OvenLightOn,
        PeripheralLighting
    }

    //##################################################################################
    /// <summary>
    /// This enumeration shows the calibration rmap types for any DSC type instrument.
    /// BTW These need to be in numerical order.
    /// </summary>
    
    public enum DSCCalibrationRampType
    {
        /// <summary>
        /// The type summary requires numerical order, so add members only at the end; inserting one
        /// shifts every later value.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// TZero is 1 and each following member adds one.
        /// </summary>
        TZero,
        HeatCapacity,
        CellConstant,
        TZeroData,
        HeatCapacityData,
        RevHeatCapacityData,
        TemperatureData,
        CellConstantData,
        RevHeatCapacity,
        T1,
        BaselineVerificationIsothermal,
        BaselineVerificationRamp,
        /// <summary>
        /// The deprecated member keeps its slot so later values do not shift.
        /// </summary>
        BaselineVerificationLinearityDeprecated,
        BaselineVerificationRepeatability,
        StabilityVerification,
        BaselineVerificationNoise,
        BaselineVerificationNoiseSummary,
        TZeroMulti,
        TZeroMultiData,
        TemperatureMultiData,
        CellConstantMultiData,
        CellConstantMulti,
        TemperatureMulti,
        HeatCapacityMulti,
        HeatCapacityMultiData,
        RevHeatCapacityMulti,
        /// <summary>
        /// Last member, at 27.
        /// </summary>
        RevHeatCapacityMultiData
    }

    /// <summary>
    /// Switch depending on if we have a temperature ramp or an isothermal pause.  Mixed
    /// types of segments are not currently allowed on a single kinetics screen.
    /// </summary>

    public enum DSCKineticsRampType
    {
        /// <summary>
        /// A single kinetics screen takes one of these types, never a mix.
        /// </summary>
        IsoThermal = 0,
        Ramp = 1
    }

    //##################################################################################

    public enum AresCalibrationRampType
    {
	    /// <summary>
	    /// Undefined is implicitly 0 and ADGain is pinned to 1, so the two do not collide.
	    /// </summary>
	    Undefined,
	
	    // Normal calibration
        ADGain = 1,
	    /// <summary>
	    /// SplinePhaseSource is 2 and SplinePhaseCalc is 3.
	    /// </summary>
	    SplinePhaseSource,
        SplinePhaseCalc
    }
    
    /// <summary>
    /// gtNUMITEMS counts the items and must stay last; new geometries go before it.
    /// </summary>
    public enum CTGeometryTypeEnum
    {
	    /// <summary>
	    /// Members follow the NOTSPECIFIED value 0 implicitly, so reordering shifts every stored
	    /// value.
	    /// </summary>
	    gtNOTSPECIFIED = 0,
	    gtCONE,
	    gtPLATE,
	    gtERPLATE,
        gtSSRECTANGULAR,
        gtSSSUBMERSION,
        gtSSCYLINDRICAL,
	    /// <summary>
	    /// GROUP members act as category headers and represent no geometry.
	    /// </summary>
	    gtCC_GROUP,					    // standard couette group
	    gtCC_DIN,					    // standard din cylinder
	    gtCC_RECESSED_STANDARD,		    // super-cylinder
	    gtCC_VANE,					    // vane cylinder
	    gtERCC_DIN ,				    // cup+rotor
	    gtDWCC,						    // double-wall cup+couette
	    /// <summary>
	    /// Pressure cell geometries follow this group header.
	    /// </summary>
	    gtPRESSURE_GROUP,		        // non-representing
	    gtPRESSURE_CONICAL,			    // tapered pressure cell
	    gtPRESSURE_VANE,			    // vane-in-gap pressure cell
	    gtPRESSURE_STARCH,			    // rotating vane pressure cell
        gtSTARCHCELL,
	    gtEXTENSIONAL,		            // higher stress extensional fixture
	    gtSPECIAL,						// some sort of specialized geometry
	    /// <summary>
	    /// Interfacial geometries follow this group header.
	    /// </summary>
	    gtINTERFACIAL_GROUP,            // non-representing
	    gtINTERFACIAL_BICONE,		    // Bi-conical interfacial geometry
	    gtINTERFACIAL_DWR,		        // Double-Wall Ring Interfacial Geometry
	    gtINTERFACIAL_DUNOUYRING,	    // Dunoy tensiometry ring
	    gtINTERFACIAL_SURFACEDIFFUSION, // Special concentric pair
	    /// <summary>
	    /// Tribology geometries follow this group header.
	    /// </summary>
	    gtTRIBOLOGY_GROUP,		        // Non-representing
        gtTRIBOLOGY_RINGPLATE,		    // Thrust ring / plate
        gtTRIBOLOGY_BALL3PLATE,		    // 3-Ball-on-Plate
        gtTRIBOLOGY_3BALLPLATE,		    // 1-Ball-on-3-Plates
        gtTRIBOLOGY_4BALL,		        // 4-Ball
	    gtTHREEPOINTBEND, 
	    /// <summary>
	    /// Bending, tension and compression geometries are grouped in the same way under their
	    /// GROUP headers.
	    /// </summary>
	    gtMIXEDCLAMPBEND_GROUP,	        // Non-representing
	    gtMIXEDCLAMPBEND_SINGLE,
	    gtMIXEDCLAMPBEND_DUAL,
	    gtCLAMPEDBEND_GROUP,	        // Non-representing
	    gtCLAMPEDBEND_SINGLECANTILVER,	// Some flours
	    gtCLAMPEDBEND_DUALCANTILEVER,	// Some solids         
	    gtLINEARTENSION_GROUP,	        // Non-representing
	    gtLINEARTENSION_CYLINDRICAL,	// Some fibers & yarns
	    gtLINEARTENSION_RECTANGULAR,	// Some films
	    gtCOMPRESSION_GROUP,	        // Non-representing
	    gtCOMPRESSION_CYLINDRICAL,		// Some foods
	    gtCOMPRESSION_RECTANGULAR,		// Some powders
	    gtSPECIALLINEAR,				// some sort of specialized geometry for LinearTester
        gtANNULARRING,                  // Thin-walled annular ring geometry
        /// <summary>
        /// HSPC geometries follow this group header.
        /// </summary>
        gtHSPC_GROUP,		            // Non-representing
        gtHSPC_CONICAL,			        // Conical geometry
        gtHSPC_VANE,			        // Vane geometry
        gtHSPC_STARCH,			        // Vane geometry special for wheat/starch analysis
        gtUTSPLATE,                     // Ultrasonography plate geometry
        gtUTSCONE,                      // Ultrasonography cone geometry
	    /// <summary>
	    /// Count sentinel; it is not a geometry.
	    /// </summary>
	    gtNUMITEMS
    }

    /// <summary>
    /// mNUMITEMS counts the materials and must stay last.
    /// </summary>
    public enum CTMaterialEnum
    {
	    /// <summary>
	    /// Values are implicit from 0; append new materials just before mNUMITEMS.
	    /// </summary>
	    mNOTSPECIFIED = 0,
	    mSTEEL,
	    mACRYLIC,
	    mHIGHTP,
	    mOTHER,
	    mALUMINIUM,
	    mTITANIUM,
	    mQUARTZ,
	    mSSHEATBREAK,
	    /// <summary>
	    /// Count sentinel; it is not a material.
	    /// </summary>
	    mNUMITEMS
    }

    /// <summary>
    /// sfNUMITEMS counts the finishes and must stay last.
    /// </summary>
    public enum CTSurfaceFinish
    {
	    /// <summary>
	    /// Values are implicit from 0; append new finishes just before sfNUMITEMS.
	    /// </summary>
	    sfNOTSPECIFIED = 0,
	    sfSTANDARD,
	    sfSANDBLASTED,
	    sfCROSSHATCHED,
	    sfMIRROR,
	    sfOTHER,
	    /// <summary>
	    /// Count sentinel; it is not a finish.
	    /// </summary>
	    sfNUMITEMS
    }


    //##################################################################################

    public enum ConditioningCntrlType
    {
        #region Global values
        /// <summary>
        /// Undefined is implicitly 0, and the control types follow it as 1 to 6.
        /// </summary>
        Undefined,
        #endregion

        #region Control Types
        /// <summary>
        /// Precondition is 1 and CreepPreTest is 6.
        /// </summary>
        Precondition,
        Loading,
        EndOfTest,          // doesn't get saved in results file, only used by MPX
        Advanced,
        Transducer,
        CreepPreTest,
        #endregion Control Types

        #region List Types
        /// <summary>
        /// Sample is pinned to 7, matching its implicit position, so adding a control type above it
        /// would make two members share a value.
        /// </summary>
        Sample = 7,     // list selecting which sample contoller you want to be running in the current run;
                        // Result is a signal to sample module to create a parallel sample plugin for a new control module selection
        Options,
        #endregion

        #region  Miscellaneous (need to be divided up into Control Types & List Types)
        /// <summary>
        /// Miscellaneous values continue from Options (8), so DIO is 9.
        /// </summary>
        DIO,
        Dielectric,
        HighVoltage,
        UVCure,
        Magneto,
        DmaMotor,
        Microscope,
        DMAEnviron,
        Humidity,               // reported used by the HGR instrument only
        InterfacialPump,
        #endregion Miscellaneous

        #region States used by the DMA states for their iconic card (only).
        /// <summary>
        /// DMA state values follow the miscellaneous block; inserting anywhere above shifts them.
        /// </summary>
        DMATemp,                // Mandatory (does not block)
        DMAHumidity,            // Optional (blocks while active iff selected)
        DMACondOther,           // Optional BBS (does not block). If progValue is defined, it expects an int from the "RH_DMA_COND_CNTRL_OTHER" variable and expect "NONE" as an option.
        DMACondRepeat,          // Mandatory again
        DMACondStress,          // Optional (blocks) expects a "N/m^2" variable.
        DMACondStrain,          // Optional (blocks) expects a percentage
        DMACondData,            // BBS (optional for BBS only) (default == none) if progValue is defined, it expects an int from the "RH_DMA_COND_CNTRL_DATA"
        DMACondPreload,         // Mandatory 1BBS (blocks) to get in preload control
        DMACondGCA,             // Optional BBS (Block) will modify RH parameters according to the RH_DMA_COND_CNTRL_GCA
        #endregion end states to DMA

        #region Raman card
        /// <summary>
        /// Raman continues the implicit sequence.
        /// </summary>
        Raman,                  // This is an "always this guy is the first thing after load sample" control type
        #endregion Raman

        #region These control types are all used internally by the created DMA jobs
        /// <summary>
        /// DMATareDispl follows Raman.
        /// </summary>
        DMATareDispl,

        #endregion 

        /// <summary>
        /// Repeat is the last member; its value depends on every member above it.
        /// </summary>
        Repeat,
    }



}
