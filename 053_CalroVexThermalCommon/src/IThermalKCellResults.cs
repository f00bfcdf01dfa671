using System.IO;

namespace CalroVex.ThermalCommon
{
	/// <summary>
	/// Writes the cell constant results of a thermal sample.
	/// </summary>
	public interface IThermalKCellResults
	{
		/// <summary>
		/// Writes the cell constant of the given sample to the writer.
		/// </summary>
		/// <param name="writer">writer to write to</param>
		/// <param name="sample">sample whose cell constant is written</param>
		void WriteKCell(TextWriter writer, SampleThermal sample);
	}
}
