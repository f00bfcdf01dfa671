/*
 * Twelve read-only flags, one per geometry constant such as compliance, inertia, mass or serial
 * number, telling whether that constant is shown.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public interface IGeometryConstantsShow
    {
        bool ShowCompliance { get; }
        bool ShowInertia { get; }
        bool ShowLinearConstants { get; }
        bool ShowRotationalConstants { get; }
        bool ShowGapTemperatureCompensation { get; }
        bool ShowGeometryThermalCompMode { get; }
        bool ShowMass { get; }
        bool ShowStressConstantFactor { get; }
        bool ShowFluidDensityConstant { get; }
        bool ShowNormalForceFactor { get; }
        bool ShowDisposable { get; }
        bool ShowSerialNumber { get; }
    }
}
