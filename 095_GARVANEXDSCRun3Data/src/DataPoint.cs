/*
 * One recorded sample of a run: time, heat, temperature and pressure, plus a set of instrument
 * readings, all plain doubles with pass-through properties. It is marked Serializable so it can
 * travel inside the binary run files. StepData preallocates these objects and overwrites them in
 * place rather than creating one per sample.
 */
using System;

namespace GARVANEX.DSCRun3Data
{
	[Serializable]
	public class DataPoint
	{
		//private variables
		double	_Time;
		double	_Heat;
		double	_Pressure;
		double	_Temp;
		double  _Signal;
		double  _JacketTemp;
		double  _AmbientTemp;
		double  _AmpBoxTemp;
		double  _JacketDAC;
		double  _CompensDAC;
		double  _TTopDAC;
		double  _AmpBoxDAC;
		double  _TTop;
		double  _ScanRate;
		double  _CycleTime;

		public DataPoint()
		{
			// Only four fields are set here; the remaining readings are already zero as default
			// double values.
			_Time = _Heat = _Pressure = _Temp = (double) 0.0;
		}

		/// <summary>
		/// Parameter order is Heat, Time, Temp, Pressure, which StepData.Add and StepData's
		/// constructors follow; swapping arguments would silently mislabel values.
		/// </summary>
		public DataPoint(double Heat, double Time, double Temp, double Pressure)
		{
			_Heat = Heat;
			_Time = Time;
			_Temp = Temp;
			_Pressure = Pressure;
		}

		public double Time
		{
			get => _Time;
			set => _Time = value;
		}

		public double Temp
		{
			get => _Temp;
			set => _Temp = value;
		}

		public double Heat
		{
			get => _Heat;
			set => _Heat = value;
		}

		public double Pressure
		{
			get => _Pressure;
			set => _Pressure = value;
		}

		public double CycleTime
		{
			get => _CycleTime;
			set => _CycleTime = value;
		}

		public double ScanRate
		{
			get => _ScanRate;
			set
			{
				_ScanRate = value;
			}
		}

		public double TTop
		{
			get => _TTop;
			set => _TTop = value;
		}

		public double AmpBoxDAC
		{
			get => _AmpBoxDAC;
			set => _AmpBoxDAC = value;
		}

		public double TTopDAC
		{
			get => _TTopDAC;
			set => _TTopDAC = value;
		}

		public double CompensDAC
		{
			get => _CompensDAC;
			set => _CompensDAC = value;
		}

		public double JacketDAC
		{
			get => _JacketDAC;
			set => _JacketDAC = value;
		}

		public double AmpBoxTemp
		{
			get => _AmpBoxTemp;
			set => _AmpBoxTemp = value;
		}

		public double AmbientTemp
		{
			get => _AmbientTemp;
			set => _AmbientTemp = value;
		}

		public double JacketTemp
		{
			get => _JacketTemp;
			set => _JacketTemp = value;
		}

		public double Signal
		{
			get => _Signal;
			set => _Signal = value;
		}
	}
}
