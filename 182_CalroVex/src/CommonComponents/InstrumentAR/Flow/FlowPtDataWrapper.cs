using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

using InstrumentARLib = CalroVex.CommonComponents.InstrumentAR;
using ProcedureStepLib = CalroVex.CommonComponents.InstrumentAR.Creep;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	/// Defines a FlowDataWrapper for data from a PtData object
	/// </summary>
	internal class FlowPtDataWrapper : FlowDataWrapper
	{
		/// <summary>
		/// Initializes a new instance of the FlowPtDataWrapper class.
		/// </summary>
		/// <param name="dataRecord">The record containing the PT data.</param>
		public FlowPtDataWrapper(InstrumentARLib.Creep.PtData dataRecord)
		{
			// Every property reads straight from the record, so a null record is refused up front.
			CheckParameter.ForNull(dataRecord);

			DataRecord = dataRecord;
		}

		/// <summary>
		/// Gets the time in seconds.
		/// </summary>
		public override double Time
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.Time);
			}
		}

		/// <summary>
		/// Gets the specimen temperature in degrees C.
		/// </summary>
		public override double Temperature
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.SpecimenTemperature);
			}
		}

		/// <summary>
		/// Gets the torque in uN.m.
		/// </summary>
		public override double Torque
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.Torque);
			}
		}
		/// <summary>
		/// Gets the angular velocity in rev/s.
		/// </summary>
		public override double Velocity
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.AngularVelocity);
			}
		}
		/// <summary>
		/// Gets the geometry displacement in um.
		/// </summary>
		public override double Displacement
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.Displacement);
			}
		}
		/// <summary>
		/// Gets the normal force in mN.
		/// </summary>
		public override double NormalForce
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.NormalForce);
			}
		}
		/// <summary>
		/// Gets the geometry gap in mm.
		/// </summary>
		public override double Gap
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.Gap);
			}
		}
		/// <summary>
		/// Gets the upper heat sink temperature in degrees C.
		/// </summary>
		public override double UppHeatSinkTemperature
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.UppHeatSinkTemp);
			}
		}
		/// <summary>
		/// Gets the lower heat sink temperature in degrees C.
		/// </summary>
		public override double LppHeatSinkTemperature
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.LppHeatSinkTemp);
			}
		}
		/// <summary>
		/// Gets the circulator set temperature in degrees C.
		/// </summary>
		public override double CirculatorSetTemperature
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.CirculatorSetTemp);
			}
		}
		/// <summary>
		/// Gets the circulator temperature in degrees C.
		/// </summary>
		public override double CirculatorTemperature
		{
			get
			{
				return DataRecord.GetValue((int)ProcedureStepLib.PtDataRecordIndex.CirculatorTemp);
			}
		}
		/// <summary>
		/// Gets a boolean value indicating whether the data is valid.
		/// </summary>
		public override bool ContainsData
		{
			get
			{
				// A not-ready record from the instrument counts as carrying no data, so collectors
				// skip it.
				return !DataRecord.NotReady;
			}
		}
		/// <summary>
		/// Gets the standard values returned by the instrument.
		/// </summary>
		public override int StandardValuesCount
		{
			get
			{
				return DataRecord.StandardValuesCount;
			}
		}
		/// <summary>
		/// Gets the total number of values returned by the instrument.
		/// </summary>
		public override int Count
		{
			get
			{
				return DataRecord.Count;
			}
		}
		/// <summary>
		/// Gets the flags used to configure the data returned by the instrument.
		/// </summary>
		public override DataConfigureSettings DataFlags
		{
			get
			{
				return DataRecord.DataFlags;
			}
		}

		/// <summary>
		/// Gets the data record from the PT instrument.
		/// </summary>
		private InstrumentARLib.Creep.PtData DataRecord
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the value stored at the given index position.
		/// </summary>
		/// <param name="index">The index of the item to return.</param>
		/// <returns>The item stored at the given index or double.NaN if no data is stored for the given index.</returns>
		public override double GetValue(int index)
		{
			// Raw index access into the PT record; the named properties above use the fixed
			// PtDataRecordIndex positions.
			return DataRecord.GetValue(index);
		}
	}
}
