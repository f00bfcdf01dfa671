/*
 * A callback type that takes a variable index and a point number and returns nothing.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public delegate void ForwardCalculation(int variableIndex, int pointNumber);
}
