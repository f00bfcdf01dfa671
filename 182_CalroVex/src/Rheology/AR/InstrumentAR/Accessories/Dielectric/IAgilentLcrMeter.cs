using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric {
	/// <summary>
	/// This interface is used when we wish to disconnect from the Agilent LCR meter,
	/// but ensure it is closed when we are done.
	/// </summary>
	internal interface IAgilentLcrMeter : ILcrMeter {
		/// <summary>
		/// The closeDown argument is passed by the caller on every disconnect.
		/// </summary>
		void Disconnect(bool closeDown);
	}
}
