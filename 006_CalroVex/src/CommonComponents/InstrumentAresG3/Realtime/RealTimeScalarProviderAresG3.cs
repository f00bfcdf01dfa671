/*
 * Adapts AresG3RealTimeParameters to IScalarViewProviderEx, so a scalar view reads the current
 * real-time values and reads or changes the visible list through the parameters for their
 * LastProcType. The available list is supplied by the caller, while defaults and alternatives are
 * always empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    public class RealTimeScalarProviderAresG3 : IScalarViewProviderEx
    {
        /// <summary>
        /// Null until SetAvailableScalars is called; AvailableScalars then returns null.
        /// </summary>
        private List<Guid> availableScalars = null;

        public RealTimeScalarProviderAresG3(AresG3RealTimeParameters parameters)
        {
            this.Parameters = parameters;
        }

        private AresG3RealTimeParameters Parameters { get; set; }

        public ScalarBucket Scalars
        {
            get { return this.Parameters.RealTimeScalars(); }
        }

        public ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // A null list from the parameters becomes an empty collection, so callers never
                // get null here.
                var visibleVars = this.Parameters.GetVisibleVariables(this.Parameters.LastProcType);
                return visibleVars != null ? new ReadOnlyCollection<Guid>(visibleVars) : new ReadOnlyCollection<Guid>(new List<Guid>());
            }
            set
            {
                // Copies the incoming collection, so later changes to the caller's collection do
                // not reach the stored list.
                this.Parameters.SetVisibleVariables(this.Parameters.LastProcType, new List<Guid>(value));
            }
        }

        public ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get { return new ReadOnlyCollection<Guid>(new List<Guid>()); }
        }

        public bool CanChangeSelection
        {
            get { return true; }
        }

        /// <summary>
        /// Caller must call SetAvailableScalars first.
        /// </summary>
        public ReadOnlyCollection<Guid> AvailableScalars
        {
            get
            {
                return availableScalars == null ? null : new ReadOnlyCollection<Guid>(availableScalars);
            }
        }

        public void SetAvailableScalars(IEnumerable<Guid> availScalars)
        {
            // Copies the sequence, so the caller may change its source afterwards.
            availableScalars = new List<Guid>(availScalars);
        }

        public ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                // Always empty: this provider offers no alternative scalars.
                List<AlternativeScalarsDefinition> alternatives = new List<AlternativeScalarsDefinition>();

                return new ReadOnlyCollection<AlternativeScalarsDefinition>(alternatives);
            }
        }
    }
}
