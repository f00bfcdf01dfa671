using System;
using General=CalroVex.CommonComponents.General;
using InstrumentGeneral=CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// General information about a zone and its results matrix and procedure.  Attachments are held here
	/// as well as calculator for a zone so that they will be copied over if and only if the zone is
	/// copied over.
	/// </summary>
	public interface IResultsZoneEx : IAttachableTo, General.ICommentable,
                                      InstrumentGeneral.IHasInstrumentEvents, IResultsMatrixCalculatorFactory,
                                      General.ISummaryScalars
	{
		#region Other local properties
		/// <summary>
		/// Id of the procedure step that produced this zone.
		/// </summary>
		Guid ProcedureStepId { get; set; }
		/// <summary>
		/// Marks zones meant for analysis.
		/// </summary>
		bool ForAnalysis { get ; set ; }
		/// <summary>
		/// When true, the zone uses a generic calculator instead of the instrument's own.
		/// </summary>
		bool UseGenericCalculator {  get; set; }
		/// <summary>
		/// The factory that creates this zone's calculator.
		/// </summary>
		IResultsMatrixCalculatorFactory CalculatorFactory { get; }
		/// <summary>
		/// Whether the zone may be deleted.
		/// </summary>
		bool CanDelete { get; set; }
		#endregion

	}
}
