namespace CalroVex.InstrumentGartanorTypesTga{
    /// <summary>
    /// Enum defining events for instrument signal id.
    /// </summary>
    /// <remarks>All new instrument events are added to the bottom of the list</remarks>

    public enum JalraRixSignalIds
    {
        /// <summary>
        /// Members take implicit sequential values starting at IdInvalid = 0, so each signal's
        /// number is its position in this list. For example, IdCommonTime is 1, IdM8_Vlpo is 17 and
        /// IdMA_T1 is 18. Inserting, removing or reordering a member renumbers everything after it
        /// and breaks agreement with the instrument. New signals go only at the end. IdInvalid
        /// stays 0, so an unset field or default(JalraRixSignalIds) reads as invalid.
        /// </summary>
        IdInvalid = 0,
        IdCommonTime,
        IdM2_StdDev,
        IdM2_TPCB1,
        IdM2_TPCB2,
        IdM2_Tec1,
        IdM2_Tec2,
        IdM2_Current,
        IdM4_SetW,
        IdM4_GetU,
        IdM4_GetI,
        IdM4_GetT,
        IdM6_SetW,
        IdM6_GetU,
        IdM6_GetI,
        IdM6_GetT,
        IdM8_Spos,
        IdM8_Vlpo,
        //MA
        IdMA_T1,
        /// <summary>
        /// Continues the MA group at 19, immediately after IdMA_T1 (18).
        /// </summary>
        IdMA_T1Raw,
        IdMA_T2,
        IdMA_T3,
        IdMA_T4,
        IdMA_MFC1,
        IdMA_MFC2,
        IdMA_MFC3,
        IdMA_MFC4,
        IdMA_P1,
        IdMA_P2,
        IdMA_P3,
        IdMA_P4,
        IdMA_P5,
        IdMA_MFC1Out,
        IdMA_MFC2Out,
        IdMA_MFC3Out,
        IdMA_MFC4Out,
        IdMA_HeaterOut,
        IdMA_HeaterWOut,
        IdMA_HeaterAOut,
        IdMA_HeaterVOut,
        IdMA_V1,
        IdMA_V2,
        IdMA_V3,
        IdMA_V4,
        IdMA_V5,
        IdMA_V6,
        IdMA_V7,
        IdMA_V8,
        IdMA_V9,
        IdMA_V10,

        // TGA step flow control
        IdMFCT1StdDev,  // Temperature flow
        IdMFCT1StdDevSetPoint,
        IdMFCP5StdDev,  // Pressure flow
        IdMFCP5StdDevSetPoint,

        /// <summary>
        /// The _mg suffix marks these weights as milligram values. Converting to another unit must
        /// happen where they are read, not by changing this id.
        /// </summary>
        IdTaredWeight_mg,
        IdRealTimeWeight_mg,

        IdH2OFlowSetpoint,
        IdH2OFlow,
        IdH2OConcentration,
        IdEvaporatorPower,
        IdEvaporatorVoltage,
        IdEvaporatorCurrent,
        IdEvaporatorTemperature,
        IdFlangeHeaterPower,
        IdFlangeHeaterVoltage,
        IdFlangeHeaterCurrent,
        IdFlangeHeaterTemperature,
        IdCondenserEmptying,
        /// <summary>
        /// Last member. Any new signal is appended after this one to keep all earlier numbers
        /// unchanged.
        /// </summary>
        IdCondenserLevel,
        DUAL_PAN_BLANK = 69,
        None = 70,
        TEMPERATURE_A_1 = 71,
        TEMPERATURE_A_2 = 72,
    }
}
