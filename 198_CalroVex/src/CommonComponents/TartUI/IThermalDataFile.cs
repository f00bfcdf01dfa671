/*
 * Declares what a thermal data file object exposes: positions and length as long values, column
 * and point counts, state flags, header text and a string-keyed parameter map. Its methods detect
 * a file's instrument type, load a file whole or header only, read a header into a dictionary,
 * refresh, clear, and take variables from another instance. The interface carries no logic of its
 * own.
 */
namespace CalroVex.CommonComponents.TartUI
{
	public interface IThermalDataFile {
		long AnalysisBlockPosition { get; }
		long BinaryDataPosition { get; }
		long DataFileLength { get; }
		string DataFileName { get; }
		string DataHeader { get; set; }
		bool HasMethodLog { get; }
		bool HasSavedAnalysis { get; }
		CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType InstType { get; }
		bool IsBlankSample { get; }
		bool IsFileActive { get; }
		bool IsClosed { get; }
		bool IsRejected { get; }
		bool IsReceiving { get; }
		bool IsNGFile { get; }
		bool IsQSFile { get; }
		bool IsThermalFile { get; }
		string Language { get; }
		long MethodLogPosition { get; }
		int MethodLogRecordSize { get; }
		int NumOfColumns { get; }
		int NumOfDataPoints { get; }
		System.Collections.Generic.Dictionary<string, string> Parameters { get; }
		object Procedure { get; }

		/// <summary>
		/// Determines the instrument type of the given file.
		/// </summary>
		CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType GetFileInstrumentType( string fileName, out bool isTriosFormat );
		void SetNGVariables( IThermalDataFile resultsDoc );
		void Clear();
		void RefreshDataFileInfo();
		System.Collections.Generic.Dictionary<string, string> LoadDataFileHeader( string fileName );
		void LoadDataFile( string fileName, bool headerOnly );
		string GetQSStyleHeader();
	}

}
