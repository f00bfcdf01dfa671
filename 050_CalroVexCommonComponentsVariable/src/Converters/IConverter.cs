/*
 * Declares what a unit converter exposes: a Name and a Description, flags such as ShowToUser,
 * UsesExternalFactors and AddsOffset, and units addressed either by integer index or by a name
 * string. Every conversion call also takes a ConversionType. Scalar overloads return the converted
 * double. Array overloads return nothing and take the buffer together with a count of elements to
 * process. GetValueNames, GetValueDescriptions and Match tie unit names to the integer indices
 * that the other methods accept.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public interface IConverter
	{
		string Name { get; }

		string Description { get; }

		bool ShowToUser { get; }

		int MaximumIndex { get; }

		bool UsesExternalFactors { get; }

		double Convert( double value, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType );

		void Convert( double[] values, int count, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType );

		double ConvertToDisplay( double value, int displayIndex, ConversionType conversionType );

		double ConvertToDisplay( double value, string displayIndexName, ConversionType conversionType );

		void ConvertToDisplay( double[] values, int count, int displayIndex, ConversionType conversionType );

		void ConvertToDisplay( double[] values, int count, string displayIndexName, ConversionType conversionType );

		double ConvertFromDisplay( double value, int displayIndex, ConversionType conversionType );

		double ConvertFromDisplay( double value, string displayIndexName, ConversionType conversionType );

		void ConvertFromDisplay( double[] values, int count, int displayIndex, ConversionType conversionType );

		void ConvertFromDisplay( double[] values, int count, string displayIndexName, ConversionType conversionType );

		string GetValueDescription( int index );

		string[] GetValueDescriptions();

		int DefaultValueIndex { get; }

		string GetValueName( int index );

		string[] GetValueNames();

		int Match( string value );

		bool AddsOffset { get; }
	}
}
