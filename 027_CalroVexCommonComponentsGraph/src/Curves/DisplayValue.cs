namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// A point's value in base units, the value shown on the axis and its position on screen;
    /// IsValid is false when the axis cannot show the value (the position is then NaN).
    /// </summary>
    public struct DisplayValue
    {
        public DisplayValue(double baseValue, double valueToDisplay, float displayPosition, bool isValid)
        {
            BaseValue = baseValue;
            ValueToDisplay = valueToDisplay;
            DisplayPosition = displayPosition;
            IsValid = isValid;
        }

        public double BaseValue { get; private set; }

        public double ValueToDisplay { get; private set; }

        public float DisplayPosition { get; private set; }

        public bool IsValid { get; private set; }
    }
}
