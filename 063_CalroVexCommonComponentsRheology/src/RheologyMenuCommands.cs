/*
 * String identifiers for geometry, manual-oscillation, clamp and directory commands; each is a
 * public const whose text equals its field name.
 */
namespace CalroVex.CommonComponents.RheologyGeneral
{
	public class RheologyMenuCommands
	{
        /// <summary>
        /// Every member is a const reached through the class name, so no instance is needed to use
        /// them.
        /// </summary>
        public RheologyMenuCommands()
		{
		}

		/// <summary>
		/// Const values are copied into each referencing assembly at compile time, so changing one
		/// means rebuilding those assemblies too.
		/// </summary>
		public const string GeometryNew = "GeometryNew";
		public const string GeometryDelete = "GeometryDelete";
		public const string GeometryOpen = "GeometryOpen";
		public const string GeometryClose = "GeometryClose";
		public const string GeometrySave = "GeometrySave";
		public const string GeometrySaveAs = "GeometrySaveAs";
		public const string GeometryView = "GeometryView";
		public const string GeometrySend = "GeometrySend";
		public const string GeometryShowCalibrations = "GeometryShowCalibrations";
		public const string GeometryActivate = "GeometryActivate";
		public const string ActivateGeometryFromList = "ActivateGeometryFromList";
		public const string ActiveGeometry = "ActiveGeometry";
        public const string RibbonGeometryView = "RibbonGeometryView";
        public const string RibbonGeometryNew = "RibbonGeometryNew";
        public const string WaitOverride = "WaitOverride";
		public const string StartManualOscillation = "StartManualOscillation";
		public const string EndManualOscillation = "EndManualOscillation";

        /// <summary>
        /// The clamp commands follow the same rule: each string matches its field name exactly.
        /// </summary>
        public const string ClampManager = "ClampManager";
        public const string ClampChange = "ClampChange";

        public const string ChangeGeometryDirectory = "ChangeGeometryDirectory";
	}
}
