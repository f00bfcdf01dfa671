namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  ///	ClearBeforeLoad enumeration. Used to specify when the collection
  ///	should first be cleared before loading items.
  /// </summary>
  public enum ClearBeforeLoad
  {
    /// <summary>
    /// Loaded items are added to the existing contents.
    /// </summary>
    No, // No clear needed
    Yes // Yes clear before loading
  }
}
