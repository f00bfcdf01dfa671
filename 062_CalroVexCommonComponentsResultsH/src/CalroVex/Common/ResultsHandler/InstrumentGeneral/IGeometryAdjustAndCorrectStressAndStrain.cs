using System.Linq;

namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface that describes the adjustment and correction functions used to adjust and correct stress and strain
    /// values read by the instrument according to calibratable characteristics of the geometry and the frame.
    /// <remarks>
    /// The adjusted values are stored in the scalar bucket corrosponding to the Scalars.ScalarIds[x] and 
    /// include ExtensionalStressZeroAdjustment (and similar for K'), ExtensionalStrainZeroAdjustment (and similar for G').
    /// The corrected valuse are stored in the scalar bucket corrosponding to the Scalars.ScalarIds[x] and 
    /// include ExtensionalStressZeroCorrection ((and similar for K'), ExtensionalStrainZeroCorrection (and similar for G')
    /// </remarks>
    /// </summary>
    public interface IGeometryAdjustAndCorrectStressAndStrain
    {
        /// <summary>
        /// Gets or sets the zero correction for viscoelastic extensional stress (sigma E).  Also supported are K', G' and  G* (see overloaded functions below).
        /// <remarks>For each geometry type, the correction value represents a calibrated instantaneous value for stress on the geometry.  
        /// This value is determined by calibration and is used to zero out residual stress in the geometry.  As the geometry load changes 
        /// over the coarse of the test, the value of the correction is subtracted from the instrument derived stress to compensate.
        /// 
        /// In order for this correction to be accurate, we must compensate for temperature changes in the calibrated values.  We must also 
        /// insure that the zero is returned when we exchange one geometry for another, but do not recalibrate the instrument geometry stiffness 
        /// 
        /// </remarks>
        /// </summary>
        double DisplacementZeroCorrection { get; set; }
        /// <summary>
        /// Returns the zero corrected value for extensional strain (epsilon E).  Also supported are gamma and  gammaLVR (G gamma and K gamma respectively)
        /// and G (G star)
        /// <remarks>For each geometry type, the correction value represents a calibrated instantaneous value for stress on the geometry.  
        /// This value is determined by calibration and is used to zero out residual stress in the geometry.  As the geometry load changes 
        /// over the coarse of the test, the value of the correction is subtracted from the instrument derived stress to compensate.
        /// 
        /// In order for this correction to be accurate, we must compensate for temperature changes in the calibrated values.  We must also 
        /// insure that the zero is returned when we exchange one geometry for another, but do not recalibrate the instrument geometry stiffness 
        /// 
        /// </remarks>
        /// </summary>
        double ExtensionalStrainZeroCorrection { get; set; }
        /// <summary>
        /// Get/Set the Extensional Stress zero adjustment, per temp from geometry object
        /// </summary>
        double ExtensionalStrainZeroAdjustment { get; set; }

        /// <summary>
        /// This is the stress counterpart of ExtensionalStrainZeroAdjustment. Per the interface
        /// remarks, adjustments and corrections go in the scalar bucket of the matching ScalarIds
        /// entry. A correction is subtracted from the instrument-derived value: a derived stress of
        /// 105 with a correction of 5 gives 100. All four members are plain doubles with no unit
        /// argument, so implementer and caller must agree on units.
        /// </summary>
        double ExtensionalStressZeroAdjustment { get; set; }

    }
}
