/*
 * Exposes the real-time scalars of a TartRealTimeParameters to a scalar view. Scalars and the
 * visible list go through the parameters on every access, while the available list is a private
 * copy set by SetAvailableScalars. Default and alternative lists are always empty, and selection
 * can always change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalroVex.AresLink.TartDBWrapper;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    public class RealTimeScalarProvider : IScalarViewProvider
    {
        public RealTimeScalarProvider( TartRealTimeParameters parameters)
        {
            Parameters = parameters;
        }

        private TartRealTimeParameters Parameters
        {
            get; set;
        }

        public ScalarBucket Scalars
        {
            get
            {
                return Parameters.RealTimeScalars();
            }
        }

        public ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // A null list from the parameters is returned as an empty collection, so this
                // getter never returns null.
                List<Guid> visibleVariables = Parameters.GetVisibleVariables( ProcedureType.RealTime);
                return ( visibleVariables == null)
                    ? new ReadOnlyCollection<Guid>( new List<Guid>())
                    : new ReadOnlyCollection<Guid>( visibleVariables);
            }
            set
            {
                // The incoming collection is copied into a new List before it is stored.
                Parameters.SetVisibleVariables( ProcedureType.RealTime, new List<Guid>( value));
            }
        }

        public ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get
            {
                return new ReadOnlyCollection<Guid>( new List<Guid>());
            }
        }

        public bool CanChangeSelection
        {
            get
            {
                return true;
            }
        }

        private List<Guid> availableScalars = null;
        public ReadOnlyCollection<Guid> AvailableScalars
        {
            get
            {
		        // Returns null until SetAvailableScalars runs. After that, each read wraps the
		        // stored list in a fresh read-only view.
		        return (availableScalars == null) ? null : new ReadOnlyCollection<Guid>( availableScalars);
	        }
        }

        internal void SetAvailableScalars( List<Guid> availScalars)
        {
	        // Copies the argument, so later edits to the caller's list do not change what is
	        // offered.
	        availableScalars = new List<Guid>( availScalars);
	    }

        public ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                List<AlternativeScalarsDefinition> alternativeScalarsList = new List<AlternativeScalarsDefinition>();
                return new ReadOnlyCollection<AlternativeScalarsDefinition>( alternativeScalarsList);
            }
        }
    }
}
