using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using System;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// This is an abstraction of how to load different types of results files.
	/// e.g. loading sections, loading data, looking up serizialized types, etc.
	/// </summary>
	public interface IResultsFileLoader
	{
		/// <summary>
		/// log receives serialization messages; LoadProgressChanged reports progress while loading.
		/// </summary>
		IResultsFile LoadResultsFile(string filename, IFastSerializationLog log);

		event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;
	}
}
