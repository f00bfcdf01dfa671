using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Used with CommonStep. Extended interface to defined specific for AR.
	/// </summary>
	internal interface IRunTrailItem
	{
		/// <summary>
		/// Gets the type of the procedure associated with the matrix or step matrix. This can be none for the
		/// abstract group step and other steps which have no meaningful test associated.
		/// </summary>
		/// <value>The type of the procedure.</value>
		ProcedureType ProcedureType { get; }

		/// <summary>
		/// Gets type of the ramp.
		/// </summary>
		/// <value>The type of the ramp.</value>
		int RampType { get; }

		/// <summary>
		/// Gets type of the accessory.
		/// </summary>
		int AccessoryType { get; }

		/// <summary>
		///	Gets or sets a value indicating whether this <see cref="IRunTrailItem"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		bool Enabled { get; set; }

		/// <summary>
		/// Adds the variables if required.
		/// </summary>
		/// <param name="zone">The zone.</param>
		/// <param name="procedureStep">The procedure step.</param>
		/// <returns><c>true</c> if the zone has changed, <c>false</c> if no change required.</returns>
		bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep);

		/// <summary>
		/// Get a list of DataConfigurationToVariable which define additional values that should be added to zone.
		/// DataConfigurationToVariable contains:
		///		- Width in bits
		///		- Signed or Unsigned flag
		///		- Alias
		///		- Units
		///		The list is ordered to be consturcted based on data flags passed in.
		/// </summary>
		/// <param name="dataFlags">Data flags are prefixed with common step.</param>
		/// <param name="step">Optional procedural step. If this is null then a result perspective is
		/// assumed and the ScalarBucket should not be queried.</param>
		/// <returns>List of <see cref="DataConfigurationToVariable"/>.</returns>
		List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step);

		/// <summary>
		/// Called before the step has execute. Base method does nothing.
		/// </summary>
		/// <param name="step">The step.</param>
		/// <returns>Result of action. If not ActualCommsError.OK then process will abort.</returns>
		ActualCommsError BeforeStep(ProcedureStep step);

		/// <summary>
		/// Called after the step has execute. Intended to be used to restore any changes done in
		/// BeforeStep().
		/// </summary>
		/// <param name="step">The step.</param>
		/// <returns>Result of action. If not ActualCommsError.OK then process will abort.</returns>
		ActualCommsError AfterStep(ProcedureStep step);

		/// <summary>
		/// Called after the complete procedure is run. Base method does nothing.
		/// </summary>
		/// <param name="procedure">The procedure.</param>
		/// <returns>Result of action. If not ActualCommsError.OK then process will abort.</returns>
		ActualCommsError AfterExperiement(IProcedure procedure);
	}
}
