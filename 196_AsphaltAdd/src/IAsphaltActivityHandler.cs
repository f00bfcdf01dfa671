namespace AsphaltAdd
{
    /// <summary>
    /// Handler of one asphalt activity; the tag of the button that selected it is passed on.
    /// </summary>
    public interface IAsphaltActivityHandler
    {
        void SetTag(string tag);
    }
}
