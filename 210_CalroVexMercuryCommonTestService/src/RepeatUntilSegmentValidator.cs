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
    /// <summary>
    /// Validation attribute for RepeatUntilSegment properties. It resolves a constant name to a
    /// Guid, looking first on VariableConstants and then on ThermalVariableConstants, and fetches
    /// that variable from the shared variables handler. It then parses the property text with the
    /// segment's unit preferences. Each exit, early or final, returns ValidationResult.Success.
    /// </summary>
    public class RepeatUntilSegmentValidator : ValidationAttribute
    {
        #region Fields

        /// <summary>
        /// Field name of a Guid constant, resolved by reflection at validation time.
        /// </summary>
        private readonly string _variableConstant;

        #endregion

        #region Constructors
        /// <summary>
        /// The name is stored as given; it is not checked until validation runs.
        /// </summary>
        public RepeatUntilSegmentValidator(string variableConstant)
        {
            _variableConstant = variableConstant;
        }

        #endregion
        #region OVERRIDE METHODS

        #region Base Overrides

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            RepeatUntilSegment segment = validationContext.ObjectInstance as RepeatUntilSegment;
           
            // Instances other than RepeatUntilSegment pass.
            if (segment == null) 
                return ValidationResult.Success;

            IUnitsService unitsService = segment.UnitsService;

            // ThermalVariableConstants is tried only when VariableConstants has no public field of
            // that name; a name found in neither passes.
            FieldInfo field = typeof(VariableConstants).GetField(_variableConstant) ?? typeof(ThermalVariableConstants).GetField(_variableConstant);
            if (field == null)
                return ValidationResult.Success;

            // Unboxing throws InvalidCastException if the field is not a Guid.
            Guid unitsGuid = (Guid)field.GetValue(null);

            // The variable comes from the shared AppVariablesHelper handler, while the parse
            // preferences come from the segment's own units service.
            IVariableDisplay variable = AppVariablesHelper.VariablesHandler.GetVariable(unitsGuid);
            var parse = variable as IVariableParse;
            if (variable == null || parse == null)
                return ValidationResult.Success;

            double newValue = 0;
            NumberParseErrorCode errorCode = default(NumberParseErrorCode);
            // The (string) cast throws for a non-string value; null passes through to TryParse.
            parse.TryParse((string)value, unitsService.VariablesHandler.VariablePreferences, null, out newValue, out errorCode);

            // Reached after parsing, whatever the parse produced.
            return ValidationResult.Success;
        }

        #endregion

        #region Methods - event handler

        #endregion

        #endregion

        #region PUBLIC METHODS

        #region Base Overrides

        #endregion

        #region "Other" methods

        #endregion

        #endregion
    }
}
