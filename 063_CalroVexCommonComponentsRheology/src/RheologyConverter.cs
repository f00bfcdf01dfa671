using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral
{
	// WARNING ***WARNING Do not add an assert to for GUID equality checks in this(/these) function(s)
	// There is real difficulty creating a general assert. Increases code complexity.
	// For more information take a look at the source of this function as well as one of the 
	// standard ato datatype conversions, such as
	// ThermalComponents.ThermalGeneral.ConvertToDataType(.), 
	// TGAComponents.TGAConvert.ConertToDataVar(.),... that use atos instead
    // public is used in the following class for RheometerApp.
	public class RheologyConverter
	{
		/// <summary>
		/// Maps a procedure type, plus a ramp subtype where one applies, to the data type Guid.
		/// rampType is read only for StepRamp and OtherRamp and is ignored otherwise.
		/// </summary>
		public virtual Guid ConvertToDataType( ProcedureType procedureType, int rampType)
		{
			// Result for any procedure or ramp combination that has no case below.
			Guid dataVar = RheologyDataTypes.Unknown;

			switch(procedureType)
			{
				case ProcedureType.Oscillation:
					dataVar = RheologyDataTypes.OscillationShear;
					break;
					
				case ProcedureType.Flow:
					dataVar = RheologyDataTypes.Flow;
					break;

				case ProcedureType.StepRamp:
					// Casting an int to an enum does no range check, so an unlisted value reaches
					// the inner switch and leaves the result Unknown.
					StepRampType type =  (StepRampType)rampType;
					switch (type)
					{
						case StepRampType.Creep: dataVar = RheologyDataTypes.Creep; break;
						case StepRampType.StressRelaxation:	dataVar = RheologyDataTypes.StressRelaxation; break;
						case StepRampType.StressGrowth:	dataVar = RheologyDataTypes.StressGrowth; break;
					}
					break;

				case ProcedureType.OtherRamp:					
					// rampType is read as a different enum here, so the same int means different
					// things under StepRamp and OtherRamp.
					OtherRampType type2 =  (OtherRampType)rampType;
					switch (type2)
					{
						case OtherRampType.Axial: dataVar = RheologyDataTypes.Axial; break;
						case OtherRampType.Extensional: dataVar = RheologyDataTypes.Extensional; break;
					}
					break;
					
			}

			return dataVar;
		}

	}
}
