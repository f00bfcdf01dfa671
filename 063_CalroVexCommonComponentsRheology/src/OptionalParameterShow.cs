namespace CalroVex.CommonComponents.RheologyGeneral
{
  using System;

  /// <summary>
  /// A class that defines a controlling parameter (numeric or bool) and the required values in order to show the parameter.
  /// </summary>
  public class OptionalParameterShow
  {
    /// <summary>
    /// Gets or sets the parameter used to control the displaying of the original parameter associated with
    /// this class.
    /// </summary>
    public Guid ShowParameterId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to invert the display of the parameter.
    /// </summary>
    public bool Invert { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the questionable parameter is numeric.
    /// </summary>
    public bool IsNumeric { get; set; }

    /// <summary>
    /// Gets or sets the values to check the numeric scalar against.
    /// Usually used in conjunction with IsNumeric.
    /// </summary>
    public int[] ValuesToCheck { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the controlling value is checked against a bit mask.
    /// </summary>
    public bool UseMask { get; set; }

    /// <summary>
    /// Gets or sets the bit mask to check the controlling value against.
    /// </summary>
    public uint MaskValue { get; set; }

    /// <summary>
    /// Provides a text representation of the OptionalParameterShow.
    /// </summary>
    /// <returns>The string representation of the instance.</returns>
    public override string ToString()
    {
      string retVal = "ShowParamId=" + this.ShowParameterId.ToString();

      // An unset controller prints only its empty id, since its other settings are ignored.
      if (this.ShowParameterId != Guid.Empty)
      {
        retVal += ", Invert=" + this.Invert.ToString()
          + $", IsNumeric={this.IsNumeric.ToString()}, UseMask={this.UseMask.ToString()}";

        if (this.IsNumeric)
        {
          if (this.ValuesToCheck != null)
          {
            retVal += ", ValuesToCheck=(";
            foreach (var value in this.ValuesToCheck)
            {
              // Every value is followed by a comma, including the last, for example "(1,2,)".
              retVal += value.ToString() + ",";
            }

            retVal += ")";
          }
        }

        if (this.UseMask)
        {
          retVal += ",MaskValue=" + this.MaskValue.ToString();
        }
      }

      return retVal;
    }
  }
}
