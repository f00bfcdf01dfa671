using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public interface IElectroForceGeometry : IRheologyGeometry
    {
        ShapeTypeEnum ShapeType { get; }

        #region LoadDim scalars

        double Length { get; set; }

        double Width { get; set; }

        double Thickness { get; set; }

        double Diameter { get; set; }

        double SpacerWidth { get; set; }

        double LinearStressConstDim { get; set; }

        double LinearStrainConstDim { get; set; }

        double LoadingGap { get; set; }

        double AirGap { get; set; }
        #endregion

        #region Other
        double PoissonsRatio { get; set; }

        /// <summary>
        /// The property has only a getter, so the area is derived rather than stored.
        /// </summary>
        double Area { get; }

        #region ZeroCorrect

        /// <summary>
        /// Normalization for ZeroAction Move option
        /// </summary>
        double DisplacementZeroCorrection { get; set; }

        /// <summary>
        /// Strain value that needs to be corrected against when
        /// we perform a zero action.
        /// </summary>
        double ExtensionalStrainZeroCorrection { get; }

        /// <summary>
        /// Strain value that needs to be counteracted against
        /// when a zeroing action is executed
        /// </summary>
        double ExtensionalStrainZeroAdjustment { get; set; }

        /// <summary>
        /// Stress value that needs to be counteracted against
        /// when a zeroing action is executed
        /// </summary>
        double ExtensionalStressZeroAdjustment { get; set; }

        #endregion
        #endregion

        #region Buckets

        ScalarBucket FactorsBucket { get; }

        ScalarBucket DimBucket { get; }

        ScalarBucket MiscBucket { get; }

        #endregion

        /// <summary>
        /// Recomputes the linear stress and strain constants; UpdatingFactors is exposed so callers
        /// can tell whether an update is in progress.
        /// </summary>
        void UpdateFactors(double deltaLength);

        bool UpdatingFactors { get; }
    }
}
