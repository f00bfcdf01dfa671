/*
 * Holds one set of error and warning limits, a description and flag bits, and converts them to and
 * from a five-slot array ordered as unused, Max, Min, MaxWarn, MinWarn.
 */
using System;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public struct LimitsDefinition
    {
        public double Min;
        public double Max;
        public double MinWarn;
        public double MaxWarn;
        public string Description;
        public uint Flags;

        public LimitsDefinition(double min, double max, double minWarn, double maxWarn,
            string description, uint flags)
        {
            Min = min;
            Max = max;
            MinWarn = minWarn;
            MaxWarn = maxWarn;
            Description = description;
            Flags = flags;
        }

		/// <summary>
		/// Reads only slots 1 to 4, so it needs at least five entries; for example, {x, 10, 2, 8,
		/// 4} gives Max 10 and Min 2.
		/// </summary>
		public LimitsDefinition(double[] limits, string description, uint flags)
		{
			Min = limits[2];
			Max = limits[1];
			MinWarn = limits[4];
			MaxWarn = limits[3];
			Description = description;
			Flags = flags;
		}

		public double [] Limits
		{
			get
			{
				// Builds a new array on each read, with slot 0 set to 0.0, in the order the array
				// constructor reads.
				return new double[] {0.0, Max,Min,  MaxWarn, MinWarn, };
			}
		}
    }
}
