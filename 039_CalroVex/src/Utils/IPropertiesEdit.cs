namespace CalroVex.Utils
{
  /// <summary>
  /// Interface which can be implemented by objects in order to
  /// allow them to be edited via PropertyGridView.
  /// </summary>
  public interface IPropertiesEdit
  {
    /// <summary>
    /// Gets value describing name of the object.
    /// </summary>
    string ObjectName { get; }
  }
}
