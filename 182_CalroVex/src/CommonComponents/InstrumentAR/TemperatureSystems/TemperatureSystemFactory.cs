/*
 * Maps a TemperatureSystem value to a new ITemperatureSystem object, and uses the detection flag
 * for one case only.
 */
namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
	public static class TemperatureSystemFactory
	{
		public static ITemperatureSystem CreateTemperatureSystem(TemperatureSystem type, bool ospDetected)
		{
			switch (type)
			{
				case TemperatureSystem.Peltier: return new Peltier();
				// These three values share HeatedPlates, which is given the enum value.
				case TemperatureSystem.Upp:
				case TemperatureSystem.Uhp:
				case TemperatureSystem.Ehp: return new HeatedPlates(type);
				case TemperatureSystem.OvenPlateMode: return new OvenPlate();
				// True gives OvenOsp and false gives OvenSolidSample; the casts give both branches
				// one type.
				case TemperatureSystem.OvenSolidSampleMode: return ospDetected ? new OvenOsp() as ITemperatureSystem : new OvenSolidSample() as ITemperatureSystem;
				case TemperatureSystem.StarchCell: return new StarchCellTemperatureSystem();
				case TemperatureSystem.PeltierConcentricCylinders: return new PeltierConcentricCylinders();
				case TemperatureSystem.Magneto: return new MagnetoRheologyTemperatureSystem();
				// Any unlisted value falls back here instead of throwing.
				default: return new OtherTemperatureSystem();
			}
		}
	}
}
