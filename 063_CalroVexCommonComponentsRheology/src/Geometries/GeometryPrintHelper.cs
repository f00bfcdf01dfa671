/*
 * Builds the list of geometry scalar IDs that a printout must leave out, based on which constants
 * a show-settings object says to display. GetScalarsMustNotPrint checks one flag per constant
 * through AddMustNotPrint, which adds the ID only when its flag is false, so the result holds only
 * hidden scalars. Two geometry types force their own pair of constants to stay visible.
 * ScalarNameReplacements returns an empty list here; both members are virtual, so a subclass can
 * change either rule.
 */
using System;
using System.Collections.Generic;
using Immutable2;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport; 
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public class GeometryPrintHelper
    {
        /// <summary>
        /// Returns a new list on each call, in the order of the calls below. showConstants is read
        /// without a null check, so it must not be null.
        /// </summary>
        public virtual List<Guid> GetScalarsMustNotPrint(
            IGeometryConstantsShow showConstants,
            GeometryType geometryType)
        {
            List<Guid> mustNotPrint = new List<Guid>();

            // suppress printing all constants that should not be shown
            AddMustNotPrint(RheologyScalarIds.GapTemperatureCompensation, showConstants.ShowGapTemperatureCompensation, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.Compliance, showConstants.ShowCompliance, mustNotPrint);
            // One flag governs both compliance IDs, so hiding compliance hides the lower
            // compliance as well.
            AddMustNotPrint(RheologyScalarIds.LowerCompliance, showConstants.ShowCompliance, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.Inertia, showConstants.ShowInertia, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.GeometryMass, showConstants.ShowMass, mustNotPrint);

            // rotational
            var showRotationalConstants = showConstants.ShowRotationalConstants || geometryType == GeometryType.ShearManual;

            // ShearManual geometries always print the rotational constants, whatever the flag says.
            AddMustNotPrint(RheologyScalarIds.StressConstant, showRotationalConstants, mustNotPrint);
            AddMustNotPrint(RheologyScalarIds.StrainConstant, showRotationalConstants, mustNotPrint);

            // linear
            var showLinearConstants = showConstants.ShowLinearConstants || geometryType == GeometryType.LinearManual;

            // LinearManual geometries always print the linear constants, whatever the flag says.
            AddMustNotPrint(RheologyScalarIds.LinearStressConstant, showLinearConstants, mustNotPrint);
            AddMustNotPrint(RheologyScalarIds.LinearStrainConstant, showLinearConstants, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.GeometryStressConstantFactor, showConstants.ShowStressConstantFactor, mustNotPrint);
            AddMustNotPrint(RheologyScalarIds.NormalForceFactor, showConstants.ShowNormalForceFactor, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.FluidDensityFactor, showConstants.ShowFluidDensityConstant, mustNotPrint);

            AddMustNotPrint(RheologyScalarIds.Disposable, showConstants.ShowDisposable, mustNotPrint);

            return mustNotPrint;
        }

        /// <summary>
        /// Builds a new empty list on each get, so no scalar names are replaced unless a subclass
        /// overrides this.
        /// </summary>
        public virtual List<ScalarNameReplacement> ScalarNameReplacements
            { get { return new List<ScalarNameReplacement>(); } }


        /// <summary>
        /// Adds scalarId only when doShow is false; the list is not checked first, so an ID passed
        /// twice would be added twice.
        /// </summary>
        protected void AddMustNotPrint(Guid scalarId, bool doShow, List<Guid> mustNotPrint)
        {
            if (!doShow)
                mustNotPrint.Add(scalarId);
        }

    }
}
