using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// Geometries of Orchestrator results. Orchestrator files come from ARES instruments, so the
	/// ARES geometries are used: Create(objectTypeId) reads back a saved geometry, and
	/// BuildOrcheGeom makes the geometry of an import.
	/// </summary>
	public class OrcheGeometryFactory : GeometryAresG3Factory
	{
		/// <summary>
		/// Orchestrator geometry number to geometry type. The Orchestrator geometry numbers are not
		/// held anywhere in this program, so the table has no entries yet and every import gets a
		/// manual geometry.
		/// </summary>
		private static readonly Dictionary<Int32, GeometryType> geomTypes = new Dictionary<Int32, GeometryType>();

		/// <summary>
		/// gparm holds the Orchestrator geometry parameters; their layout is not known here, so the
		/// geometry keeps its default dimensions.
		/// </summary>
		public static IGeometry BuildOrcheGeom(Int32 iGeom, float[] gparm)
		{
			GeometryType type;
			if (!geomTypes.TryGetValue(iGeom, out type))
				type = GeometryType.Manual;
			return new OrcheGeometryFactory().Create(type, InstrumentType.Orche);
		}
	}
}
