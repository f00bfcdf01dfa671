namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  ///	AllowDuplicateIds enumeration. Used to specify whether variable ids
  ///	should be duplicated if they already exist in the collection.
  /// </summary>
  public enum AllowDuplicateIds
  {
    /// <summary>
    /// No duplicate ids are allowed in the collection.
    /// </summary>
    No, // No duplicate ids allowed.
    Yes, // Yes duplicate ids allowed.
    DisAllow = No
  }
}
