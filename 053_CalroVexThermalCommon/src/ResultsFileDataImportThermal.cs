/*
 * Supplies thermal-range results handling to the shared import path: it builds calculators over a
 * results matrix, gives an empty default sample, and reads samples back from a binary stream.
 */
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalCommon
{
	public class ResultsFileDataImportThermal : ResultsFileDataImport
	{
		public ResultsFileDataImportThermal( InstrumentType type, short objectTypeId )
		: base( InstrumentRange.Thermal, type, objectTypeId )
		{
		}

		public override ResultsMatrixCalculator CreateCalculator( ResultsMatrix matrix )
		{
			// The calculator is created while holding the lock on Key.
			lock ( Key )
			{
				CheckParameter.ForNull( matrix );

				return new ResultsMatrixCalculatorThermal( matrix, true );
			}
		}

		public override Sample GetDefaultSample() =>
			new SampleThermal();

		protected override Sample LoadSample( short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o )
		{
			// The id is checked against 12368 before anything is read from the stream.
			CheckParameter.ForEquality( objectTypeId, 12368, null );

			var result = new SampleThermal();
			// The new sample fills itself from the reader, with log and o passed through
			// unchanged.
			result.Read( reader, log, o );
			return result;
		}
	}
}
