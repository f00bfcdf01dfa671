/*
 * Exposes readable and writable double factors, addressed by integer index or by name.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public interface IConverterFactor
	{
		double this[int index]
		{
			get;
			set;
		}

		double this[string factorName]
		{
			get;
			set;
		}
	}
}
