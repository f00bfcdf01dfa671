using System;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// A value split into a mantissa and a power of ten: value = Mantissa * 10^Exponent, with
    /// 1 &lt;= |Mantissa| &lt; 10 (Mantissa and Exponent are 0 for 0 and for values that are not finite).
    /// </summary>
    public struct SplitDouble
    {
        public SplitDouble(double value)
        {
            if (value == 0.0 || double.IsNaN(value) || double.IsInfinity(value))
            {
                Mantissa = 0.0;
                Exponent = 0;
                return;
            }

            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)));
            double mantissa = value / Math.Pow(10, exponent);
            // Log10 can land just below or above an exact power of ten.
            if (Math.Abs(mantissa) >= 10.0)
            {
                mantissa /= 10.0;
                exponent++;
            }
            else if (Math.Abs(mantissa) < 1.0)
            {
                mantissa *= 10.0;
                exponent--;
            }

            Mantissa = mantissa;
            Exponent = exponent;
        }

        public double Mantissa { get; }

        public int Exponent { get; }
    }
}
