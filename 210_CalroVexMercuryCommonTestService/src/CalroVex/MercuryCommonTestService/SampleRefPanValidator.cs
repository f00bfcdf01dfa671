using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService
{
  //--------------------------------------------------------------------------
  /// <summary>
  /// Class SampleRefPan Validator.
  /// Implements the <see cref="System.ComponentModel.DataAnnotations.ValidationAttribute" />
  /// </summary>
  /// <seealso cref="System.ComponentModel.DataAnnotations.ValidationAttribute" />
  public class SampleRefPanValidator : ValidationAttribute
  {
    //--------------------------------------------------------------------------
    /// <summary>
    /// The maximum property name
    /// </summary>
    private readonly string _maxPropertyName;
    /// <summary>
    /// The minimum property name
    /// </summary>
    private readonly string _minPropertyName;
    /// <summary>
    /// The parameter
    /// </summary>
    private readonly string _parameter;
    /// <summary>
    /// Initializes a new instance of the <see cref="SampleRefPanValidator"/> class.
    /// </summary>
    /// <param name="minPanField">Name of the minimum property.</param>
    /// <param name="maxPanField">Name of the maximum property.</param>
    /// 
    public SampleRefPanValidator(string minPanField, string maxPanField)
    {
      _minPropertyName = minPanField;
      _maxPropertyName = maxPanField;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SampleRefPanValidator" /> class.
    /// </summary>
    /// <param name="minPanField">Name of the minimum property.</param>
    /// <param name="maxPanField">Name of the maximum property.</param>
    /// <param name="refPanNumber">The parameter.</param>
    public SampleRefPanValidator(string minPanField, string maxPanField, string refPanNumber)
    {
      _minPropertyName = minPanField;
      _maxPropertyName = maxPanField;
      _parameter       = refPanNumber;
    }

    //--------------------------------------------------------------------------
    /// <summary>
    /// Determines whether the specified value is valid.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="validationContext">The validation context.</param>
    /// <returns>ValidationResult.</returns>
    protected override ValidationResult IsValid(object         value , ValidationContext validationContext)
    {
      // The bounds are read by name from the object being validated. If either name is unknown,
      // the value fails with a message instead of throwing.
      PropertyInfo pi1 = validationContext.ObjectType.GetProperty(_minPropertyName);
      PropertyInfo pi2 = validationContext.ObjectType.GetProperty(_maxPropertyName);
      if (pi1 == null)
      {
        return new ValidationResult(string.Format("Unknown property {0}", _minPropertyName));
      }
      if (pi2 == null)
      {
        return new ValidationResult(string.Format("Unknown property {0}", _maxPropertyName));
      }

      var message    = Resources.RangeError;

      // The bounds are read at the moment of validation, so they can change at runtime.
      var minimum    = pi1.GetValue(validationContext.ObjectInstance, null);
      var maximum    = pi2.GetValue(validationContext.ObjectInstance, null);

      var atemp      = value;
      //--------------------------------------
      if (minimum is int)
      {
        if ((int)atemp < (int)minimum || (int)atemp > (int)maximum)
        {
          return new ValidationResult(string.Format(message, minimum, maximum));
        }
      }
      //--------------------------------------
      if (minimum is double)
      {
        if (atemp is string)
        {
          // String input is parsed with the current culture. Text that does not parse throws here;
          // it is not reported as a result.
          if (double.Parse((string)atemp) < (double)minimum || double.Parse((string)atemp) > (double)maximum)
          {
            return new ValidationResult(string.Format(message, minimum, maximum));
          }
        }
        else
        {
          if ((double)atemp < (double)minimum || (double)atemp > (double)maximum)
          {
            return new ValidationResult(string.Format(message, minimum, maximum));
          }
        }
      }
      //--------------------------------------
      if (minimum is float)
      {
        if (atemp is string)
        {
          if (float.Parse((string)atemp) < (float)minimum || float.Parse((string)atemp) > (float)maximum)
          {
            return new ValidationResult(string.Format(message, minimum, maximum));
          }
        }
        else
        {
          if ((float)atemp < (float)minimum || (float)atemp > (float)maximum)
          {
            return new ValidationResult(string.Format(message, minimum, maximum));
          }
        }
      }

      //-------------------------------------------------------------------------------
      // Determine if the number is already assigned to a pan.
      // For instrument test service this is forbidden and we send back a validation
      // error.
      //-------------------------------------------------------------------------------
      PropertyInfo pi3 = validationContext.ObjectType.GetProperty("TestService");
      // Is this a reference pan assignment?
      if (!(atemp is int))
        return null;
      // This part only runs for int values. It needs a TestService property whose object has a
      // ReferencePans list of type List<int>.
      var test    = pi3.GetValue(validationContext.ObjectInstance, null);
      List<int> samplePans = (List<int>)test.GetType().GetProperty("ReferencePans").GetValue(test, null);
      // A reference pan must be one of the test's reference pans. If the test has none, any number
      // is accepted.
      if (_parameter == "ReferencePanNumber")
      {
        if (samplePans.Count == 0)
          return null;     // If no reference pans on the test no valid references.
        if (!samplePans.Contains((int)atemp))
        {
          message = Resources.ValidReferencePanNotSelected;
          return new ValidationResult(message);
        }
      }
      else
      {
        // Is this number a reference pan assignment then we error out. It's only level
        // supported for instrument.
        if (samplePans.Contains((int)atemp))
        {
          // This is a special case where there is no valid reference pan. Pan 0 always shows up as
          // valid.
          if ((int)atemp == 0)
            return null;
          message = Resources.IsAReferencePanEditTraytoChangePanAssignment;
          return new ValidationResult(string.Format(message, atemp));
        }
      }
      return null;
    }
  }
}
