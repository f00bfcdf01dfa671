/*
 * Three crossover techniques: OrcheBlend, Linear and CubicSpline. OrcheBlend is 0, so an unset
 * value reads as OrcheBlend.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public enum GCrossoverTechnique
    {
        OrcheBlend,
        Linear,
        CubicSpline
    }
}
