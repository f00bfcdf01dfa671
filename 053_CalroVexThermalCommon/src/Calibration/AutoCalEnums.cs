namespace CalroVex.ThermalCommon.Calibration
{
	/// <summary>
	/// Used to inform file auto calibration (FAC) the steps it must take,
	/// thus for example, if the AutoCalMode is of where it only needs to commit
	/// then it doesn't have to apply the calibration (like current design does)
	/// </summary>
	public enum AutoCalAction
	{
		/// <summary>
		/// No action
		/// </summary>
		None,
		/// <summary>
		/// Commit only
		/// </summary>
		Commit,
		/// <summary>
		/// Current implementation of "Start Calibration" button uses this action
		/// </summary>
		CommitApply,
		/// <summary>
		/// Verify only
		/// </summary>
		Verify
	}

    /// <summary>
    /// SubActions to perform in ProcessListFileAutoCal.  Used to see if any adjustment
    /// needs to made to the AutoCalValidator.
    /// </summary>
    public enum AutoCalMode
    {
        /// <summary>None/UnknownMode</summary>
        Auto,
        /// <summary>Get TZero Calibration</summary>
        TZeroCal,
        /// <summary>Get TZero Calibration</summary>
        TZeroCheck,
        /// <summary>Get TempKCell Calibration</summary>
        TempKCellCal,
        /// <summary>Get TempKCell Calibration</summary>
        TempCheck,
        /// <summary>Get Cp Calibration</summary>
        StdHeatCap,
        /// <summary>Get Cp Calibration</summary>
        ModHeatCap,
        /// <summary>Get Cp Calibration</summary>
        HeatCapChk,
        /// <summary>Get Temp Calibration and KCell Calibration</summary>
        TGATempCal,
        /// <summary>Get Only Temp Calibration (assume kcell is latest one)</summary>
        TempOnlyCal,
        /// <summary>Get Temp Calibration and KCell Calibration for all pans</summary>
        TempKCellAllCal
    };

    /// <summary>
    /// Used to return the overall result of a ProcessListFileAutoCal procedure.
    /// This enum is used along ProcessListFileAutoCalEventArgs for errors originating
    /// in FeatureFileAutoCal's transition of states.
    /// Currently used by HOC and ITC only.
    /// </summary>
    public enum AutoCalResult
    {
        /// <summary>
        ///     An unspecified failure.
        /// </summary>
        UnknownFailure,

        /// <summary>
        ///     Calibration was performed successfully
        /// </summary>
        Success,

        /// <summary>
        ///     Failed verification after calibration.
        /// </summary>
        VerifyFail,

        /// <summary>
        ///     Bad instrument (missing models/support files)
        /// </summary>
        BadInstrument,

        /// <summary>
        ///     Bad process list file (incomplete or corrupted)
        /// </summary>
        BadProcList,

        /// <summary>
        ///     Bad calibration file (incomplete or corrupted)
        /// </summary>
        BadCal,

        /// <summary>
        ///     An exception occurred
        /// </summary>
        Exception,

        /// <summary>
        ///     The calibration file is missing
        /// </summary>
        MissingFile,

        /// <summary>
        ///     The procedure file has a template name
        /// </summary>
        TemplateName,

        /// <summary>
        ///     The file is still open in another app
        /// </summary>
        NotClosed,

        /// <summary>
        ///     The file is corrupt (7z won't open or unsupported)
        /// </summary>
        InvalidFile,

        /// <summary>
        ///     The file does not have the same test procedure ID
        ///     (e.g. A sample run for DSC).
        /// </summary>
        MethodMismatch,

        /// <summary>
        ///     The file is missing info required to be valid
        /// </summary>
        MissingInfo,

        /// <summary>
        ///     The file was run on a different instrument
        /// </summary>
        InstrumentMismatch,

        /// <summary>
        ///     Sample type is not a standard
        /// </summary>
        MissingStd,

        /// <summary>
        ///     The file is missing data
        /// </summary>
        MissingData,

        /// <summary>
        ///     The file has a different instrument serial number
        /// </summary>
        SerialNumMismatch,

        /// <summary>
        ///     The file is of a different sample type
        /// </summary>
        InvalidType,

        /// <summary>
        /// Multiple files (that must be called process list file) are being used.
        /// </summary>
        TooManyFiles,

        /// <summary>
        /// The type of pan specified doesn't match the one needed by the standard.
        /// </summary>
        PanTypeMismatch,

        /// <summary>
        /// The cooling accessoroy specified doesn't match the current instrument's cooler.
        /// </summary>
        CoolerMismatch,

        /// <summary>
        /// The TZero id of Results file doesn't match what is available.
        /// </summary>
        TZeroIdMismatch,

        /// <summary>
        /// The ramp slopes between different sample conditions tests are not equal
        /// </summary>
        TestTypeMismatch,

        /// <summary>
        /// Signals required for file analysis are missing in the file.
        /// </summary>
        MissingSignals,

        /// <summary>
        /// Results file having two DSC sample conditions must have exact same heat flow as the calibration file.
        /// </summary>
        HeatFlowMismatch,

        /// <summary>
        /// Problem with getting the Energy Calibration from the Multi sample DSC
        /// </summary>
        MissingHeatFlowCalibration,

        /// <summary>
        /// The t1 id of the results file (associated to one or more zones) doesn't match what is available.
        /// </summary>
        T1IdMismatch,

        /// <summary>
        /// The loaded file has invalid data. This is a specialized error, meant to occur only if there
        /// is a error in processing that had nothing to do with CAL and specifically when something
        /// should exist (e.g. specific results type from 7z does not contain data)
        /// </summary>
        InvalidData,

        /// <summary>
        /// Analysis performed on sample file failed (Used primarily by DSC (µDSC) Coin-Cell Specific Calibration.
        /// </summary>
        FailedAnalysis,

        /// <summary>
        /// It's not allowed to do calibration on an old calibration samples (used
        /// by newer generation software, when cals have been superceded by newer
        /// cals or if the software is running after a particular date where old cal
        /// samples are disabled). 
        /// </summary>
        CalibrationRestricted
    };

}
