/*
 * Turns a creep value into torque. Pa values are divided by StressConstant, and dyn/cm² values are
 * first scaled by 0.1 to Pa. Torque units go through UnitsHandlerBase, and unknown units return x
 * unchanged. For example, 20 dyn/cm² with StressConstant 4 gives 2 Pa / 4 = 0.5. A zero
 * StressConstant gives infinity or NaN rather than an exception, since the division is on doubles.
 */
using CalroVex.Common.RenmeDor.PyThunk.Units;

namespace CalroVex.Utils.PyThunk.Units
{
    public class UnitsHelpers
    {
        public static double GetTorque(double x, double StressConstant, CreepUnits creepUnits)
        {
            switch (creepUnits)
            {
                default:
                case CreepUnits.NM:
                    return x;
                case CreepUnits.Pa:
                    return x / StressConstant;
                case CreepUnits.DynCm2:
                    return ((UnitsHandlerBase.ToInternal(x, GeneralUnits.cgs)) / StressConstant);
                case CreepUnits.MicroNM:
                    return UnitsHandlerBase.ToInternal(x, TorqueUnits.MicroNM);
                case CreepUnits.DynCm:
                    return UnitsHandlerBase.ToInternal(x, TorqueUnits.DynCm); 
                case CreepUnits.GmCm:
                    return UnitsHandlerBase.ToInternal(x, TorqueUnits.GmCm); 
            }
        }
    }
}
