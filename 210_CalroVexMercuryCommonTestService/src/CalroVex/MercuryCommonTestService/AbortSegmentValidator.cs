/*
 * Rejects an abort-condition channel whose sensor is switched off on the object being validated.
 * IsValid reads the channel string from the instance's Value property and the EnableSensorA,
 * EnableSensorB and EnableSensorC flags by reflection. It then checks channels "2" and "5" against
 * A, "3" and "6" against B, and "4" and "7" against C, and a null result means the selection
 * passes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService
{
  public class AbortSegmentValidator : ValidationAttribute
  {
    public AbortSegmentValidator()
    {

    }

    /// <summary>
    /// The channel is read by reflection from the instance's Value property, not from the value
    /// argument.
    /// </summary>
    protected override ValidationResult IsValid(object         value , ValidationContext validationContext)
    {
      try
      {
        var abortContitonChanel    = (string)validationContext.ObjectType.GetProperty("Value").GetValue(validationContext.ObjectInstance, null);
        bool validA        = (bool)validationContext.ObjectType.GetProperty("EnableSensorA").GetValue(validationContext.ObjectInstance, null);
        bool validB        = (bool)validationContext.ObjectType.GetProperty("EnableSensorB").GetValue(validationContext.ObjectInstance, null);
        bool validC        = (bool)validationContext.ObjectType.GetProperty("EnableSensorC").GetValue(validationContext.ObjectInstance, null);

        // The checks run A, then B, then C, so only the first conflict is reported; for example,
        // channel "6" with B off passes the A check and fails at the B check.
        if (!validA)
        {
          if (abortContitonChanel == "2" || abortContitonChanel == "5")
          {
            return new ValidationResult(string.Format(Resources.AbortSegmentInvalidSensorSelection, Resources.A));
          }
        }

        if (!validB)
        {
          if (abortContitonChanel == "3" || abortContitonChanel == "6")
          {
            return new ValidationResult(string.Format(Resources.AbortSegmentInvalidSensorSelection, Resources.B));
          }
        }

        if (!validC)
        {
          if (abortContitonChanel == "4" || abortContitonChanel == "7")
          {
            return new ValidationResult(string.Format(Resources.AbortSegmentInvalidSensorSelection, Resources.C));
          }
        }
        return null;
      }
      catch (Exception)
      {
        // If a property is missing, GetProperty returns null and the GetValue call throws; a null
        // sensor flag also throws at the bool cast. Either exception lands here and produces this
        // fixed message.
        return new ValidationResult("Exception occured during validation of Abort Segment");
      }
    }
  }
}
