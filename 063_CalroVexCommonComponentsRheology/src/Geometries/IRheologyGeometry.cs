/*
 * Defines the rheology geometry contract by joining the general geometry, formatting,
 * serialization, legacy reading, scalar, transaction, disposal, wizard and change-after-run
 * interfaces. On top of those it adds stress, strain, force, inertia, mass, compliance and gap
 * temperature compensation values, plus validity reporting. GeometryCreatorDelegate produces an
 * IGeometry for a given GeometryType.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public delegate IGeometry GeometryCreatorDelegate(GeometryType type);

    public interface IRheologyGeometry : IGeometry, IFormattable, IWritable, ILegacyFormatReadable, IGeometryScalars,
        IGeometryTransaction, IDisposable, IGeometryWizard, IGeometryChangeAfterRun
    {
        double StressConstant { get; set; }
        double StrainConstant { get; set; }
        double LinearStressConstant { get; set; }
        double LinearStrainConstant { get; set; }
        double NormalForceFactor { get; set; }
        double FluidDensityFactor { get; set; }
        bool FluidInertiaCorrectionRequired { get; }
        double Inertia { get; set; }
        double Mass { get; set; }
        double Compliance { get; set; }
        double LowerCompliance { get; set; }

        double GapTemperatureCompensation { get; set; }
        bool GapTemperatureCompensationEnabled { get; set; }
        int GeometryThermalCompMode { get; set; }

        object Key { get; }

        /// <summary>
        /// IsValid is read-only, while InvalidGeometryReason can be set as an integer code;
        /// InvalidGeometryText is read-only.
        /// </summary>
        bool IsValid { get; }
        int InvalidGeometryReason { get; set; }
        string InvalidGeometryText { get; }
        GeometryCalcType CalcType { get; }
        string TypeString { get; }
    }
}
