/*
 * Picks the calculator factory for this zone's matrix: the zone itself when the generic calculator
 * flag is set, otherwise the owning file.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public partial class ResultsZone : IResultsZoneMain
	{
        public virtual IResultsMatrixCalculatorFactory CalculatorFactory
		{
			get
			{
				if (_useGenericCalculator)
				{
					return this;
				}
				else
				{
					// Returns null while no owning file has been set.
					return File;
				}
			}
		}

		public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			return new ResultsMatrixCalculator(matrix);
		}
	}
}
