/*
 * Pairs a read-only list of scalar identifiers with an exclusive flag as an immutable value. A
 * shared Empty instance stands for the case with no alternatives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public struct AlternativeScalarsDefinition
	{
        private readonly ReadOnlyCollection<Guid> _alternativeScalars;
        private readonly bool _exclusive;

        public AlternativeScalarsDefinition(ReadOnlyCollection<Guid> alternativeScalars, bool exclusive)
        {
            _alternativeScalars = alternativeScalars;
            _exclusive = exclusive;
        }

        public ReadOnlyCollection<Guid> AlternativeScalars
        {
            get { return _alternativeScalars; }
        }

        public bool Exclusive
        {
            get { return _exclusive; }
        }

        /// <summary>
        /// Empty wraps an empty list rather than null, so AlternativeScalars can be enumerated
        /// without a null check; default(AlternativeScalarsDefinition) holds a null collection
        /// instead.
        /// </summary>
        public static readonly AlternativeScalarsDefinition Empty = new AlternativeScalarsDefinition(new ReadOnlyCollection<Guid>(new List<Guid>()), false);
	}
}
