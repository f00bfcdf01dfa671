namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  /// <summary>
  /// Interface that can be implemented that causes an Enable to set all parents 
  /// and children to enable, as opposed to only the parent
  /// </summary>
  public interface ISpecialEnable
  {
    /// <summary>
    /// Implementers propagate this setting to children as well as parents.
    /// </summary>
    bool Enabled { get; set; }
  }
}
