using System;
using System.Globalization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
	public partial class AnalysisParameterLimit : IAnalysisParameterLimit
	{
		public AnalysisParameterLimit ( ValueStorageType storageType = ValueStorageType.Double )
		{
			StorageType = storageType;
		}

		public Guid Id { get; set; }

		public ValueStorageType StorageType { get; }

		/// <summary>
		/// The lowest value that passes the range check; no lower bound by default.
		/// </summary>
		public double Minimum { get; set; } = double.NegativeInfinity;

		/// <summary>
		/// The highest value that passes the range check; no upper bound by default.
		/// </summary>
		public double Maximum { get; set; } = double.PositiveInfinity;

		public bool RangeCheck ( string s )
		{
			double dVal;
			return double.TryParse( s, NumberStyles.Float, CultureInfo.InvariantCulture, out dVal ) && RangeCheck( dVal );
		}

		public bool RangeCheck ( double dVal )
		{
			return !double.IsNaN( dVal ) && dVal >= Minimum && dVal <= Maximum;
		}

		public bool RangeCheck ( int iVal )
		{
			return RangeCheck( (double)iVal );
		}
	}
}
