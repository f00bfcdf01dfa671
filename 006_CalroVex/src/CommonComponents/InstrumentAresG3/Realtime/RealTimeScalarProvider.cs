using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Results = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
	/// <summary>
	/// RealTimeScalarProvider provides real-time scalars, available scalars, visible scalars
	///     and AlterNative scalars (not used in this case).
	/// </summary>
	public class RealTimeScalarProvider : IScalarViewProviderEx
	{
		#region Constructors

		#region Constructor

		/// <summary>
		///  RealTimeScalarProvider constructor.    
		/// </summary>
		/// <param name="parameters"></param>
		public RealTimeScalarProvider(TartRealTimeParameters parameters)
		{
			// The provider holds no scalars of its own; every member reads or writes through these
			// parameters.
			Parameters = parameters;
		}

		#endregion

		#endregion

		#region Properties

		#region Parameters

		/// <summary>
		/// Gets property as type TartRealTimeParameters
		/// </summary>
		private TartRealTimeParameters Parameters
		{
			get;
			set;
		}

		#endregion

		#region Scalars

		/// <summary>
		/// Gets RealTime Scalar property
		/// </summary>
		public General.ScalarBucket Scalars => Parameters.RealTimeScalars();

		#endregion

		#region VisibleScalars

		/// <summary>
		///  Gets or Sets VisibleScalar property
		/// </summary>
        public ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // A null list from the parameters is returned as an empty collection, so callers
                // never see null here.
                List<Guid> visibles = Parameters.GetVisibleVariables(Results.ProcedureType.NotApplicable);
                return visibles != null
                    ? new ReadOnlyCollection<Guid>(visibles)
                    : new ReadOnlyCollection<Guid>(new List<Guid>());
            }

            // The incoming sequence is copied into a new list, so later changes to the caller's
            // collection do not reach the stored selection. A null value throws from the List
            // constructor.
            set => Parameters.SetVisibleVariables(Results.ProcedureType.NotApplicable, new List<Guid>(value));
        }

        #endregion

        #region DefaultVisibleScalars

        /// <summary>
        /// Gets default visible scalars property
        /// </summary>
		public ReadOnlyCollection<Guid> DefaultVisibleScalars => new ReadOnlyCollection<Guid>(new List<Guid>());

		#endregion

		#region CanChangeSelection

		/// <summary>
		/// Returns true
		/// </summary>
		public bool CanChangeSelection => true;

		#endregion

		#region AvailableScalars

		/// <summary>
		/// Gets AvailableScalar property
		/// </summary>
		public ReadOnlyCollection<Guid> AvailableScalars => availableScalars == null ? null : new ReadOnlyCollection<Guid>(availableScalars);
        
        /// <summary>
        /// Sets availableScalars with a new list
        /// </summary>
        /// <param name="availScalars"></param>
        public void SetAvailableScalars(IEnumerable<Guid> availScalars)
        {
            // Copies the sequence, so the caller may reuse or change it afterwards. A null
            // argument throws from the List constructor.
            availableScalars = new List<Guid>(availScalars);
        }
        
        /// <summary>
        /// Stays null until SetAvailableScalars is called, and AvailableScalars then returns null
        /// rather than an empty collection.
        /// </summary>
        private List<Guid> availableScalars = null;

		#endregion

		#region AlternativeScalars

		/// <summary>
		/// Gets AlternativeScalar property
		/// </summary>
        public ReadOnlyCollection<Results.AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                // A fresh empty list on every read; this provider offers no alternative scalars.
                var alternativeScalars = new List<Results.AlternativeScalarsDefinition>();
                return new ReadOnlyCollection<Results.AlternativeScalarsDefinition>(
                    alternativeScalars);
            }
        }

        #endregion

        #endregion
    }
}
