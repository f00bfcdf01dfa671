/*
 * Builds a limits pool for geometry values. The constructor registers two general entries,
 * positive and positive-finite, each with its own flag combination. The two public overloads pass
 * a caller's id, flags and double or int limit array straight to the base AddLimits.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    using System;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// Defines the limits used for a geometry
    /// </summary>
    public class GeometryLimits : LimitsPool
    {
        public GeometryLimits()
            : base()
        {
            // The flags are combined as enum bits and then cast to uint, because AddLimits takes
            // raw flag bits.
            AddLimits(GeneralLimitID.PositiveValue, (uint)(LimitsRecord.LimitsFlags.GreaterThan | LimitsRecord.LimitsFlags.LoErr), GeneralLimits.PositiveLimits);
            AddLimits(GeneralLimitID.PositiveFiniteValue, (uint)(LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr), GeneralLimits.PositiveFiniteLimits);
        }

        public void AddGeometryLimit(Guid limitId, uint flags, double[] values)
        {
            AddLimits(limitId, flags, values);
        }

        public void AddGeometryLimit(Guid limitId, uint flags, int[] values)
        {
            AddLimits(limitId, flags, values);
        }
    }
}
