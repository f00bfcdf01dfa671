using Immutable2;

namespace CalroVex.Common.DataExportSchema {
	/// <summary>
	/// This class contains Keys and Fields that are associated with the top level 
	/// element: ProcedureConfiguration
	/// </summary>
	public static class ProcedureConfiguration {

		/// <summary>
		/// Namespace in which the associated Immutable.Core entities are contained.
		/// </summary>
		public const string Namespace = "ProcedureConfiguration";

		/// <summary>
		/// MATERIALS:  IConfigurationNode
		/// The instrument configuration information for this procedure.
		/// </summary>
		public static readonly Keyword InstrumentConfigurations =
			Keyword.Intern(Namespace, "InstrumentConfigurations");

	}
}
