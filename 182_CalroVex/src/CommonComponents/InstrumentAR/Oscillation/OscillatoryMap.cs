using System;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	public partial class OscillatoryMap : IWritable, ILegacyFormatReadable, IVersionable, IDeepCopyableFrom, IArOscillatoryMap
	{
		//Oscillatory Mapping defines a stiffness and damping value as a function of a constant frequency or amplitude

		#region enum MapTestType
		public enum MapTestType
		{
			Undefined,
			ConstantFrequency,
			ConstantAmplitude
		};
		#endregion

		/// <summary>
		/// TestType decides which quantity is held constant and which is swept. ToString reads
		/// frequency or displacement from this choice.
		/// </summary>
		private MapTestType _testType;
		private double _constantValue;
		private double _startValue;
		private double _endValue;
		private int _numberOfPoints;

		#region Public properties of the Map

		public MapTestType TestType
		{
			get
			{
				return _testType;
			}

			set
			{
				_testType = value;
			}
		}

		public double ConstantValue
		{
			get
			{
				return _constantValue;
			}

			set
			{
				_constantValue = value;
			}
		}

		public double StartValue
		{
			get
			{
				return _startValue;
			}

			set
			{
				_startValue = value;
			}
		}

		public double EndValue
		{
			get
			{
				return _endValue;
			}

			set
			{
				_endValue = value;
			}
		}

		public int NumberOfPoints
		{
			get
			{
				return _numberOfPoints;
			}
			set
			{
				// A map must have at least one point. FastReadContent and CopyFrom set the field
				// directly and skip this check.
				CheckParameter.ForMinimum(value, 1);

				_numberOfPoints = value;
			}
		}

		public int SlotNumber
		{
			get
			{
				return _slotNumber;
			}
			set
			{
				_slotNumber = value;
			}
		}

		public DoubleRange OrderedRange
		{
			get
			{
				// Start and end keep the sweep direction. This returns them ascending, so start 10
				// and end 1 gives 1 to 10.
				var orderedRange = new DoubleRange(_startValue, _endValue);
				orderedRange.Order();
				return orderedRange;
			}
		}

		#endregion

		#region Map calculations

		/// <summary>
		/// Add a stiffness and damping value to the map. (This is built in order start->end.)
		/// </summary>
		/// <param name="stiffness"></param>
		/// <param name="damping"></param>
		public void AppendValues(double stiffness, double damping)
		{
			// Stiffness and damping grow together, so index i is the same point in both lists.
			// Serialization relies on the counts being equal.
			_stiffnessValues.Add(stiffness);
			_dampingValues.Add(damping);
		}

		public double GetStiffness(int index)
		{
			return _stiffnessValues[index];
		}

		public double GetDamping(int index)
		{
			return _dampingValues[index];
		}


		#endregion

		#region Matching methods

		/// <summary>
		/// This is an absolute tolerance of 1e-10, used for the range ends and for the exact
		/// constant check.
		/// </summary>
		const double MatchRoundingValue = 0.0000000001; //all decimal need to round by this amount to be considered the same
		public bool MatchingMap(MapTestType testTypeToMatch, double constantValuetoMatch, double startValueToMatch, double endValueToMatch
			, bool exactMatchRequired)
		{
			bool match = false;

			//Make sure the order is ascending or flip the start and end
			if (endValueToMatch < startValueToMatch)
			{
				double temp = startValueToMatch;
				startValueToMatch = endValueToMatch;
				endValueToMatch = temp;
			}

			// If we get to here we have the correct start and end values
			if (testTypeToMatch == TestType)
			{
				//Test to see if the range of the map is suitable for test
				// also make sure the start and end points are identical
				if (exactMatchRequired)
				{
					// An exact match needs both ends and the constant value to agree within 1e-10.
					if ((Math.Abs(startValueToMatch - StartValue) < MatchRoundingValue) && (Math.Abs(endValueToMatch - EndValue) < MatchRoundingValue))
					{
						// The constant value must also match
						match = Math.Abs(constantValuetoMatch - ConstantValue) < MatchRoundingValue;
					}
				}
				else
				{
					// The range must lie within the map; allow a 1% difference in the constant value
					if ((startValueToMatch - StartValue >= -MatchRoundingValue) && (endValueToMatch - EndValue < MatchRoundingValue))
					{
						// The tolerance is 1% of the planned constant. A planned 10 accepts a map
						// at 10.05 but not one at 10.2.
						match = Math.Abs(constantValuetoMatch - ConstantValue) < constantValuetoMatch / 100;
					}
				}
			}

			return match;
		}

		public bool MatchingMap(OscillatoryMap mapToMatch, bool exactMatchRequired)
		{
			CheckParameter.ForNull(mapToMatch);

			return MatchingMap(mapToMatch.TestType, mapToMatch.ConstantValue, mapToMatch.StartValue, mapToMatch.EndValue, exactMatchRequired);
		}

		#endregion


	}
}
