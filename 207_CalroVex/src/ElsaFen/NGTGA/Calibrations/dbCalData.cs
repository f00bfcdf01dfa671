using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// Calibration record as stored in the instrument's calibration table. The fields are internal
	/// on purpose: CalibrationAccessor reads and writes them by name through non-public reflection,
	/// one field per table column.
	/// </summary>
	public class dbBaseTCalData
	{
		internal string name;
		internal string description;
		internal string calibrationType;
		internal string calibrationGuid;
		internal string experimentGuid;
		internal string tzeroguid;
		internal string coolerType;
		internal string cellSerialNumber;
		internal string panType;
		internal string purgeGas;
		internal float heatingRate;
		internal int instrumentID;
		internal string instrumentSerialNumber;

		protected dbBaseTCalData(string calibrationType)
		{
			this.calibrationType = calibrationType;
		}
	}

	/// <summary>
	/// Calibration record that also carries the sample mass.
	/// </summary>
	public class dbBaseCalData : dbBaseTCalData
	{
		internal float mass;

		protected dbBaseCalData(string calibrationType) : base(calibrationType)
		{
		}
	}

	/// <summary>
	/// TGA Curie point temperature calibration: one heat flow row of reference and measured Curie
	/// temperatures, one column per standard.
	/// </summary>
	public class dbCuriePtCalData : dbBaseCalData
	{
		/// <summary>
		/// Number of standards one Curie point calibration holds.
		/// </summary>
		public const int MaxStandards = 5;

		/// <summary>
		/// Table indexed [heat flow, standard]; tempValues holds the reference (0) and measured (1)
		/// temperature of each entry.
		/// </summary>
		public class tempTableStruct
		{
			internal string[,] standardNames = new string[1, MaxStandards];
			internal float[,,] tempValues = new float[1, MaxStandards, 2];

			public tempTableStruct()
			{
				// Unused entries are stored as empty names, so the table always serializes.
				for (int i = 0; i < standardNames.GetLength(0); i++)
				{
					for (int j = 0; j < standardNames.GetLength(1); j++)
					{
						standardNames[i, j] = string.Empty;
					}
				}
			}
		}

		internal tempTableStruct temperatureTable = new tempTableStruct();

		public dbCuriePtCalData() : base(CalibrationAccessor.TGACuriePtCal)
		{
		}
	}
}
