/*
 * Returns signal selections as integer lists: basic and extended sets, their modulated variants,
 * and the default set for a given procedure type.
 */
using System.Collections.Generic;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
	public interface ICortexSignalSelection
	{
		List<int> GetModulatedBasicSignals();
		List<int> GetModulatedExtendedSignals();
		List<int> GetBasicSignals();
		List<int> GetExtendedSignals();
		List<int> GetDefaultProcedureSignals(MercuryProcedureType type);
	}
}
