/*
 * Contract for anything that supplies a short text for a thumbnail.
 */
namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface ISummary
  {
    string GetThumbnailText();
  }
}
