namespace CalroVex.Common.PublicInterfaces.Core.Enums
{
    /// <summary>
    /// Contains values that specify how to align text.
    /// </summary>
    public enum Align : int
    {
        /// <summary>
        /// Specifies text is not aligned.
        /// </summary>
        Undetermined,
        
        /// <summary>
        /// Specifies text is aligned to the left.
        /// </summary>
        Left,

        /// <summary>
        /// Specifies text is centered.
        /// </summary>
        Centered,

        /// <summary>
        /// Specifies text is aligned to the right.
        /// </summary>
        Right,

        /// <summary>
        /// Specifies text is justified.
        /// </summary>
        Justified,
    }

    /// <summary>
    /// Contains values that specify the orientation of an object.
    /// </summary>
    public enum Orientation : int
    {
        /// <summary>
        /// Specifies an orientation which is longer in the vertical than the horizontal.
        /// </summary>
        Portrait,

        /// <summary>
        /// Specifies an orientation which is longer in the horizontal than the vertical.
        /// </summary>
        Landscape,
    }
}
