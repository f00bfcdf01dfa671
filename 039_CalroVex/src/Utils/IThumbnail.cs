namespace CalroVex.Utils
{
  public interface IThumbnail
  {
    //string to identify thumbnail
    string ThumbnailString { get; }
  }
}
