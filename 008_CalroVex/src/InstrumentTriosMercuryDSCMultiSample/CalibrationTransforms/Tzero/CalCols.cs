/*
 * Gives short names to columns of TZCalMultiSampleMatrix. Each member takes the value of a
 * TZCalMultiSampleMatrix constant, so casting a member to int yields that constant.
 */
namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero
{
    /// <summary>
    /// Names of the TZCalMultiSampleMatrix columns the Tzero transformation smooths and corrects.
    /// </summary>
    internal enum CalCols
    {
        T = TZCalMultiSampleMatrix.iTZTemp,
        T0A = TZCalMultiSampleMatrix.iDeltaTZA,
        T0B = TZCalMultiSampleMatrix.iDeltaTZB,
        T0C = TZCalMultiSampleMatrix.iDeltaTZC,
        dTA = TZCalMultiSampleMatrix.iDeltaTZDegA,
        dTB = TZCalMultiSampleMatrix.iDeltaTZDegB,
        dTC = TZCalMultiSampleMatrix.iDeltaTZDegC,
        dTR = TZCalMultiSampleMatrix.iDeltaTZDegR,
        /// <summary>
        /// The dCdTss and dRdTss groups cover A, B, C and R, but the T0 group covers only A, B and
        /// C.
        /// </summary>
        dCdTssA = TZCalMultiSampleMatrix.iDTdtA,
        dCdTssB = TZCalMultiSampleMatrix.iDTdtB,
        dCdTssC = TZCalMultiSampleMatrix.iDTdtC,
        dCdTssR = TZCalMultiSampleMatrix.iDTdtR,
        dRdTssA = TZCalMultiSampleMatrix.iDTrefdtA,
        dRdTssB = TZCalMultiSampleMatrix.iDTrefdtB,
        dRdTssC = TZCalMultiSampleMatrix.iDTrefdtC,
        dRdTssR = TZCalMultiSampleMatrix.iDTrefdtR,
    }
}
