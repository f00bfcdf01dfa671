using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// Loads the definitions an Orchestrator import needs once. Orchestrator files come from ARES
	/// instruments, so the ARES scalars and variables (and through them the rheology ones) are
	/// what the imported zones and geometry use.
	/// </summary>
	public sealed class OrcheInstrDefinitions
	{
		private static readonly OrcheInstrDefinitions instance = new OrcheInstrDefinitions();

		private OrcheInstrDefinitions()
		{
			TartInstrDefinitions.Instance.EnsureLoaded();
		}

		public static OrcheInstrDefinitions Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Only touches the static instance, so the definitions load once.
		/// </summary>
		public void EnsureLoaded()
		{
		}
	}
}
