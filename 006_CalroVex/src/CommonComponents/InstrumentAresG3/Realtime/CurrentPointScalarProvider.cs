/*
 * Supplies the realtime scalar view for the current data point. Values come from the parameters'
 * current-point bucket, and the visible list comes from the parameters' visible variables for the
 * DMA realtime procedure. The selection is fixed: it cannot be changed, set or reset to defaults,
 * and no alternatives are offered.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    internal class CurrentPointScalarProvider : IScalarViewProvider
    {
        public CurrentPointScalarProvider(TartRealTimeParameters parameters)
        {
            Parameters = parameters;
        }

        private TartRealTimeParameters Parameters { get; set; }

        public ScalarBucket Scalars
        {
            get
            {
                return this.Parameters.CurrentPointBucket;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // A null list from the parameters becomes an empty read-only collection, so this
                // getter never returns null.
                List<Guid> variablesToRead = Parameters.GetVisibleVariables(ProcedureType.DMA_RealTimeProcedure);
                if (variablesToRead != null)
                    return new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(variablesToRead);
                return new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(new List<Guid>());
            }
            // Visibility is kept in the normal bucket settings, as in the ARES G2 provider.
            set { throw new NotSupportedException(); }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            // Reading the defaults throws NotSupportedException, since this provider keeps no
            // default set.
            get { throw new NotSupportedException(); }
        }

        public bool CanChangeSelection
        {
            get
            {
                return false;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> AvailableScalars
        {
            get
            {
                // Null, not an empty collection, is returned for the available set, so callers
                // must check for null before using it.
                return null;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get 
            {
                // The list is never filled, so each read returns a new empty read-only collection.
                List<AlternativeScalarsDefinition> alts = new List<AlternativeScalarsDefinition>();
                
                return new System.Collections.ObjectModel.ReadOnlyCollection<AlternativeScalarsDefinition>(alts);
            }
        }
    }
}
