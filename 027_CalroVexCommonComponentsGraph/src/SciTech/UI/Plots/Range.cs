namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    /// <summary>
    /// A range between two values, From and To; Min and Max give the lower and the higher.
    /// </summary>
    public struct Range
    {
        public Range(double from, double to)
        {
            From = from;
            To = to;
        }

        public double From { get; set; }

        public double To { get; set; }

        public double Min
        {
            get { return From < To ? From : To; }
        }

        public double Max
        {
            get { return From < To ? To : From; }
        }
    }
}
