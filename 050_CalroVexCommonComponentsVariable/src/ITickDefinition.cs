namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// Interface for TickDefinition or any related classes.
  /// </summary>
  public interface ITickDefinition
  {
    /// <summary>
    /// Gets or sets a value indicating whether the linear tick interval count is specified.
    /// </summary>
    /// <value>
    /// <c>true</c> if linear tick interval count specified; otherwise, <c>false</c>.
    /// </value>
    bool LinearTickIntervalCountSpecified { get; set; }

    /// <summary>
    /// Gets or sets the linear tick interval count.
    /// </summary>
    /// <value>The linear tick interval count.</value>
    int LinearTickIntervalCount { get; set; }

    /// <summary>
    /// Gets or sets the linear tick interval.
    /// </summary>
    /// <value>The linear tick interval.</value>
    double LinearTickInterval { get; set; }

    /// <summary>
    /// Gets or sets the linear sub tick interval count.
    /// </summary>
    /// <value>The linear sub tick interval count.</value>
    int LinearSubTickIntervalCount { get; set; }

    /// <summary>
    /// Gets or sets the linear sub tick interval.
    /// </summary>
    /// <value>The linear sub tick interval.</value>
    double LinearSubTickInterval { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [log sub ticks displayed].
    /// </summary>
    /// <value><c>true</c> if [log sub ticks displayed]; otherwise, <c>false</c>.</value>
    bool LogSubTicksDisplayed { get; set; }

    /// <summary>
    /// Gets or sets the label offset.
    /// </summary>
    /// <value>The label offset.</value>
    double LabelOffset { get; set; }
  }
}
