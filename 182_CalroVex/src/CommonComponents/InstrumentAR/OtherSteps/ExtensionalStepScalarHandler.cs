/*
 * Keeps the scalars of an extensional procedure step consistent with one another as they change in
 * a ScalarBucket. ProcedureScalarChanged sorts each changed id into the prestretch set or the
 * stretch set. Prestretch changes recompute prestretch length and time through the instrument's
 * current extensional fixture. Stretch changes go through StretchScalarChanged to a responder for
 * that id, which keeps rate and angular velocity linked through the instrument's conversions and
 * keeps final strain equal to total time times rate. ProcedureExtensionalControlledVariable
 * chooses which side of that product is recomputed, and geometry changes and procedure creation
 * re-run the same calculations.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Step handler that reacts to scalar notifications for extensional steps; instance responders
    /// reach the instrument through the base class's Handler, so they need a handler-backed
    /// instance.
    /// </summary>
    internal class ExtensionalStepScalarHandler : StepScalarHandler
    {
        #region Fields
        /// <summary>
        /// Ids whose change forces prestretch length and time to be recomputed; also passed to
        /// ContainsScalars to decide whether a bucket carries prestretch settings at all.
        /// </summary>
        private static readonly List<Guid> ExtensionalPrestretchScalars = new List<Guid>
                                                                          {
                                                                              RheologyScalarIds.ProcedurePrestretchRate,
                                                                              RheologyScalarIds.ProcedureSolidDensity,
                                                                              RheologyScalarIds.ProcedureMeltDensity
                                                                          };

        /// <summary>
        /// Ids routed to StretchScalarChanged, which has one branch for each of these five entries;
        /// the controlled-variable id is here because switching it changes which stretch value is
        /// derived.
        /// </summary>
        private static readonly List<Guid> ExtensionalStretchScalars = new List<Guid>
                                                                       {
                                                                           RheologyScalarIds.ProcedureFinalStrain,
                                                                           RheologyScalarIds.ProcedureTotalTime,
                                                                           ARScalarIds.ARProcedureExtensionalVariable,
                                                                           RheologyScalarIds.ProcedureExtensionalRate,
                                                                           RheologyScalarIds.ProcedureExtensionalAngularVelocity
                                                                       };
        #endregion // end Fields

        #region Constructor

        /// <summary>
        /// The handler is handed to the base class; the instance methods below use
        /// Handler.Instrument for rate and velocity conversions.
        /// </summary>
        public ExtensionalStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        } // end ctor

        /// <summary>
        /// Parameterless form for derived types, which pass no handler to the base constructor.
        /// </summary>
        protected ExtensionalStepScalarHandler()
        {
        } // end ctor
        #endregion // end Constructors

        #region Methods
        #region Scalar-Id Checkers
        /// <summary>
        /// Determines whether [is extensional scalar] [the specified id].
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <returns>
        ///     <c>true</c> if [is extensional scalar] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsExtensionalPrestretchScalar(Guid scalarId)
        {
            // Linear search over a three-entry list.
            return (ExtensionalPrestretchScalars.Contains(scalarId));
        }// end IsExtensionalPrestretchScalar

        /// <summary>
        /// Determines whether [is extensional stretch scalar] [the specified id].
        /// </summary>
        /// <param name="scalarId">The scalar Id.</param>
        /// <returns>
        ///     <c>true</c> if [is extensional stretch scalar] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsExtensionalStretchScalar(Guid scalarId)
        {
            // Because the controlled-variable id is in this list, changing it is treated as a
            // stretch change, not a prestretch one.
            return (ExtensionalStretchScalars.Contains(scalarId));

        }// end IsExtensionalStretchScalar

        /// <summary>
        /// Determines whether the specified scalar id is extensional scalar.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <returns>
        ///     <c>true</c> if the specified scalar id is extensional scalar; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsExtensionalScalar(Guid scalarId)
        {
            // The two lists share no id, so at most one of the two checks can be true for a given
            // id.
            return (IsExtensionalPrestretchScalar(scalarId) || 
                IsExtensionalStretchScalar(scalarId));
        }// end IsExtensionalScalar
        #endregion // end Scalar-Id Checkers

        #region Calculate Extensional Prestretch Details
        /// <summary>
        /// Static so it can run with any instrument; writes prestretch length and time into the
        /// bucket and returns the length. If the instrument's limits are not ArLimits or the
        /// current geometry is not an ArExtensionalFixture, both outputs stay NaN and NaN is
        /// written.
        /// </summary>
        public static double CalculateExtensionalPrestretchDetails(ScalarBucket scalarBucket, ArInstrument instrument,
            out double prestretchTime)
        {
            double solidDensity = scalarBucket[RheologyScalarIds.ProcedureSolidDensity].GetDouble();
            double meltDensity = scalarBucket[RheologyScalarIds.ProcedureMeltDensity].GetDouble();

            //take into account uncaught NaNs' or incorrect settings for the solid and melt Densities
            double densityRatio = 1;
            // The ratio falls back to 1 unless both densities are numbers of at least 1; e.g.
            // solid 920 and melt 760 give about 1.21, while a solid density of 0.92 fails the test
            // and leaves the ratio at 1.
            if(!Double.IsNaN(solidDensity) && solidDensity >= 1 &&
               !Double.IsNaN(meltDensity) && meltDensity >= 1)
                densityRatio = solidDensity / meltDensity;

            // Passed unchanged to the fixture, which derives length and time from it together with
            // the density ratio.
            double prestretchRateHz = scalarBucket[RheologyScalarIds.ProcedurePrestretchRate].GetDouble();

            // initialize our out parameter
            prestretchTime = Double.NaN;

            // declare our prestretchLength out param scalar id
            double prestretchLength = Double.NaN;

            // cast to our limits checker
            var arLimits = instrument.Limits as ArLimits;

            // Both casts must succeed before the fixture is asked; otherwise the NaN defaults set
            // above are what get stored.
            if (arLimits != null)
            {
                // cast to the current geometry
                var currentGeometry = arLimits.CurrentGeometry as ArExtensionalFixture;

                // verify we did cast the geometry
                if (currentGeometry != null)
                {
                    // setup the detailed information
                    prestretchLength = currentGeometry.CalculatePrestretchDetails(prestretchRateHz, densityRatio,
                                                                                 out prestretchTime);

                }
            }

            // set the prestretch length
            scalarBucket[RheologyScalarIds.ProcedurePrestretchLength].SetValue(prestretchLength);

            // set the prestretch time
            scalarBucket[RheologyScalarIds.ProcedurePrestretchTime].SetValue(prestretchTime);
            // The bucket already holds this value; it is returned so static callers can use it
            // directly.
            return prestretchLength;
        }
        #endregion // end Calculate Extensional Prestretch Details

        #region Scalar Handler
        /// <summary>
        /// Prestretch length and time depend on the fixture, so a geometry change recomputes them,
        /// but only when the bucket carries the prestretch scalars.
        /// </summary>
        public override void ProcedureGeometryChanged( ScalarBucket scalarBucket )
        {
            CalculateExtensionalPrestretchDetailsIfPresent( scalarBucket );
        } // end ProcedureGeometryChanged


        public override void ProcedureCreated( ScalarBucket scalarBucket )
        {
            // Passing true means a zero rate or velocity leaves total time as it is, so a fresh
            // procedure is not given NaN before its values are filled in.
            UpdateDurationOrFinalStrain( scalarBucket, true );
            base.ProcedureCreated( scalarBucket );
        } // end ProcedureCreated


        public override void ProcedureScalarChanged( ScalarBucket scalarBucket, Guid scalarId, int scalarIndex )
        {
            // The base class handles the change first; the extensional recalculation runs
            // afterwards.
            base.ProcedureScalarChanged( scalarBucket, scalarId, scalarIndex );

            if( IsExtensionalPrestretchScalar( scalarId ) )
            {
                CalculateExtensionalPrestretchDetails( scalarBucket );
            }
            else if( IsExtensionalStretchScalar( scalarId ) )
            {
                StretchScalarChanged( scalarId, scalarBucket );
            } // end else
        } // end ProcedureScalarChanged
        #endregion // end Scalar Handler

        #region Scalar Changed Responders
        /// <summary>
        /// Torque control only resets ProcedureExtensionalControlledVariable to 0, which makes
        /// later updates recompute final strain from time; rate or velocity control recomputes at
        /// once, ignoring zero values.
        /// </summary>
        public void ExtensionalVariableChanged( ScalarBucket scalarBucket )
        {
            var variableControlled
                = (ExtensionalStep.ExtensionalVariable) scalarBucket[ARScalarIds.ARProcedureExtensionalVariable].GetInt();

            if( variableControlled == ExtensionalStep.ExtensionalVariable.Torque )
            {
                scalarBucket[RheologyScalarIds.ProcedureExtensionalControlledVariable].SetValue( 0 );
            } // end if
            else
            {
                UpdateDurationOrFinalStrain( scalarBucket, true );
            } // end else
        } // end ExtensionalVariableChanged

        /// <summary>
        /// Under velocity control the rate is derived from the new velocity before strain or time
        /// is recomputed, so the recalculation sees matching values; under rate control the
        /// velocity change only triggers the recalculation.
        /// </summary>
        public void ExtensionalVelocityChanged( ScalarBucket scalarBucket )
        {
            var variableControlled
                = (ExtensionalStep.ExtensionalVariable) scalarBucket[ARScalarIds.ARProcedureExtensionalVariable].GetInt();

            if( variableControlled == ExtensionalStep.ExtensionalVariable.Velocity )
            {
                double velocity = scalarBucket[RheologyScalarIds.ProcedureExtensionalAngularVelocity].GetDouble();

                // The instrument owns the conversion between angular velocity and rate.
                double extensionalRate = Handler.Instrument.VelocityToShearRate( velocity );

                scalarBucket[RheologyScalarIds.ProcedureExtensionalRate].SetValue( extensionalRate );
            } // end if

            UpdateDurationOrFinalStrain( scalarBucket, false );
        } // end ExtensionalVelocityChanged

        /// <summary>
        /// Instance form that supplies Handler.Instrument; the static overload has already stored
        /// length and time, and they are stored again here.
        /// </summary>
        public void CalculateExtensionalPrestretchDetails( ScalarBucket scalarBucket )
        {
            double prestretchTime;
            double prestretchLength = CalculateExtensionalPrestretchDetails( scalarBucket , Handler.Instrument, out prestretchTime);

            scalarBucket[RheologyScalarIds.ProcedurePrestretchLength].SetValue( prestretchLength );
            scalarBucket[RheologyScalarIds.ProcedurePrestretchTime].SetValue( prestretchTime );
        } // end CalculateExtensionalPrestretchDetails
        #endregion // end Scalar Changed Responders

        #region Stretch Scalar Values
        /// <summary>
        /// Ids in the stretch list that match none of these branches do nothing; every current list
        /// entry has a branch.
        /// </summary>
        private void StretchScalarChanged( Guid scalarId, ScalarBucket scalarBucket )
        {
            if( scalarId == RheologyScalarIds.ProcedureFinalStrain )
            {
                FinalStrainChanged( scalarBucket );
            } // end if
            else if( scalarId == RheologyScalarIds.ProcedureTotalTime )
            {
                TotalTimeChanged( scalarBucket );
            } // end else if
            else if( scalarId == ARScalarIds.ARProcedureExtensionalVariable )
            {
                ExtensionalVariableChanged( scalarBucket );
            } // end else if
            else if( scalarId == RheologyScalarIds.ProcedureExtensionalRate )
            {
                ExtensionalRateChanged( scalarBucket );
            } // end else if
            else if( scalarId == RheologyScalarIds.ProcedureExtensionalAngularVelocity )
            {
                ExtensionalVelocityChanged( scalarBucket );
            } // end else if
        } // end StretchScalarChanged

        /// <summary>
        /// Skips the recomputation for buckets that lack the prestretch scalars, so geometry
        /// changes on such buckets leave them untouched.
        /// </summary>
        private void CalculateExtensionalPrestretchDetailsIfPresent( ScalarBucket scalarBucket )
        {
            if( ProcedureScalarHandlerGeneral
                    .ContainsScalars( ExtensionalPrestretchScalars, scalarBucket ) )
            {
                CalculateExtensionalPrestretchDetails( scalarBucket );
            } // end if
        } // end CalculateExtensionalPrestretchDetailsIfPresent

        private void FinalStrainChanged( ScalarBucket scalarBucket )
        {
            // A new final strain recomputes total time; zero rates are not ignored, so an
            // unreachable strain yields NaN time.
            UpdateDuration( scalarBucket, false );
        } // end FinalStrainChanged

        /// <summary>
        /// Total time is final strain divided by the controlled rate; e.g. strain 3 at rate 0.5
        /// gives 6. Control values other than Rate and Velocity leave total time unchanged.
        /// </summary>
        private void UpdateDuration( ScalarBucket scalarBucket, bool ignoreZeroValues )
        {
            var variableControlled
                = (ExtensionalStep.ExtensionalVariable) scalarBucket[ARScalarIds.ARProcedureExtensionalVariable].GetInt();
            double finalStrain = scalarBucket[RheologyScalarIds.ProcedureFinalStrain].GetDouble();

            switch( variableControlled )
            {
                case ExtensionalStep.ExtensionalVariable.Rate:
                    double extensionalRate = scalarBucket[RheologyScalarIds.ProcedureExtensionalRate].GetDouble();
                    // The zero test uses DoubleRange.IsValueZero rather than an exact comparison,
                    // and guards the division below.
                    if( DoubleRange.IsValueZero( extensionalRate ) )
                    {
                        // With a zero rate, time becomes NaN only when zeros are not ignored and
                        // strain is non-zero; zero strain at zero rate keeps the old time.
                        if( !ignoreZeroValues && !(finalStrain == 0) )
                        {
                            scalarBucket[RheologyScalarIds.ProcedureTotalTime].SetValue( Double.NaN );
                        } // end if
                    } // end if
                    else
                    {
                        // dont divide by zero
                        scalarBucket[RheologyScalarIds.ProcedureTotalTime].SetValue( finalStrain / extensionalRate );
                    } // end else
                    break;

                case ExtensionalStep.ExtensionalVariable.Velocity:
                    double angularVelocity = scalarBucket[RheologyScalarIds.ProcedureExtensionalAngularVelocity]
                        .GetDouble();
                    // The zero test is made on the angular velocity, before it is converted to a
                    // rate.
                    if( DoubleRange.IsValueZero( angularVelocity ) )
                    {
                        if( !ignoreZeroValues && !(finalStrain == 0) )
                        {
                            scalarBucket[RheologyScalarIds.ProcedureTotalTime].SetValue( Double.NaN );
                        } // end if
                    } // end if
                    else
                    {
                        // Velocity is converted to a rate first; e.g. if the instrument maps the
                        // velocity to rate 2, strain 4 gives time 2.
                        scalarBucket[RheologyScalarIds.ProcedureTotalTime]
                            .SetValue( finalStrain / Handler.Instrument.VelocityToShearRate( angularVelocity ) );
                    } // end else
                    break;
            } // end switch
        } // end UpdateDuration

        private void TotalTimeChanged( ScalarBucket scalarBucket )
        {
            // A new total time recomputes final strain, not the rate.
            UpdateFinalStrain( scalarBucket );
        } // end TotalTimeChanged

        /// <summary>
        /// Final strain is total time times the controlled rate; e.g. 6 at rate 0.5 gives 3. No
        /// zero guard is needed, but a NaN time yields NaN strain. Other control values change
        /// nothing.
        /// </summary>
        private void UpdateFinalStrain( ScalarBucket scalarBucket )
        {
            var variableControlled
                = (ExtensionalStep.ExtensionalVariable) scalarBucket[ARScalarIds.ARProcedureExtensionalVariable].GetInt();
            double totalTime = scalarBucket[RheologyScalarIds.ProcedureTotalTime].GetDouble();

            switch( variableControlled )
            {
                case ExtensionalStep.ExtensionalVariable.Rate:
                    double extensionalRate = scalarBucket[RheologyScalarIds.ProcedureExtensionalRate].GetDouble();
                    scalarBucket[RheologyScalarIds.ProcedureFinalStrain].SetValue( totalTime * extensionalRate );
                    break;
                case ExtensionalStep.ExtensionalVariable.Velocity:
                    double angularVelocity = scalarBucket[RheologyScalarIds.ProcedureExtensionalAngularVelocity]
                        .GetDouble();
                    // Velocity is converted through the instrument before multiplying, matching
                    // the division in UpdateDuration.
                    scalarBucket[RheologyScalarIds.ProcedureFinalStrain]
                        .SetValue( totalTime * Handler.Instrument.VelocityToShearRate( angularVelocity ) );
                    break;
            } // end switch
        } // end UpdateFinalStrain

        /// <summary>
        /// Under rate control the angular velocity is derived from the new rate, mirroring
        /// ExtensionalVelocityChanged; then strain or time is recomputed without ignoring zeros.
        /// </summary>
        private void ExtensionalRateChanged( ScalarBucket scalarBucket )
        {
            var variableControlled
                = (ExtensionalStep.ExtensionalVariable) scalarBucket[ARScalarIds.ARProcedureExtensionalVariable].GetInt();

            if( variableControlled == ExtensionalStep.ExtensionalVariable.Rate )
            {
                double extensionalRate = scalarBucket[RheologyScalarIds.ProcedureExtensionalRate].GetDouble();

                scalarBucket[RheologyScalarIds.ProcedureExtensionalAngularVelocity]
                    .SetValue( Handler.Instrument.ShearRateToVelocity( extensionalRate ) );
            } // end if

            UpdateDurationOrFinalStrain( scalarBucket, false );
        } // end ExtensionalRateChanged

        /// <summary>
        /// A controlled-variable value of 0 means time is the input and strain is derived; any
        /// other value derives time from strain. The flag only affects the time path.
        /// </summary>
        private void UpdateDurationOrFinalStrain( ScalarBucket scalarBucket, bool ignoreZeroValues )
        {
            if( scalarBucket[RheologyScalarIds.ProcedureExtensionalControlledVariable].GetInt() == 0 )
            {
                UpdateFinalStrain( scalarBucket );
            } // end if
            else
            {
                UpdateDuration( scalarBucket, ignoreZeroValues );
            } // end else
        } // end UpdateDurationOrFinalStrain
        #endregion // end Stretch Scalar Values
        #endregion // end Methods
    } // end ExtensionalStepScalarHandler
}
