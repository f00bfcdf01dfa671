/*
 * One step of a run: a preallocated array of DataPoint objects filled in order by Add, with a fill
 * counter Count kept separate from the capacity Size. It also holds scan settings such as heating
 * direction, rate and temperature limits, pressure settings, and free-text sample metadata.
 * Constructors fill every slot with a DataPoint whose four main values equal InitValue, so slots
 * past Count hold placeholders rather than null. Resize and the Count setter are the only members
 * that change the capacity, and both keep Count no larger than Size.
 */
using System;
using System.Xml;
using System.IO.Compression;

namespace GARVANEX.DSCRun3Data
{
	[Serializable]
	public class StepData
	{
		//private variables
		private int _Size;
		private bool _IsScan;
		private double _InitValue;
		private int	_Count;
		private bool _UsesPressure;
		private DataPoint[] _DataPoints;
		private bool _IsHeating;
		private double _Rate;
		private double _LowerTemp;
		private double _UpperTemp;
		private string _Comments;
		private string _pressureType;
		private double _pressureStepSize;
		private bool _bPressureStepSizeUnitsTime;
        private bool bUsePSV;

        // added for new fields
        private string cellVolume = "";
        private string concentration = "";
        private string molWeight = "";
        private string psv = "";
        private string userName = "";
        private string sampleName = "";
        private string refName = "";

		public StepData()
		{
			// Negative zero is the placeholder value the default constructor gives to its single
			// preallocated point.
			_InitValue = -0.0;
			_IsScan = true;				// default to scan
			_Count = 0;
			_UsesPressure = false;
			_IsHeating = false;
			_Rate = 0.0;
			_pressureRate = 2.8;
			_LowerTemp = _UpperTemp = 0.0;

			//Create the Data points
			_DataPoints = new DataPoint[1] ;
			_Size = 1;

			for(int i=0; i<_Size; i++)
			{
				_DataPoints[i] = new DataPoint(
						_InitValue, 
						_InitValue,
						_InitValue,
						_InitValue);
			}

			_Comments = "";
			_pressureStepSize = 0;
			_bPressureStepSizeUnitsTime = true;
			_pressureType = "None";
		}

		/// <summary>
		/// Size must not be negative, since the array allocation would throw; Size 0 gives an empty
		/// array on which Add does nothing.
		/// </summary>
		public StepData(int Size, bool bIsScan, bool bUsesPressure, double InitValue)
		{
			_InitValue = InitValue;
			_DataPoints = new DataPoint[Size];
			_Size = Size;
			_IsScan = bIsScan;
			_Count = 0;
			_UsesPressure = bUsesPressure;
			_IsHeating = false;
			_Rate = 0.0;
			_pressureRate = 2.8;
			_LowerTemp = _UpperTemp = 0.0;

			for(int i=0; i<_Size; i++)
			{
				_DataPoints[i] = new DataPoint(
						_InitValue, 
						_InitValue,
						_InitValue,
						_InitValue);
			}

			_Comments = "";
			_pressureStepSize = 0;
			_bPressureStepSizeUnitsTime = true;
			_pressureType = "None";
		}

		public StepData(int Size, 
						bool bIsScan, 
						bool bUsesPressure, 
						double InitValue, 
						bool IsHeating, 
						double Rate,
						double LowerTemp,
						double UpperTemp)
		{
			_InitValue = InitValue;
			_DataPoints = new DataPoint[Size];
			_Size = Size;
			_IsScan = bIsScan;
			_Count = 0;
			_UsesPressure = bUsesPressure;
			_IsHeating = IsHeating;
			_Rate = Rate;
			_pressureRate = 2.8;
			_LowerTemp = LowerTemp;
			_UpperTemp = UpperTemp;

			for(int i=0; i<_Size; i++)
			{
				_DataPoints[i] = new DataPoint(
						_InitValue, 
						_InitValue,
						_InitValue,
						_InitValue);
			}
			
			_Comments = "";
			_pressureStepSize = 0;
			_bPressureStepSizeUnitsTime = true;
			_pressureType = "None";
		}

        public string CellVolume
        {
            get => cellVolume.Substring(0);
            // A null value throws here, unlike SampleName and RefName, which store an empty string
            // for null.
            set => cellVolume = value.Substring(0);
        }

        public string Concentration
        {
            get => concentration.Substring(0);
            set => concentration = value.Substring(0);
        }

        public string MolWeight
        {
            get => molWeight.Substring(0);
            set => molWeight = value.Substring(0);
        }

        public bool UsePSV
        {
            get => bUsePSV;
            set => bUsePSV = value;
        }

        public string PSV
        {
            get => psv.Substring(0);
            set => psv = value.Substring(0);
        }

        public string UserName
        {
            get => userName.Substring(0);
            set => userName = value.Substring(0);
        }

        public string SampleName
        {
            get => sampleName == null ? "" : (string) sampleName.Substring(0);
            set => sampleName = value == null ? "" : (string) value.Substring(0);
        }

        public string RefName
        {
            get => refName == null ? "" : (string) refName.Substring(0);
            set => refName = value == null ? "" : (string) value.Substring(0);
        }

		[System.Xml.Serialization.XmlIgnore()]
		public string Comments
		{
			// Line breaks are kept in storage as the markers @@_CR and @@_LF and turned back here;
			// for example a CR LF pair between a and b is stored as a@@_CR@@_LFb. The property is
			// excluded from XML so that RawComments, which carries the encoded form, is written
			// instead.
			get => ((string)_Comments.Clone()).Replace("@@_CR", "\r").Replace("@@_LF", "\n");
			set
			{
				_Comments = (string) value.Clone();
				_Comments = _Comments.Replace("\r","@@_CR");
				_Comments = _Comments.Replace("\n","@@_LF");
			}
		}

		/// <summary>
		/// Reads and writes the marker-encoded text unchanged, so the XML form holds no raw line
		/// breaks.
		/// </summary>
		public string RawComments
		{
			get => (string) _Comments.Clone();
			set => _Comments = (string) value.Clone();
		}

		//public access methods
		public void Add(double Heat, double Time, double Temp, double Pressure)
		{
			// Once Count reaches Size, further samples are dropped without error; the slot's
			// existing DataPoint is overwritten in place rather than replaced.
			if (_Count < _Size)
			{
				DataPoint TempData = _DataPoints[_Count++];
                TempData.Heat = Heat;
	            TempData.Time = Time;
	            TempData.Temp = Temp;
	            TempData.Pressure = Pressure;
			}
		}

		public DataPoint DataPointAt(int Index)
		{
			// The bound is Size, not Count, so an index past the filled part returns a placeholder
			// point; out-of-range indexes give null instead of throwing.
			if (Index >= 0 && Index < Size)
			{
				return _DataPoints[Index];
			}
			else
			{
				return null;
			}
		}

		public bool IsIsothermal
		{
			// IsIsothermal and IsScan share one field and are always opposites.
			get => !_IsScan;
			set => _IsScan = !value;
		}

		public bool IsScan
		{
			get => _IsScan;
			set => _IsScan = value;
		}

		public bool UsesPressure
		{
			get => _UsesPressure;
			set => _UsesPressure = value;
		}

		public int Size => _Size;

		public int Count
		{
			get => _Count;
			// Raising Count above Size grows the array through Resize with placeholder points; for
			// example, with Size 100, setting Count to 120 leaves Size 120 and points 100 to 119
			// holding InitValue. Lowering Count only moves the fill mark.
			set
			{
				_Count = value;
				if (_Count > _Size)
				{
					_Size = _Count;
					Resize(_Size);
				}
			}
		}
	
		public bool IsHeating
		{
			get => _IsHeating;
			set => _IsHeating = value;
		}

		public double Rate
		{
			get => _Rate;
			set => _Rate = value;
		}

		double _pressureRate;
		public double PressureRate
		{
			get => _pressureRate;
			set => _pressureRate = value;
		}

		public double LowerTemp
		{
			get => _LowerTemp;
			set => _LowerTemp = value;
		}

		public double UpperTemp
		{
			get => _UpperTemp;
			set => _UpperTemp = value;
		}

		public DataPoint[] DataPoints
		{
			get => _DataPoints;
			set => _DataPoints = value;
		}

		public string PressureType
		{
			get => _pressureType.Substring(0);
			set => _pressureType = value.Substring(0);
		}

		public double PressureStepSize
		{
			get => _pressureStepSize;
			set => _pressureStepSize = value;
		}

		public bool PressureStepSizeUnitsTime
		{
			get => _bPressureStepSizeUnitsTime;
			set => _bPressureStepSizeUnitsTime = value;
		}

		/// <summary>
		/// Builds a new array of NewSize and keeps existing points of exact type DataPoint up to
		/// NewSize. Null or derived-type entries become fresh placeholders, and the rest is padded
		/// with placeholders. Shrinking 5 to 2 keeps the first two points and clamps Count to 2;
		/// NewSize 0 empties everything.
		/// </summary>
		public void Resize(int NewSize)
		{
			if(NewSize == 0)
			{
				_Size = 0;
				_Count = 0;
				_DataPoints = new DataPoint[0];
				return;
			}

			DataPoint[] NewData = new DataPoint[NewSize];
			int i = 0;
			foreach(DataPoint ThisData in _DataPoints)
			{
				if(ThisData == null)
				{
					NewData[i] = new DataPoint( _InitValue, _InitValue, _InitValue, _InitValue);
				}
				else if(ThisData.GetType() == typeof(DataPoint))
				{
					NewData[i] = ThisData;
				}
				else
				{
					NewData[i] = new DataPoint( _InitValue, _InitValue, _InitValue, _InitValue);
				}

				i++;
				// The check follows the increment so the copy stops exactly when the new array is
				// full.
				if(i >= NewSize)
					break;
			}

			for(int j = i; j < NewSize; j++)
			{
					NewData[j] = new DataPoint( _InitValue, _InitValue, _InitValue, _InitValue);
			}

			_Size = NewSize;
			if (_Count > NewSize)
				_Count = NewSize;
			_DataPoints = NewData;
		}

	}
}
