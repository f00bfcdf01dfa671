/*
 * Lists the three clamp equation sets: ElectroForce, Q800 and RSAG2.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public enum ClampEquationSetEnum
    {
        ElectroForce,
        Q800,
        RSAG2
    }
}
