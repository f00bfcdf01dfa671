/*
 * Three enums for temperature correction mode, device set and table revision, each numbered from
 * zero.
 */
namespace CalroVex.CommonComponents.TartUI
{
	public enum TempCorrModeType {
		Invalid, Legacy, Enhanced
	}

	public enum TempDeviceSet {
		FCO, Peltier, EHP, Bath, APS, RSAImmersion, Spares
	}

	public enum TempTableRev2Type {
		Tbl01, Tbl02, Tbl03, Tbl04, Tbl05, Tbl06, Tbl07, Tbl08,
		Tbl09, Tbl10, Tbl11, Tbl12, Tbl13, Tbl14, Tbl15
	}
}
