/*
 * Presents the current-point bucket of a TartRealTimeParameters as a fixed scalar view: the
 * visible scalars come from the Calibration procedure's visible variables, the selection cannot be
 * changed, and no available or alternative scalars are offered. Defaults and setting the visible
 * list throw NotSupportedException.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.General;
    using System.Collections.ObjectModel;

    class CurrentPointScalarProvider : IScalarViewProvider
    {
        public CurrentPointScalarProvider(TartRealTimeParameters parameters)
        {
            this.Parameters = parameters;
        }

        private TartRealTimeParameters Parameters { get; set; }

        public ScalarBucket Scalars
        {
            get { return Parameters.CurrentPointBucket; }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // Calibration is used here rather than Standard; a null result becomes an empty
                // read-only list.
                List<Guid> visibles = Parameters.GetVisibleVariables(ProcedureType.Calibration);

                if (visibles != null)
                {
                    return new ReadOnlyCollection<Guid>(visibles);
                }
                else
                    return new ReadOnlyCollection<Guid>(new List<Guid>());
            }
            set
            {
                // Visible scalars come only from Parameters, so assignment always throws.
                throw new NotSupportedException();
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            get { throw new NotSupportedException(); }
        }

        public bool CanChangeSelection
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty list.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> AvailableScalars
        {
            get { return null; }
        }


        public System.Collections.ObjectModel.ReadOnlyCollection<AlternativeScalarsDefinition>
            AlternativeScalars
        {
            get
            {
                // A new empty collection is built on every read.
                List<AlternativeScalarsDefinition> alternatives = new List<AlternativeScalarsDefinition>();
                return new System.Collections.ObjectModel.ReadOnlyCollection<AlternativeScalarsDefinition>(alternatives);
            }
        }
    }
}
