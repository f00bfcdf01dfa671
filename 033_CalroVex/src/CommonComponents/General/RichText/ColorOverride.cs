using System.Drawing;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// A colour that may replace the one the rich text gives. The default value, like None, holds
    /// no colour, so the text keeps its own.
    /// </summary>
    public struct ColorOverride
    {
        /// <summary>
        /// No override: the text keeps its own colour.
        /// </summary>
        public static readonly ColorOverride None = new ColorOverride();

        private readonly Color _color;
        private readonly bool _useThisColor;

        public ColorOverride(Color color)
        {
            _color = color;
            _useThisColor = true;
        }

        /// <summary>
        /// The colour to use when UseThisColor is true.
        /// </summary>
        public Color Color
        {
            get { return _color; }
        }

        /// <summary>
        /// True when this override holds a colour.
        /// </summary>
        public bool UseThisColor
        {
            get { return _useThisColor; }
        }
    }
}
