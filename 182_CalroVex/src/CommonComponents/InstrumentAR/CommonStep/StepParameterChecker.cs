using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Class to handle range checking and parameter validation, layered so that base checking against all instruments is 
    /// handled by this class.
    /// </summary>
    internal static class StepParameterChecker
    {
        #region Generic property range checking

        /// <summary>
        /// Checks provided torque is with in range, or the nearest stress or torque is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="controlledVariable">Torque or shear stress as entered by the user</param>
        /// <param name="torqueScalarId">Torque scalar id</param>
        /// <param name="stressScalarId">shear stress scalar id</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty if in range</returns>
        public static string CheckTorqueValue(TorqueIndex controlledVariable, Guid torqueScalarId, Guid stressScalarId, ProcedureStep step)
        {
            double checkValue;
            Guid checkId;
            // Any value other than Torque is treated as stress, which is converted to torque
            // before checking.
            if (controlledVariable == TorqueIndex.Torque)
            {
                checkValue = step.GetParameter(torqueScalarId);
                checkId = torqueScalarId;
            }
            else
            {
                // convert stress to torque to find error
                GapValue gap = ReadGap(step);
                // Without a valid gap, stress cannot be converted to torque, so the check is
                // skipped and no error is reported.
                if (gap.IsGapValid)
                {
                    checkValue = step.GetParameter(stressScalarId);
                    checkValue = step.Instrument.StressToTorque(checkValue, gap);
                    checkId = stressScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            // Limits always come from the torque scalar, while the error names whichever variable
            // the user entered.
            return CheckParameterValueInRange(checkValue, torqueScalarId, checkId, step);
        }

        /// <summary>
        /// Checks provided torque is with in range, or the nearest stress or torque is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="torqueValue">Double value for the controlled torque</param>
        /// <param name="controlledVariable">Torque or shear stress as entered by the user</param>
        /// <param name="torqueScalarId">Torque scalar id</param>
        /// <param name="stressScalarId">shear stress scalar id</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty if in range</returns>
        public static string CheckTorqueValue(double torqueValue, TorqueIndex controlledVariable, Guid torqueScalarId, Guid stressScalarId, ProcedureStep step)
        {
            // The value must already be a torque; controlledVariable only chooses which name
            // appears in the error.
            return CheckParameterValueInRange(torqueValue, torqueScalarId, controlledVariable == TorqueIndex.Torque ? torqueScalarId : stressScalarId, step);
        }

        /// <summary>
        /// Checks provided displacement is with in range, or the nearest strain or displacement is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="controlledVariable">Displacement or strain as entered by the user</param>
        /// <param name="displacementScalarId">Final displacement scalar</param>
        /// <param name="strainScalarId">Final strain scalar</param>
        /// <param name="strainPercentScalarId">Final strain percent scalar</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckDisplacementValue(DisplacementIndex controlledVariable, Guid displacementScalarId, Guid strainScalarId, Guid strainPercentScalarId, ProcedureStep step)
        {
            double checkValue;
            Guid checkId;
            // Strain and percent strain are converted to displacement with the gap, so every case
            // is checked against the displacement limits.
            if (controlledVariable == DisplacementIndex.Displacement)
            {
                checkValue = step.GetParameter(displacementScalarId);
                checkId = displacementScalarId;
            }
            else if (controlledVariable == DisplacementIndex.Strain)
            {
                // convert strain to displacement to find error
                checkValue = step.GetParameter(strainScalarId);
                GapValue gap = ReadGap(step);
                if (gap.IsGapValid)
                {
                    checkValue = ArInstrumentConversion.StrainToDisplacement(checkValue, gap, step.Instrument);
                    checkId = strainScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            else if (controlledVariable == DisplacementIndex.PercentStrain)
            {
                checkValue = step.GetParameter(strainPercentScalarId);
                GapValue gap = ReadGap(step);
                if (gap.IsGapValid)
                {
                    checkValue = ArInstrumentConversion.PercentStrainToDisplacement(checkValue, gap, step.Instrument);
                    checkId = strainPercentScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            else
            {
                // A displacement mode not handled above is never range checked.
                return string.Empty;
            }
            // The range always comes from the displacement scalar; checkId only picks the name
            // reported to the user.
            return CheckParameterValueInRange(checkValue, displacementScalarId, checkId, step);
        }

        /// <summary>
        /// Checks provided displacement is with in range, or the nearest strain or displacement is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="displacementValue">Display value to check</param>
        /// <param name="controlledVariable">Displacement or strain as entered by the user</param>
        /// <param name="displacementScalarId">Final displacement scalar</param>
        /// <param name="strainScalarId">Final strain scalar</param>
        /// <param name="strainPercentScalarId">Final strain percent scalar</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckDisplacementValue(double displacementValue, DisplacementIndex controlledVariable, Guid displacementScalarId, Guid strainScalarId, Guid strainPercentScalarId, ProcedureStep step)
        {
            Guid scalarId;
            if (controlledVariable == DisplacementIndex.Displacement)
            {
                scalarId = displacementScalarId;
            }
            else if (controlledVariable == DisplacementIndex.Strain)
            {
                scalarId = strainScalarId;
            }
            else if (controlledVariable == DisplacementIndex.PercentStrain)
            {
                scalarId = strainPercentScalarId;
            }
            else
            {
                return string.Empty;
            }
            // The value must already be a displacement, since it is checked against the
            // displacement limits.
            return CheckParameterValueInRange(displacementValue, displacementScalarId, scalarId, step);
        }

        /// <summary>
        /// Checks provided displacement is with in range, or the nearest strain or displacement is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="controlledVariable">Displacement or strain as entered by the user</param>
        /// <param name="displacementScalarId">Final displacement scalar</param>
        /// <param name="strainScalarId">Final strain scalar</param>
        /// <param name="strainPercentScalarId">Final strain percent scalar</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckAxialDisplacementValue(DisplacementIndex controlledVariable, Guid displacementScalarId, Guid strainScalarId, Guid strainPercentScalarId, ProcedureStep step)
        {
            double checkValue;
            Guid checkId;
            if (controlledVariable == DisplacementIndex.Displacement)
            {
                checkValue = step.GetParameter(displacementScalarId);
                checkId = displacementScalarId;
            }
            else if (controlledVariable == DisplacementIndex.Strain)
            {
                // convert strain to displacement to find error
                checkValue = step.GetParameter(strainScalarId);
                GapValue gap = ReadGap(step);
                if (gap.IsGapValid)
                {
                    // This uses the axial conversions, unlike the matching branch in
                    // CheckDisplacementValue.
                    checkValue = ArInstrumentConversion.AxialStrainToDisplacement(checkValue, gap, step.Instrument);
                    checkId = strainScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            else if (controlledVariable == DisplacementIndex.PercentStrain)
            {
                checkValue = step.GetParameter(strainPercentScalarId);
                GapValue gap = ReadGap(step);
                if (gap.IsGapValid)
                {
                    checkValue = ArInstrumentConversion.AxialPercentStrainToDisplacement(checkValue, gap, step.Instrument);
                    checkId = strainPercentScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
            return CheckParameterValueInRange(checkValue, displacementScalarId, checkId, step);
        }

        /// <summary>
        /// Checks provided displacement is with in range, or the nearest strain or displacement is with in range depending on the
        /// controlled stress value set for the step.
        /// </summary>
        /// <param name="displacementValue">Display value to check</param>
        /// <param name="controlledVariable">Displacement or strain as entered by the user</param>
        /// <param name="displacementScalarId">Final displacement scalar</param>
        /// <param name="strainScalarId">Final strain scalar</param>
        /// <param name="strainPercentScalarId">Final strain percent scalar</param>
        /// <param name="step">Step object to find parameters and limits from</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckAxialDisplacementValue(double displacementValue, DisplacementIndex controlledVariable, Guid displacementScalarId, Guid strainScalarId, Guid strainPercentScalarId, ProcedureStep step)
        {
            Guid scalarId;
            if (controlledVariable == DisplacementIndex.Displacement)
            {
                scalarId = displacementScalarId;
            }
            else if (controlledVariable == DisplacementIndex.Strain)
            {
                scalarId = strainScalarId;
            }
            else if (controlledVariable == DisplacementIndex.PercentStrain)
            {
                scalarId = strainPercentScalarId;
            }
            else
            {
                return string.Empty;
            }
            // The value must already be an axial displacement; the mode only chooses the scalar
            // named in the error.
            return CheckParameterValueInRange(displacementValue, displacementScalarId, scalarId, step);
        }

        /// <summary>
        /// Checks provided shear or peripheral velocity value is with in range
        /// </summary>
        /// <param name="controlledVariable">Shear stress or peripheral velocity as selected by user</param>
        /// <param name="velocityScalarId">Velocity scalar</param>
        /// <param name="shearRateScalarId">Shear rate scalar</param>
        /// <param name="step">Step object to check range of</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckVelocityValue(VelocityIndex controlledVariable, Guid velocityScalarId, Guid shearRateScalarId, ProcedureStep step)
        {
            double checkValue;
            Guid checkId;
            if (controlledVariable == VelocityIndex.Velocity)
            {
                checkValue = step.GetParameter(velocityScalarId);
                checkId = velocityScalarId;
            }
            else
            {
                // convert shear rate to velocity to find error
                GapValue gap = ReadGap(step);
                // Without a valid gap, shear rate cannot become a velocity, so the check passes
                // without an error.
                if (gap.IsGapValid)
                {
                    checkValue = step.GetParameter(shearRateScalarId);
                    checkValue = step.Instrument.ShearRateToVelocity(checkValue, gap);
                    checkId = shearRateScalarId;
                }
                else
                {
                    // fake out anything in this case not bothering as valid motor message will be run before method executed
                    return string.Empty;
                }
            }
            return CheckParameterValueInRange(checkValue, velocityScalarId, checkId, step);
        }

        /// <summary>
        /// Checks provided velocity is with in range, or the nearest strain velocity/shear rate is with in range depending on the
        /// controlled velocity value set for the step.
        /// </summary>
        /// <param name="velocityValue">Velocity value to check against the range</param>
        /// <param name="controlledVariable">Velocity or Shear rate as entered by the user</param>
        /// <param name="velocityScalarId">Velocity scalar</param>
        /// <param name="shearRateScalarId">Shear rate scalar</param>
        /// <param name="step">Step object to check parameters and range of</param>
        /// <returns>An error message if outside the controllable range, string.empty otherwise</returns>
        public static string CheckVelocityValue(double velocityValue, VelocityIndex controlledVariable, Guid velocityScalarId, Guid shearRateScalarId, ProcedureStep step)
        {
            Guid scalarId;
            if (controlledVariable == VelocityIndex.Velocity)
            {
                scalarId = velocityScalarId;
            }
            else
            {
                scalarId = shearRateScalarId;
            }
            // Any non-Velocity mode reports the shear rate name, but the limits are always those
            // of velocity.
            return CheckParameterValueInRange(velocityValue, velocityScalarId, scalarId, step);
        }
        #endregion Generic property range checking

        #region generic checking methods

        /// <summary>
        /// Helper method to check the value given is in the range defined using the values in the scalarIdForRange scalar,
        /// using the variableIdForRange to supply unit conversion and name of parameter to range check and the limits.
        /// </summary>
        /// <param name="value">Value to check is within the range</param>
        /// <param name="scalarIdForRange">Scalar id to find the range limits and parameter</param>
        /// <param name="scalarIdEntered">Scalar id to let the rules engine know what has failed if that is the case</param>
        /// <param name="step">Step object to use for the above scalars and variable id</param>
        /// <returns>Name of the variable in error if out of range, empty string otherwise</returns>
        public static string CheckParameterValueInRange(double value, Guid scalarIdForRange, Guid scalarIdEntered, ProcedureStep step)
        {
            Scalar rangeScalar = step.GetScalar(scalarIdForRange);
            // A step without the range scalar is treated as in range.
            if (rangeScalar != null)
            {
                double closestValueInRange;
                // The closest in-range value is calculated here but not used.
                string outOfRange = LimitsPool.CheckValueInRange(value, rangeScalar, GetVariable(rangeScalar), ApplicationHelper.VariablesHandler.VariablePreferences, GetLimits(step.Instrument), "Out of range", out closestValueInRange);
                if (!string.IsNullOrEmpty(outOfRange))
                {
                    IVariableDisplay variable = GetVariable(step.GetScalar(scalarIdEntered));
                    // A value that is out of range but has no display variable still returns
                    // empty, which looks the same as in range.
                    if (variable != null)
                    {
                        return variable.GetCurrentName(ApplicationHelper.VariablesHandler.VariablePreferences, "{0}", null);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the variable linked to the scalar
        /// </summary>
        /// <param name="scalar">Scalar object to use to find the variable</param>
        /// <returns>The linked variable, or null if there is none</returns>
        public static IVariableDisplay GetVariable(Scalar scalar)
        {
            IVariableDisplay variable = null;
            Guid variableId = GetVariableIdForScalar(scalar);
            IVariablesHandler variableHandler = ApplicationHelper.VariablesHandler;
            // Guid.Empty or a missing variables handler gives null instead of throwing.
            if (variableId!=Guid.Empty && variableHandler!=null)
            {
                variable = variableHandler.GetVariable(variableId);   
            }
            return variable;
        }

        /// <summary>
        /// Helper function to get the proper variable id of a scalar.
        /// </summary>
        /// <param name="scalar">Scalar object to find the variable id from</param>
        /// <returns>Variable guid, or the scalar id if the scalar doesn't have a variable</returns>
        public static Guid GetVariableIdForScalar(Scalar scalar)
        {
            Guid variableId = scalar.VariableId;
            // A scalar without a variable id falls back to its own id, which is then used as the
            // variable id.
            if (scalar.VariableId == Guid.Empty)
            {
                // fall back to the scalar id
                variableId = scalar.Id;
            }
            return variableId;
        }

        /// <summary>
        /// Gets the list of limits defined for the instrument open - this can include multiple sources
        /// </summary>
        /// <param name="instrument">Instrument object used to locate the limits</param>
        /// <returns>Returns a list of ILimitsPool objects if any have been added to the instrument</returns>
        public static List<ILimitsPool> GetLimits(ArInstrument instrument)
        {
            List<ILimitsPool> limitsPools = new List<ILimitsPool>();
            // This is an implicit upcast, so the null check only catches a null instrument; the
            // list is empty in that case.
            IInstrumentDataSupport dataSupport = instrument;
            if (dataSupport != null)
            {
                limitsPools.Add(dataSupport.Limits);
            }
            return limitsPools;
        }

        /// <summary>
        /// Helper method to append a specific variable to the error message for out of range variables
        /// </summary>
        /// <param name="errorMessage">String to append to</param>
        /// <param name="variableInError">String of items to append, if blank does nothing</param>
        /// <returns>Concatenated values or the original error message if there is nothing to append</returns>
        public static string AppendErrorVariable(string errorMessage, string variableInError)
        {
            if (!string.IsNullOrEmpty(variableInError))
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = variableInError;
                }
                else
                {
                    // The culture's list separator, such as a comma, joins the names, so the
                    // result changes with regional settings.
                    errorMessage += CultureInfo.CurrentCulture.TextInfo.ListSeparator + variableInError;
                }
            }
            return errorMessage;
        }
        #endregion generic checking methods

        /// <summary>
        /// Returns the full error message including the step name and the variables in error.
        /// </summary>
        /// <param name="variablesInError">List of variables to concatenated into the message, if empty return empty</param>
        /// <param name="step">Step object run with the error</param>
        /// <returns>Returns the full out of range error message, or empty string if the variables are empty</returns>
        public static string GetFullErrorMessage(string variablesInError, ProcedureStep step)
        {
            if (!string.IsNullOrEmpty(variablesInError))
            {
                // The resource format expects {0} to be the step name and {1} to be the list of
                // variables in error.
                return String.Format(Resources.TestValuesOutOfRangeError, step.Name, variablesInError);
            }
            return string.Empty;
        }
        #region Helper methods

        /// <summary>
        /// helper method to read the gap so that accurate error messages are displayed to the user when trying to set data using
        /// values converted from the stress, strain rate or displacement gap.
        /// </summary>
        /// <param name="step">ProcedureStep object to call the instrument abstract methods on</param>
        /// <returns>Returns the gap if possible or a gap with a NaN value if the instrument does not support this function</returns>
        private static GapValue ReadGap(ProcedureStep step)
        {
            var reply = step.ReadGap();
            if (reply.IsNoError)
            {
                // A failed read becomes a NaN gap, which is treated as invalid so the conversion
                // checks are skipped.
                return reply.Value;
            }
            return new GapValue(double.NaN);
        }
        #endregion Helper methods
    }
}
