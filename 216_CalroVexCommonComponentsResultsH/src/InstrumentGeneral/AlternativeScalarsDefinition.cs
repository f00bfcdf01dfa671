/*
 * Immutable pairing of a read-only list of scalar ids with an exclusive flag, as returned through
 * LastPointScalarProviderBase.AlternativeScalars.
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

        public ReadOnlyCollection<Guid> AlternativeScalars => _alternativeScalars;

        public bool Exclusive => _exclusive;

        /// <summary>
        /// default(AlternativeScalarsDefinition) has a null AlternativeScalars, whereas Empty holds
        /// a non-null empty list with Exclusive false, so prefer Empty when no alternatives exist.
        /// </summary>
        public static readonly AlternativeScalarsDefinition Empty = new AlternativeScalarsDefinition(new ReadOnlyCollection<Guid>(new List<Guid>()), false);
    }
}
