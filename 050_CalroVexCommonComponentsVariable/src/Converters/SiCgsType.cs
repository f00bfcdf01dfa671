/*
 * Names the two choices Si and Cgs, numbered 0 and 1.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public enum SiCgsType
	{
		Si = 0,
		Cgs = 1,
	}
}
