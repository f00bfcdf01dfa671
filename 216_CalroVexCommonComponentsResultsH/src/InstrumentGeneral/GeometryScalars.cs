/*
 * Defines access to a geometry's scalar values keyed by Guid, split into dimensions, factors and
 * miscellaneous values. It also covers limit lookup, a validity check and a hook for reacting when
 * a related scalar in a ScalarPool changes. The extended interface adds a query for calculated
 * values.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryScalars
    {
        double GetDimension(Guid scalarId);
        void SetDimension(Guid scalarId, double value);
        double GetFactor(Guid scalarId);
        void SetFactor(Guid scalarId, double value);
        double GetMiscellaneous(Guid scalarId);
        void SetMiscellaneous(Guid scalarId, double value);
        void SetMiscellaneous(Guid scalarId, bool value);
        void SetValue(Guid scalarId, double value);
        void SetValue(Guid scalarId, string value);
        bool HasLimit(Guid scalarId);
        LimitsRecord GetLimits(Guid scalarId);
        bool AreDimensionsValid();
        void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalars);
        bool Matches(IGeometry geometry);

        bool FactorsVary { get; }
    }

    public interface IGeometryScalarsExtended : IGeometryScalars
    {
        bool IsCalculated(Guid scalarId);
    }
}
