/*
 * Chooses how an IConverter call treats a value: Normal, Inverse or Relative.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public enum ConversionType
	{
		Normal = 0,
		Inverse = 1,
		Relative = 2,
	}
}
