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
    public interface IResultsZoneMain : ICloneable, 
                                        General.IDeepCopyableFrom,
                                        General.FastSerialization.IVeryFastSerializable, 
                                        General.IHasScalars,
                                        General.ITransactionable,
                                        IDisposable
	{

		//---------------------------------------------------------
		// Queries global to the zone as a whole.

		/// <summary>
        /// Id of this Zone in the Experiment.
		/// </summary>
		Guid Id { get; set; }

		/// <summary>
        /// This zone's data values.
		/// </summary>
		ResultsMatrix Matrix { get ; }

        /// <summary>
        /// Owning file of this zone so we can traverse physically through the file without the current view knowing,
        /// say for example to find the prior zone for a mod-six.
        /// </summary>
        ResultsFile File { get; }

        #region Summary strings

		/// <summary>
		/// Renaming a zone is reported through ResultsZoneEventType.NameChanged.
		/// </summary>
		string Name { get; set; }

		#endregion

		#region Local properties
		/// <summary>
		/// Procedure type of the step that produced the zone.
		/// </summary>
		InstrumentGeneral.ProcedureType ProcedureType { get; set; }

		/// <summary>
		/// Stored as a plain int so each instrument family can use its own ramp enumeration, such
		/// as DSCModulatedRampType.
		/// </summary>
		int RampType { get; set; }

		/// <summary>
		/// Position of the step within the procedure that produced this zone.
		/// </summary>
		int StepIndex { get; set; }
		#endregion
	}
}
