/*
 * Validation attribute for RepeatSegment properties. It looks up a variable by field name, first
 * on VariableConstants and then on ThermalVariableConstants, and reads that static Guid. It then
 * fetches the variable from the application variables handler and parses the property's text with
 * the segment's variable preferences. Every return path gives ValidationResult.Success.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonUnitsService;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class RepeatSegmentValidator : ValidationAttribute
    {

        /// <summary>
        /// Name of a static Guid field, not the Guid itself.
        /// </summary>
        private readonly string _variableConstant;

        public RepeatSegmentValidator(string variableConstant)
        {
            _variableConstant = variableConstant;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            RepeatSegment segment = validationContext.ObjectInstance as RepeatSegment;

            // Attached to any other type, the attribute passes.
            if (segment == null)
                return ValidationResult.Success;

            IUnitsService unitsService = segment.UnitsService;

            // Reflection by name; a name found on neither constants class passes.
            FieldInfo field = typeof(VariableConstants).GetField(_variableConstant);
            if (field == null)
            {
                field = typeof(ThermalVariableConstants).GetField(_variableConstant);
            }
            if (field == null)
                return ValidationResult.Success;

            // The unboxing cast throws InvalidCastException if the named field is not a Guid.
            Guid unitsGuid = (Guid)field.GetValue(null);

            IVariableDisplay variable = AppVariablesHelper.VariablesHandler.GetVariable(unitsGuid);
            IVariableParse parse = variable as IVariableParse;
            // An unknown variable, or one that cannot parse text, passes.
            if(variable == null ||parse == null)
                return ValidationResult.Success;

            NumberParseErrorCode errorCode = default(NumberParseErrorCode);

            double newValue = 0;

            // The (string) cast throws for a non-string value; a null value goes through as null.
            parse.TryParse((string)value, unitsService.VariablesHandler.VariablePreferences, null, out newValue, out errorCode);

            return ValidationResult.Success;
        }
    }
}
