/*
 * The clamp calculators shown here share this contract, and each writes a geometry's linear strain
 * and stress constants in UpdateFactors.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public interface IClampCalculator
    {
        void UpdateFactors(double deltaLength);
    }
}
