namespace CalroVex.CommonComponents.RheologyGeneral
{
  using System;

  using CalroVex.CommonComponents.General;

  /// <summary>
  /// A class that maps optional parameters.
  /// </summary>
  public class OptionalParameter
  {
    /// <summary>
    /// The show parameter 1 information.
    /// </summary>
    private OptionalParameterShow showParameter1;

    /// <summary>
    /// The show parameter 2 information.
    /// </summary>
    private OptionalParameterShow showParameter2;

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionalParameter"/> class.
    /// </summary>
    public OptionalParameter()
    {
      // Both show slots always exist, so the flat properties never dereference null. An unset
      // second slot has an empty id, which the check code treats as unused.
      this.showParameter1 = new OptionalParameterShow();
      this.showParameter2 = new OptionalParameterShow();
    }

    /// <summary>
    /// Gets or sets the parameter id.
    /// </summary>
    public Guid ParameterId { get; set; }

    /// <summary>
    /// Gets the show parameter 1 information.
    /// </summary>
    public OptionalParameterShow ShowParameter1
    {
      get
      {
        return this.showParameter1;
      }
    }

    /// <summary>
    /// Gets the show parameter 2 information.
    /// </summary>
    public OptionalParameterShow ShowParameter2
    {
      get
      {
        return this.showParameter2;
      }
    }

    /// <summary>
    /// Gets or sets the parameter used to control the displaying of the <see cref="ParameterId"/> parameter.
    /// </summary>
    public Guid ShowParameterId
    {
      get
      {
        return this.showParameter1.ShowParameterId;
      }

      set
      {
        this.showParameter1.ShowParameterId = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to invert the display of the parameter.
    /// </summary>
    public bool Invert
    {
      get
      {
        return this.showParameter1.Invert;
      }

      set
      {
        this.showParameter1.Invert = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the questionable parameter is numeric.
    /// </summary>
    public bool IsNumeric
    {
      get
      {
        return this.showParameter1.IsNumeric;
      }

      set
      {
        this.showParameter1.IsNumeric = value;
      }
    }

    /// <summary>
    /// Gets or sets the values to check the numeric scalar against.
    /// Usually used in conjunction with IsNumeric.
    /// </summary>
    public int[] ValuesToCheck
    {
      get
      {
        return this.showParameter1.ValuesToCheck;
      }

      set
      {
        this.showParameter1.ValuesToCheck = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the controlling value is checked against a bit mask.
    /// </summary>
    public bool UseMask
    {
      get
      {
        return this.showParameter1.UseMask;
      }

      set
      {
        this.showParameter1.UseMask = value;
      }
    }

    /// <summary>
    /// Gets or sets the bit mask to check the controlling value against.
    /// Usually used in conjunction with UseMask.
    /// </summary>
    public uint MaskValue
    {
      get
      {
        return this.showParameter1.MaskValue;
      }

      set
      {
        this.showParameter1.MaskValue = value;
      }
    }

    /// <summary>
    /// Gets or sets the parameter used to control the displaying of the <see cref="ParameterId"/> parameter.
    /// </summary>
    public Guid ShowParameterId2
    {
      get
      {
        return this.showParameter2.ShowParameterId;
      }

      set
      {
        this.showParameter2.ShowParameterId = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to invert the display of the parameter.
    /// </summary>
    public bool Invert2
    {
      get
      {
        return this.showParameter2.Invert;
      }

      set
      {
        this.showParameter2.Invert = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the questionable parameter is numeric.
    /// </summary>
    public bool IsNumeric2
    {
      get
      {
        return this.showParameter2.IsNumeric;
      }

      set
      {
        this.showParameter2.IsNumeric = value;
      }
    }

    /// <summary>
    /// Gets or sets the values to check the numeric scalar against.
    /// Usually used in conjunction with IsNumeric.
    /// </summary>
    public int[] ValuesToCheck2
    {
      get
      {
        return this.showParameter2.ValuesToCheck;
      }

      set
      {
        this.showParameter2.ValuesToCheck = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the controlling value is checked against a bit mask.
    /// </summary>
    public bool UseMask2
    {
      get
      {
        return this.showParameter2.UseMask;
      }

      set
      {
        this.showParameter2.UseMask = value;
      }
    }

    /// <summary>
    /// Gets or sets the bit mask to check the controlling value against.
    /// Usually used in conjunction with UseMask.
    /// </summary>
    public uint MaskValue2
    {
      get
      {
        return this.showParameter2.MaskValue;
      }

      set
      {
        this.showParameter2.MaskValue = value;
      }
    }

    /// <summary>
    /// Provides a text representation of the OptionalParameter.
    /// </summary>
    /// <returns>The string representation of the instance.</returns>
    public override string ToString()
    {
      // Text for diagnostics only, formatted with each show slot's own ToString.
      string retVal = "ParamId=" + this.ParameterId.ToString()
        + ", ShowParam1={" + this.showParameter1?.ToString() + "}"
        + ", ShowParam2={" + this.showParameter2?.ToString() + "}";

      return retVal;
    }
  }
}
