/*
 * Declares instrument enumerations. Surface finish, material and geometry type each begin with a
 * NOTSPECIFIED member at 0 and close their sequential run with a NUMITEMS member. Camera settings
 * and calibration ramp types complete the file.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum CTSurfaceFinish
    {
        sfNOTSPECIFIED = 0,
        sfSTANDARD,
        sfSANDBLASTED,
        sfCROSSHATCHED,
        sfMIRROR,
        sfOTHER,

        /// <summary>
        /// sfNUMITEMS is 6, the count of members above it, because they run from 0 without gaps;
        /// inserting a member above it raises it by one.
        /// </summary>
        sfNUMITEMS
    };

    public enum CTMaterialEnum
    {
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
        /// mNUMITEMS is 9 for the same reason, one past mSSHEATBREAK at 8.
        /// </summary>
        mNUMITEMS
    };

    public enum CTGeometryTypeEnum
    {
        gtNOTSPECIFIED = 0,
        gtCONE,
        gtPLATE,
        gtERPLATE,
        gtSSRECTANGULAR,
        gtSSSUBMERSION,
        gtSSCYLINDRICAL,
        gtCC_GROUP,
        gtCC_DIN,
        gtCC_RECESSED_STANDARD,
        gtCC_VANE,
        gtERCC_DIN,
        gtDWCC,
        gtPRESSURE_GROUP,
        gtPRESSURE_CONICAL,
        gtPRESSURE_VANE,
        gtPRESSURE_STARCH,
        gtSTARCHCELL,
        gtEXTENSIONAL,
        gtSPECIAL,
        gtINTERFACIAL_GROUP,
        gtINTERFACIAL_BICONE,
        gtINTERFACIAL_DWR,
        gtINTERFACIAL_DUNOUYRING,
        gtINTERFACIAL_SURFACEDIFFUSION,
        gtTRIBOLOGY_GROUP,
        gtTRIBOLOGY_RINGPLATE,
        gtTRIBOLOGY_BALL3PLATE,
        gtTRIBOLOGY_3BALLPLATE,
        gtTRIBOLOGY_4BALL,
        gtTHREEPOINTBEND,
        gtMIXEDCLAMPBEND_GROUP,
        gtMIXEDCLAMPBEND_SINGLE,
        gtMIXEDCLAMPBEND_DUAL,
        gtCLAMPEDBEND_GROUP,
        gtCLAMPEDBEND_SINGLECANTILVER,
        gtCLAMPEDBEND_DUALCANTILEVER,
        gtLINEARTENSION_GROUP,
        gtLINEARTENSION_CYLINDRICAL,
        gtLINEARTENSION_RECTANGULAR,
        gtCOMPRESSION_GROUP,
        gtCOMPRESSION_CYLINDRICAL,
        gtCOMPRESSION_RECTANGULAR,
        gtSPECIALLINEAR,
        gtANNULARRING,
        gtHSPC_GROUP,
        gtHSPC_CONICAL,
        gtHSPC_VANE,
        gtHSPC_STARCH,
        gtUTSPLATE,
        gtUTSCONE,
        gtOSP,
        gtPOWDERFLOWCELL,
        gtPOWDERSHEARCELL,
        gtPOWDERCOMPRESSIBILITY,
        gtPOWDERWALLFRICTION,
        gtRHEOIS,
        gtDWALLOUTER,
        gtSTAINLESS_PLATE_TO_PLATE,
        /// <summary>
        /// gtNUMITEMS is 59, one past gtSTAINLESS_PLATE_TO_PLATE at 58.
        /// </summary>
        gtNUMITEMS,
        /// <summary>
        /// The names from here on restart at 1 with explicit values, so each equals a gt member:
        /// Am_Bicone equals gtCONE and Vane (19) equals gtSPECIAL. An equality test cannot tell
        /// such pairs apart, and Enum.ToString may return either name.
        /// </summary>
        Am_Bicone = 1,
        Am_DWR = 2,
        Am_DuNouy = 3,
        Am_SurfaceDiffusion = 4,
        CTG_TA_RH_PC = 5,
        CTG_TA_RH_PCS = 6,
        CTG_TA_RH_PCV = 7,
        ClampedBendingDual = 8,
        ClampedBendingSingle = 9,
        CompressionRheologyCylindricalRod = 10,
        CompressionRheologyCylindricalRodDisposable = 11,
        CompressionRheologyRectangularRod = 12,
        CompressionRheologyRectangularRodDisposable = 13,
        DIN = 14,
        MixedClampBending1P = 15,
        MixedClampBending2P = 16,
        Recessed = 17,
        Standard = 18,
        Vane = 19,
    }

    public enum CameraSetting
    {
        /// <summary>
        /// FocusIn is 0 and the rest follow by position, so reordering these members changes their
        /// values.
        /// </summary>
        FocusIn,
        FocusOut,
        Lighting,
        OvenLightOn,
        PeripheralLighting,
    }

    public enum AresCalibrationRampType
    {
        Undefined = 0,
        ADGain,
        SplinePhaseSource,
        SplinePhaseCalc,
        /// <summary>
        /// The explicit values from 4 continue where SplinePhaseCalc (3) leaves off, so 0 through
        /// 13 are each used exactly once.
        /// </summary>
        CalRampInterpolated = 4,
        CalRampPhase = 5,
        CalibrationInterpolated = 6,
        CalibrationPhase = 7,
        CalibrationPhaseReference = 8,
        CalibrationPhaseTemperature = 9,
        CalibrationResult = 10,
        SplineSource = 11,
        ADGainResult = 12,
        // Ramp type of the raw orthogonal phase calibration zone the G3 tab fits; value of our own
        // choosing, the next free number.
        OscillatoryPhase = 13,
    }
}
