/*
 * Relationship types are Guids: they can be tested for, looked up as an int index, or read back by
 * index. Related variables come back as lists of Guids.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableRelationships
	{
		bool HasRelationship( Guid relationshipType );

		bool HasAnyRelationship { get; }

		int GetVariableRelationshipIndex( Guid relationshipType );

		List<Guid> GetRelatedVariables();

		/// <summary>
		/// returns list of vars with that relationship
		/// </summary>
		/// <param name="relationshipType"></param>
		/// <returns></returns>
		List<Guid> GetRelatedVariables( Guid relationshipType );

		int RelationshipCount { get; }

		Guid GetRelationshipType( int index );

		string GetRelationshipSubType( Guid relationshipType );
	}
}
