namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// Describes an object which can create Calculator objects for a zone.  Calcualtors are separated from
    /// zones and the actual matrix for a number of reasons, including that this promotes safer copy constructors and
	/// assignment operators, allows matrices the flexibility to configure their initial calculations as the instrument
	/// demands, and allows the infrastructure to support upgrading an existing instrument to use a new calculator.
	/// </summary>
	public interface IResultsMatrixCalculatorFactory
	{
        /// <summary>
        /// Creates a calculator for a given matrix.  Does not associate the calculator with the matrix or
        /// assign it to a matrix.
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
		ResultsMatrixCalculator CreateCalculator ( ResultsMatrix matrix );
	}

}
