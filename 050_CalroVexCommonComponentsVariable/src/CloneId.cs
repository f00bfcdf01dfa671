namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  ///	CloneId enumeration. Used to specify whether or not to clone the id
  ///	of the cloned object.
  /// </summary>
  public enum CloneId
  {
    /// <summary>
    /// The clone keeps the source id, so two objects share one id.
    /// </summary>
    CopyId, // Copy the id when cloning
    NewId, // Create a new id when cloning
    None = NewId // The id is not carried over
  }
}
