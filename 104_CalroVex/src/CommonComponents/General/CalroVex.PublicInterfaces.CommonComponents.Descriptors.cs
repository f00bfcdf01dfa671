/*
 * Gives the byte widths of value types, as integers via a cast.
 */
namespace CalroVex.CommonComponents.General
{
	public enum ValueTypeSize
	{
		GuidBytes = 16,

		Int32Bytes = 4,

		Int16Bytes = 2,

		BoolBytes = 1
	}
}
