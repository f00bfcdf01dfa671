/*
 * Lists layout ids, with their names in a separate out list, either by instrument and procedure
 * codes or by variable ids. It also checks whether a layout can be made and creates a
 * GraphLayoutDefinition by id.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis
{
	public interface IGraphLayoutFactory
	{
		List<Guid> AvailableGraphLayouts ( int instrumentRange, int instrumentType, int procedureType, out List<String> names );
		List<Guid> AvailableGraphLayouts ( List<Guid> variableIds, out List<String> names );

		bool CanCreateGraphLayout ( Guid id );
		GraphLayoutDefinition CreateGraphLayout ( Guid id );
	}
}
