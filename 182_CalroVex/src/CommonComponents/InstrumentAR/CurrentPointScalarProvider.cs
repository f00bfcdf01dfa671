/*
 * Exposes the real-time parameters' current-point scalar bucket to a scalar view with a fixed
 * selection. Visible variables come from the parameters' list for manual segments. Choosing is not
 * allowed, so the visible-list setter and the default list throw NotSupportedException. There are
 * no available scalars and no alternative sets.
 */
using System;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class CurrentPointScalarProvider : IScalarViewProvider
    {
        public CurrentPointScalarProvider(ArRealTimeParameters parameters)
        {
            Parameters = parameters;
        }

        private ArRealTimeParameters Parameters
        {
            get;
            set;
        }

        public ScalarBucket Scalars
        {
            // The bucket is read from Parameters on every access rather than cached here.
            get { return Parameters.CurrentPointBucket; }
        }

        public ReadOnlyCollection<Guid> VisibleScalars
        {
            get { 
                // A null result is swapped for an empty collection below, so this getter never
                // returns null.
                var visibleVariables = Parameters.GetVisibleVariables(ProcedureType.ManualSegments);
                if (visibleVariables != null)
                {
                    return new ReadOnlyCollection<Guid>((visibleVariables));
                }
                else
                    return new ReadOnlyCollection<Guid>(new System.Collections.Generic.List<Guid>());
            }
            // The selection cannot be changed (CanChangeSelection is false).
            set { throw new NotSupportedException(); }
        }

        public ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get { throw new NotSupportedException(); }
        }

        public bool CanChangeSelection
        {
            get { return false; }
        }

        public ReadOnlyCollection<Guid> AvailableScalars
        {
            // Returns null rather than an empty collection, so callers must check for null before
            // using it.
            get { return null; }
        }

        public ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get 
            { 
                // A new empty list on each get, so no alternative scalar sets are ever offered.
                var alternativeScaleSets = new System.Collections.Generic.List<AlternativeScalarsDefinition>();
                return new ReadOnlyCollection<AlternativeScalarsDefinition>(alternativeScaleSets);
            }
        }
    }
}
