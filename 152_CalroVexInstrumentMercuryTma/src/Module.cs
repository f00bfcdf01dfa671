/*
 * Defines a module type, derived from the shared Prism utility base, whose initialization does no
 * work.
 */
namespace CalroVex.InstrumentMercuryTma
{
	using CalroVex.Common.PrismUtility;

	using Thermal.Mercury.InstrumentMercuryTypes;
	using Thermal.Mercury.InstrumentSupport;

	class Module : global::CalroVex.Common.PrismUtility.Module
	{
		public override void Initialize() { }

	}
}
