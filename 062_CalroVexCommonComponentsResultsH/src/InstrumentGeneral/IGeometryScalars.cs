using System;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Each scalar id belongs to one of three groups: dimensions, factors or miscellaneous. Get and
    /// Set act only on the group they name.
    /// </summary>
    public interface IGeometryScalars
    {
        /// <summary>
        /// FactorsVary reports whether the factors depend on other values.
        /// </summary>
        bool FactorsVary { get; }

        double GetDimension(Guid scalarId);

        void SetDimension(Guid scalarId, double value);

        /// <summary>
        /// Only sets the dimension (with the given Guid key) if there is already an entry in the dimensions dictionary for that Guid (key). Otherwise returns without changing anything.
        /// </summary>
        /// <param name="scalarId"></param>
        /// <param name="value"></param>
        void SetDimensionIfAlreadyPresent(Guid scalarId, double value);

        double GetFactor(Guid scalarId);

        void SetFactor(Guid scalarId, double value);

        double GetMiscellaneous(Guid scalarId);

        void SetMiscellaneous(Guid scalarId, double value);

        void SetMiscellaneous(Guid scalarId, bool value);

        /// <summary>
        /// SetValue has a string overload, so the value can come straight from text input.
        /// </summary>
        void SetValue(Guid scalarId, double value);

        void SetValue(Guid scalarId, string value);

        /// <summary>
        /// HasLimit is checked before GetLimits.
        /// </summary>
        bool HasLimit(Guid scalarId);

        LimitsRecord GetLimits(Guid scalarId);

        bool AreDimensionsValid();

        /// <summary>
        /// Lets the geometry react when a scalar it depends on changes in the given pool.
        /// </summary>
        void OnRelatedScalarChanged(Guid scalarId, ScalarPool scalars);

        /// <summary>
        /// Returns whether the geometry given has the same dimensions and factors (matches right now doesn't check
        /// scalars such as name and serial number but that should end up being added) as this geometry.
        /// </summary>
        /// <param name="geometry">The geometry to compare to this.</param>
        /// <returns>True if the geometry parameters match</returns>
        bool Matches(IGeometry geometry);
    }
}
