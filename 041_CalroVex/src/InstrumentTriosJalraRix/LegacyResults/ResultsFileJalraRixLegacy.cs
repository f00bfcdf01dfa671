/*
 * Imports a tab-separated text export into one results zone and serializes the results under its
 * own type id and version. Load reads every line; ParseColumnHeaders maps each known header prefix
 * to a column; ParseData then converts each row into scaled values per variable. The marker,
 * factor, variable and column-index lists are parallel and share one index. Read and Write lock on
 * Key and wrap the base class content with this type's header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosJalraRix.LegacyResults
{
	public class ResultsFileJalraRixLegacy : ResultsFile
	{
		public override InstrumentRange InstrumentRange { get { return InstrumentRange.SmallSample; } }

		/// <summary>
		/// Entry k of _columnIndices, _markers, _factors and _variables all describe the same
		/// quantity. A value of -1 means no header matched that marker.
		/// </summary>
		private readonly int[] _columnIndices = new int[] { -1, -1, -1, -1, -1 };
		private int VariableCount { get {return _markers.Count; } }

		private readonly List<string> _markers = new List<string>()
		{
			"Elapsed time",
			"T1",
			"Mass",
			"Pressure system",
			"Current [", // There's often an appended value that we don't care about (%, uV, etc.)
		};
		/// <summary>
		/// Multipliers applied to each parsed value. For example, elapsed time 1.5 × 60 = 90, and
		/// pressure 1.2 × 1e5 = 120000.
		/// </summary>
		private readonly List<double> _factors = new List<double>()
		{
			60,
			1,
			1e-6, //Weight measured in micrograms, we convert to grams
			1e5, //Pressure measured in bar, we convert to Pascals
			1e-3,
		};
		private readonly List<Guid> _variables = new List<Guid>()
		{
			VariableConstants.ExperimentTimeSeconds,
			VariableConstants.Temperature,
			ThermalVariableConstants.Weight,
			ThermalVariableConstants.ChamberPressure,
			ThermalVariableConstants.BalanceCurrent
		};

		private string[] _lines;
		private int PointCount { get { return _lines.Length - 1; } }

		#region Constructor
		public ResultsFileJalraRixLegacy()
			: base(false, false)
		{
			ThermalCommonVariablesLoader.Instance.EnsureLoaded();
			InstrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.JalraRix;
            
		}
		#endregion

		#region Load
		/// <summary>
		/// Reads the lines, maps the headers, then fills the zone. Any exception is logged as an
		/// error against the filename and makes the method return false; whatever was parsed before
		/// the failure stays.
		/// </summary>
		public bool Load(string filename, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
		{
			bool success = true;
			try
			{
				// Read data from file
				_lines = File.ReadAllLines(filename);

				// Read headers
				ParseColumnHeaders();

				// Import to results file
				ParseData();
			}
			catch (Exception e)
			{
				log.Add(e.Message, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.FastSerializationLogEventType.Error, filename);
				success = false;
			}
			return success;
		}

		private void ParseColumnHeaders()
		{
			// PointCount is -1 only when the file has no lines. In that case every column index
			// stays at -1.
			if (PointCount < 0)
				return; // We cannot do much without any points. Header read is skipped as early as possible
			string[] headers = _lines[0].Split('\t');
			for (int i = 0; i < headers.Length; i++)
			{ 
				// Check if each our marker substring is contained within the current header
				for (int markerIdx = 0; markerIdx < VariableCount; markerIdx++)
				{
					// Matching is a case-insensitive prefix test, so "Current [uA]" matches
					// "Current [". The -1 check keeps the first matching column when several
					// headers share a prefix.
					if (headers[i].ToLower().StartsWith(_markers[markerIdx].ToLower()) && _columnIndices[markerIdx] == -1)
					{ // We've got a match and this has not been matched yet
						_columnIndices[markerIdx] = i;
					}
				}
			}

		}

		private void ParseData()
		{
			// Populate a new zone
			var zone = AddZone(ProcedureType.GartanorTenniTGA, false, false, false, false);
			var arrs = new List<TAVector>();
			foreach (var variable in _variables)
			{
				zone.Matrix.AddVariable(variable);
				arrs.Add(new TAVector(PointCount));
			}
			zone.Matrix.AddPoint(PointCount);
			// Parse data lines
			for (int i = 0; i < PointCount; i++)
			{
				// Commas become dots so that decimal-comma values parse with the invariant
				// culture, e.g. "1,5" becomes 1.5.
				var craps = _lines[i + 1].Replace(",", ".").Split('\t');
				for (int markerIdx = 0; markerIdx < VariableCount; markerIdx++)
				{
					int colIdx = _columnIndices[markerIdx];
					// A missing column, a short row or unparseable text all give NaN, so every row
					// still fills every variable.
					double result = Double.NaN;
					if (colIdx != -1 && colIdx < craps.Length)
					{ // An existing column, parse actual value
						if (!Double.TryParse(craps[colIdx], NumberStyles.Float, CultureInfo.InvariantCulture, out result))
							result = Double.NaN;
						else
							result *= _factors[markerIdx];
					}
					arrs[markerIdx][i] = result;
				}
			}
			for (int markerIdx = 0; markerIdx < VariableCount; markerIdx++)
			{
				// markerIdx is used as the matrix variable index. This relies on the variables
				// having been added in _variables order.
				zone.Matrix.SetValues(markerIdx, 0, zone.Matrix.PointCount, arrs[markerIdx].ToArray(), FromExperiment.True);
			}
		}

		#endregion

		public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			lock (Key)
			{
				CommonComponents.General.CheckParameter.ForNull(matrix, null);
				return new ResultsMatrixCalculator(matrix);
			}
		}

		public override bool Read(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
		{
			// Synchronized to avoid colliding hashing calls
			lock (Key)
			{
				// PreRead supplies the stored version and byte count. Content reading and PostRead
				// run only when it succeeds, and its result is returned unchanged.
				FastSerializationReadHelper2 h = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte thisVersion;
				int thisByteCount;
				bool success = h.PreRead(out thisVersion, out thisByteCount);
				if (success)
				{
					FastReadContent(reader, log, thisVersion, thisByteCount,o);
					h.PostRead();
				}
				return success;
			}
		}

		public override CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(IWriter writer, object context, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			// Synchronized to avoid colliding hashing calls
			lock (Key)
			{
				// Writes the object under this type id and version, with FastWriteContent
				// supplying the base class content.
				return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, int thisByteCount,object o)
		{
			// The version and byte count are not used; all content comes from the base class.
			return base.Read(reader, log,o);
		}

		private void FastWriteContent(IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		#region Read/Write
		/// <summary>
		/// Passed both to the read helper and to WriteObject, so both paths identify this type with
		/// the same value.
		/// </summary>
		private short ObjectTypeId
		{
			get
			{
				return 13814;
			}
		}

		/// <summary>
		/// Format version given to both the read and the write path.
		/// </summary>
		private byte Version
		{
			get
			{
				return 1;
			}
		}
		#endregion
	}
}
