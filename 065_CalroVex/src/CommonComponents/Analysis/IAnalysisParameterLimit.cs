/*
 * Limit contract: a settable Guid Id, a read-only StorageType, and RangeCheck overloads for
 * string, double and int values.
 */
using System;
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General.DataExport;

namespace CalroVex.CommonComponents.Analysis
{
	public interface IAnalysisParameterLimit
	{
		Guid Id { get; set; }
		ValueStorageType StorageType { get; }

		bool RangeCheck ( string s );
		/// <summary>
		/// A long argument binds to this overload, because C# converts long implicitly to double
		/// but not to int.
		/// </summary>
		bool RangeCheck ( double dVal );
		bool RangeCheck ( int iVal );
	}
}
