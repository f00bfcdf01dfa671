using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Application interface which provides access to instrument information and the creation of offline instruments 
	/// </summary>
	public interface IAppInstruments
	{
		/// <summary>
		/// Gets the startup parameters
		/// </summary>
		/// <value>The startup parameters base.</value>
		StartupParametersBase StartupParametersBase { get; }

		/// <summary>
		/// Gets the offline instrument for the specified <paramref name="type"/>. If the offline instrument has already been created it returns that object;
		/// otherwise, it creates a new object of the specified <paramref name="type"/>.
		/// </summary>
		/// <param name="type">The type of offline instrument needed.</param>
		/// <returns>The offline instrument for the specified type.</returns>
		IInstrument GetOfflineInstrument(InstrumentType type);

		/// <summary>
		/// Disposes any offline instruments that may exist.
		/// </summary>
		void DisposeOfflineInstruments();

		/// <summary>
		/// Clears the instrument information caches.
		/// </summary>
		/// <param name="clearAccessedData">Whether or not to clear the captured data for the instrument used during the
		/// current application session.</param>
		void ClearInstInfoCaches(bool clearAccessedData);
	}
}
