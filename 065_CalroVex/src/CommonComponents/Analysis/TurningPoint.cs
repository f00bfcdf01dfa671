/*
 * Holds one turning point found by scanning a matrix column: the row index, whether the point is a
 * local maximum, and the x and y values read from that row.
 */
namespace CalroVex.CommonComponents.Analysis
{
    public struct TurningPoint
    {
        public int Index { get; private set; }

        public bool IsPeak { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public TurningPoint(int index, bool isPeak, double x, double y)
            : this()
        {
            Index = index;
            IsPeak = isPeak;
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return string.Format("Index = {0}, IsPeak = {1}, X = {2}, Y = {3}", Index, IsPeak, X, Y);
        }
    }
}
