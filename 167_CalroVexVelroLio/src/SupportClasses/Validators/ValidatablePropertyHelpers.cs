/*
 * Scans an object's public properties by reflection for ones declared exactly as
 * IValidatableProperty or IHPTGAGasEnableValidatableProperty, and reports whether all of them are
 * free of errors. The Validate methods re-run each property's validation before reading HasErrors,
 * while AllValidatablePropertiesValid only reads the current error state. Each overload without an
 * out list forwards to the one that collects the failed properties.
 */
using System.Collections.Generic;
using System.Reflection;

namespace CalroVex.VelroLio.SupportClasses.Validators
{
    public static class ValidatablePropertyHelpers
    {
        public static bool ValidateAllValidatableProperties(object classWithValidatableProperties)
        {
            List<ValidatableProperty> failedProperties;
            return ValidateAllValidatableProperties(classWithValidatableProperties, out failedProperties);
        }
        public static bool ValidateAllValidatableProperties(object classWithValidatableProperties, out List<ValidatableProperty> failedProperties)
        {
            // The type test is exact, so properties declared as a derived interface or as a
            // concrete class are not checked.
            var propertyInfos = classWithValidatableProperties.GetType().GetProperties();
            failedProperties = new List<ValidatableProperty>();
            foreach (var propertyInfo in propertyInfos)
            {
                if (propertyInfo != null && propertyInfo.PropertyType == typeof(IValidatableProperty))
                {
                    // Each matching property must hold a non-null ValidatableProperty instance,
                    // since the cast to the concrete class throws for other implementations.
                    var validatableProperty = (ValidatableProperty)classWithValidatableProperties.GetType().GetProperty(propertyInfo.Name).GetValue(classWithValidatableProperties, null);
                    validatableProperty.ReValidate();

                    if (validatableProperty.HasErrors)
                    {
                        failedProperties.Add(validatableProperty);
                    }
                }
            }
            // An object with no matching properties counts as valid.
            var valid = failedProperties.Count == 0;
            return valid;
        }
        public static bool ValidateAllHPTGAGasEnableValidatableProperties(object classWithValidatableProperties)
        {
            List<IHPTGAGasEnableValidatableProperty> failedProperties;
            return ValidateAllHPTGAGasEnableValidatableProperties(classWithValidatableProperties, out failedProperties);
        }
        public static bool ValidateAllHPTGAGasEnableValidatableProperties(object classWithValidatableProperties, out List<IHPTGAGasEnableValidatableProperty> failedProperties)
        {
            var propertyInfos = classWithValidatableProperties.GetType().GetProperties();
            failedProperties = new List<IHPTGAGasEnableValidatableProperty>();
            foreach (var propertyInfo in propertyInfos)
            {
                if (propertyInfo != null && propertyInfo.PropertyType == typeof(IHPTGAGasEnableValidatableProperty))
                {
                    // Here the value is used through the interface, so any implementation works,
                    // but it must not be null.
                    var validatableProperty = (IHPTGAGasEnableValidatableProperty)classWithValidatableProperties.GetType().GetProperty(propertyInfo.Name).GetValue(classWithValidatableProperties, null);
                    validatableProperty.ReValidate();

                    if (validatableProperty.HasErrors)
                    {
                        failedProperties.Add(validatableProperty);
                    }
                }
            }
            var valid = failedProperties.Count == 0;
            return valid;
        }
        public static bool AllValidatablePropertiesValid(object classWithValidatableProperties)
        {
            List<ValidatableProperty> failedProperties;
            return AllValidatablePropertiesValid(classWithValidatableProperties, out failedProperties);
        }
        /// <summary>
        /// Reads the errors left by the last validation run without starting a new one.
        /// </summary>
        public static bool AllValidatablePropertiesValid(object classWithValidatableProperties, out List<ValidatableProperty> failedProperties)
        {
            var propertyInfos = classWithValidatableProperties.GetType().GetProperties();
            failedProperties = new List<ValidatableProperty>();
            foreach (var propertyInfo in propertyInfos)
            {
                if (propertyInfo.PropertyType == typeof(IValidatableProperty))
                {
                    var validatableProperty = (ValidatableProperty)classWithValidatableProperties.GetType().GetProperty(propertyInfo.Name).GetValue(classWithValidatableProperties, null);
                    if (validatableProperty.HasErrors)
                    {
                        failedProperties.Add(validatableProperty);
                    }
                }
            }
            var valid = failedProperties.Count == 0;
            return valid;
        }
    }
}
