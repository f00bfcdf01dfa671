namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// A text clip that scripts keep for the length of the session: setClip stores it and getClip
    /// reads it back.
    /// </summary>
    public sealed class ClipSingleton
    {
        public static readonly ClipSingleton instance = new ClipSingleton();

        private ClipSingleton()
        {
        }

        public string Clip { get; set; }
    }
}
