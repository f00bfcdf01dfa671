/*
 * Checks a pan-number property against a min/max pair of sibling properties and then against
 * pan-assignment rules for the reference pan and the three sample positions. Every input other
 * than value is read by reflection from the object being validated: the min/max properties named
 * in the constructor, plus TestService.ReferencePans, ReferencePan, SamplePanNumber,
 * SampleBPanNumber, SampleCPanNumber and Procedure. The range check is chosen by the runtime type
 * of the min property. The pan rules run only when value is an int, and which rules apply is
 * chosen by the _parameter string. A null return means the value passed, and any exception is
 * turned into a failure result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Data-annotation attribute whose IsValid needs an ObjectInstance in the ValidationContext,
    /// because every limit and related pan number is read from that instance.
    /// </summary>
    public class AllSamplesPanValidator : ValidationAttribute
    {
        /// <summary>
        /// Names of properties on the validated type that hold the inclusive upper and lower
        /// bounds.
        /// </summary>
        private readonly string _maxPropertyName;
        private readonly string _minPropertyName;
        /// <summary>
        /// Selects the pan-specific branch in IsValid and appears in the exception message; left
        /// null by the two-argument constructor.
        /// </summary>
        private readonly string _parameter;

        /// <summary>
        /// With this constructor _parameter stays null, so an int value skips the reference-pan
        /// branch and gets the general rule that rejects a nonzero pan listed as a reference pan.
        /// </summary>
        public AllSamplesPanValidator(string minPropertyName, string maxPropertyName)
        {
            _minPropertyName = minPropertyName;
            _maxPropertyName = maxPropertyName;
        }

        public AllSamplesPanValidator(string minPropertyName, string maxPropertyName, string parameter)
        {
            _minPropertyName = minPropertyName;
            _maxPropertyName = maxPropertyName;
            _parameter = parameter;
        }

        /// <summary>
        /// Returns null for success. Each check returns on its first failure, so at most one
        /// message is reported.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            try
            {
                // Looked up on the declared object type by exact, case-sensitive name; a missing
                // property is reported rather than thrown.
                var minPropertyInfo = validationContext.ObjectType.GetProperty(_minPropertyName);
                var maxPropertyInfo = validationContext.ObjectType.GetProperty(_maxPropertyName);

                if (minPropertyInfo == null)
                {
                    return new ValidationResult(string.Format("Unknown property {0}", _minPropertyName));
                }

                if (maxPropertyInfo == null)
                {
                    return new ValidationResult(string.Format("Unknown property {0}", _maxPropertyName));
                }

                // The range message template is formatted with min and max as its two arguments.
                var msg = Resources.RangeError;
                var minValue = minPropertyInfo.GetValue(validationContext.ObjectInstance, null);
                var maxValue = maxPropertyInfo.GetValue(validationContext.ObjectInstance, null);

                var newValue = value;

                // Max and value are cast to the same type as min, so a mismatched type throws and
                // ends in the catch block. Example: min 1, max 48, value 50 gives the range error.
                if (minValue is int)
                {
                    var min = (int) minValue;
                    var max = (int) maxValue;
                    var val = (int) newValue;

                    if (val < min || val > max)
                    {
                        return new ValidationResult(string.Format(msg, min, max));
                    }
                }

                if (minValue is double)
                {
                    // A string value is parsed with double.Parse using the current culture, so
                    // unparsable text throws and becomes the generic exception result.
                    if (newValue is string)
                    {
                        var min = (double) minValue;
                        var max = (double) maxValue;
                        var val = double.Parse((string) newValue);

                        if (val < min || val > max)
                        {
                            return new ValidationResult(string.Format(msg, min, max));
                        }
                    }
                    else
                    {
                        var min = (double) minValue;
                        var max = (double) maxValue;
                        var val = (double) newValue;

                        if (val < min || val > max)
                        {
                            return new ValidationResult(string.Format(msg, min, max));
                        }
                    }
                }

                // Same range rule for float bounds, with the same string parsing.
                if (minValue is float)
                {
                    if (newValue is string)
                    {
                        var min = (float) minValue;
                        var max = (float) maxValue;
                        var val = float.Parse((string) newValue);

                        if (val < min || val > max)
                        {
                            return new ValidationResult(string.Format(msg, min, max));
                        }
                    }
                    else
                    {
                        var min = (float) minValue;
                        var max = (float) maxValue;
                        var val = (float) newValue;

                        if (val < min || val > max)
                        {
                            return new ValidationResult(string.Format(msg, min, max));
                        }
                    }
                }

                var testServicePropertyInfo = validationContext.ObjectType.GetProperty("TestService");

                // Non-int values, such as doubles and floats that passed the range check, get no
                // pan-assignment rules.
                if (!(newValue is int))
                {
                    return null;
                }

                var testService = testServicePropertyInfo.GetValue(validationContext.ObjectInstance, null);
                // The reference pan numbers come from the list exposed by the object in the
                // TestService property.
                var referencePans = (List<int>) testService.GetType().GetProperty("ReferencePans").GetValue(testService, null);
                var referencePan = (IThermalPan) validationContext.ObjectInstance.GetType().GetProperty("ReferencePan").GetValue(validationContext.ObjectInstance, null);

                // With no reference pan selected, every pan rule below is skipped.
                if (referencePan == null)
                {
                    return null;
                }

                // Reference-pan rules: an empty ReferencePans list accepts any number. Otherwise
                // the value must be in the list, and a platinum reference pan with a nonzero
                // PanNumber is rejected.
                if (_parameter == "ReferencePanNumber")
                {
                    if (referencePans.Count == 0)
                    {
                        return null;
                    }

                    if (!referencePans.Contains((int) newValue))
                    {
                        msg = Resources.ValidReferencePanNotSelected;
                        return new ValidationResult(msg);
                    }

                    if (referencePan.PanType == MercuryPanTypesEnum.Platinum && referencePan.PanNumber != 0)
                    {
                        msg = Resources.PlatinumPansCannotBeLoadedByAutoSampler;
                        return new ValidationResult(string.Format(msg, newValue));
                    }
                }
                else
                {
                    // Other parameters: a value that is in ReferencePans is rejected unless it is
                    // 0. Example: with ReferencePans {0, 3}, value 3 fails and value 0 passes at
                    // once.
                    if (referencePans.Contains((int) newValue))
                    {
                        if ((int) newValue == 0)
                        {
                            return null;
                        }

                        msg = Resources.IsAReferencePanEditTraytoChangePanAssignment;
                        return new ValidationResult(string.Format(msg, newValue));
                    }
                }

                // All three sample numbers are read from the instance's stored properties. The
                // duplicate tests below compare these stored values, while value is used only for
                // the zero test and the message.
                var pan1SelectedPropertyInfo = validationContext.ObjectType.GetProperty("SamplePanNumber");
                var pan2SelectedPropertyInfo = validationContext.ObjectType.GetProperty("SampleBPanNumber");
                var pan3SelectedPropertyInfo = validationContext.ObjectType.GetProperty("SampleCPanNumber");

                var samplePanNumberValue = (int) pan1SelectedPropertyInfo.GetValue(validationContext.ObjectInstance, null);
                var sampleBPanNumberValue = (int) pan2SelectedPropertyInfo.GetValue(validationContext.ObjectInstance, null);
                var sampleCPanNumberValue = (int) pan3SelectedPropertyInfo.GetValue(validationContext.ObjectInstance, null);

                var procedurePropertyInfo = validationContext.ObjectType.GetProperty("Procedure");
                var procedure = (IDscProcedure) procedurePropertyInfo.GetValue(validationContext.ObjectInstance, null);
                // Without a procedure there is no way to know which sample positions are in use,
                // so the value is accepted.
                if (procedure == null)
                {
                    return null;
                }

                // Sample A: skipped when A is unused or the value is 0. A clash with B or C counts
                // only if that position is in use. Example: A = 4, B = 4 with UseSampleB true
                // gives the already-assigned message.
                if (_parameter == "SamplePanNumber")
                {
                    if (!procedure.UseSampleA)
                    {
                        return null;
                    }

                    if ((int) newValue == 0)
                    {
                        return null;
                    }

                    if ((procedure.UseSampleB && samplePanNumberValue == sampleBPanNumberValue) || (procedure.UseSampleC && samplePanNumberValue == sampleCPanNumberValue))
                    {
                        msg = Resources.PanAlreadyAssignedToAnotherLocation;
                        return new ValidationResult(string.Format(msg, newValue));
                    }

                    // A platinum reference pan rejects any nonzero sample pan number, with the
                    // same message used for reference pans.
                    if (referencePan.PanType == MercuryPanTypesEnum.Platinum && samplePanNumberValue != 0)
                    {
                        msg = Resources.PlatinumPansCannotBeLoadedByAutoSampler;
                        return new ValidationResult(string.Format(msg, newValue));
                    }
                }

                // Sample B mirrors the sample A rules, comparing B against C and A.
                if (_parameter == "SampleBPanNumber")
                {
                    if (!procedure.UseSampleB)
                    {
                        return null;
                    }

                    if ((int) newValue == 0)
                    {
                        return null;
                    }

                    if ((procedure.UseSampleC && sampleCPanNumberValue == sampleBPanNumberValue) || (procedure.UseSampleA && samplePanNumberValue == sampleBPanNumberValue))
                    {
                        msg = Resources.PanAlreadyAssignedToAnotherLocation;
                        return new ValidationResult(string.Format(msg, newValue));
                    }

                    if (referencePan.PanType == MercuryPanTypesEnum.Platinum && sampleBPanNumberValue != 0)
                    {
                        msg = Resources.PlatinumPansCannotBeLoadedByAutoSampler;
                        return new ValidationResult(string.Format(msg, newValue));
                    }
                }

                // Sample C mirrors the same rules, comparing C against B and A.
                if (_parameter == "SampleCPanNumber")
                {
                    if (!procedure.UseSampleC)
                    {
                        return null;
                    }

                    if ((int) newValue == 0)
                    {
                        return null;
                    }

                    if ((procedure.UseSampleB && sampleCPanNumberValue == sampleBPanNumberValue) || (procedure.UseSampleA && samplePanNumberValue == sampleCPanNumberValue))
                    {
                        msg = Resources.PanAlreadyAssignedToAnotherLocation;
                        return new ValidationResult(string.Format(msg, newValue));
                    }

                    if (referencePan.PanType == MercuryPanTypesEnum.Platinum && sampleCPanNumberValue != 0)
                    {
                        msg = Resources.PlatinumPansCannotBeLoadedByAutoSampler;
                        return new ValidationResult(string.Format(msg, newValue));
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return new ValidationResult("Exception occured during validation of " + _parameter);
            }
        }
    }
}
