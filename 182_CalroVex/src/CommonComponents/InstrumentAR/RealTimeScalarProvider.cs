using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// Implementation of IScalarViewProvider.
	/// </summary>
	class RealTimeScalarProvider : IScalarViewProvider
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parameters"> Experiment parameters.</param>
		public RealTimeScalarProvider(ArRealTimeParameters parameters)
		{
			Parameters = parameters;
		}
		#endregion

		#region IScalarViewProvider Implementation

		/// <summary>
		/// Gets the real time scalars
		/// </summary>
		public ScalarBucket Scalars
		{
			get { return Parameters.RealTimeScalars(); }
		}

		/// <summary>
		/// Gets/sets visible scalars for the instrument type
		/// </summary>
		public ReadOnlyCollection<System.Guid> VisibleScalars
		{
			get 
			{
				List<System.Guid> list = Parameters.GetProcedureVisibleVariables();
				// A null list from the parameters is returned as an empty collection, so callers
				// never get null here.
				return list != null ? new ReadOnlyCollection<System.Guid>(list) : new ReadOnlyCollection<System.Guid>(new List<System.Guid>()); 
			}
			set
			{
				// The incoming collection is copied, so later changes to the caller's collection
				// do not reach the parameters.
				Parameters.SetProcedureVisibleVariables(new List<System.Guid>(value));
			}
		}
		/// <summary>
		/// No scalars are visible by default.
		/// </summary>
		public ReadOnlyCollection<System.Guid> DefaultVisibleScalars
		{
			get { return new ReadOnlyCollection<System.Guid>(new List<System.Guid>()); }
		}

		/// <summary>
		/// Gets a value indicating if the instrument supports selecting the available scalars
		/// </summary>
		public bool CanChangeSelection
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a list of the scalars that are available
		/// </summary>
		public ReadOnlyCollection<System.Guid> AvailableScalars
		{
			get 
			{
				if (Parameters != null)
				{
					// Unlike the other members, this one tolerates null parameters and then
					// returns null.
					return Parameters.AvailableScalars;
				}
				return null;
			}
		}

		public ReadOnlyCollection<AlternativeScalarsDefinition> AlternativeScalars
		{
			get
			{
				// Each group lists scalars that can stand in for one another in the view, such as
				// torque or stress.
				List<AlternativeScalarsDefinition> alternatives = new List<AlternativeScalarsDefinition>();
				List<System.Guid> scalars = new List<System.Guid> { ARScalarIds.ARTorque, ARScalarIds.ARStress };
				alternatives.Add(new AlternativeScalarsDefinition(new ReadOnlyCollection<System.Guid>(scalars), true));
				scalars = new List<System.Guid> { ARScalarIds.ARDisplacement, ARScalarIds.ARStrain, ARScalarIds.ARStrainPercent };
				alternatives.Add(new AlternativeScalarsDefinition(new ReadOnlyCollection<System.Guid>(scalars), true));
				scalars = new List<System.Guid> { ARScalarIds.ARVelocity, ARScalarIds.ARShearRate };
				alternatives.Add(new AlternativeScalarsDefinition(new ReadOnlyCollection<System.Guid>(scalars), true));
				ArInstrument inst = Parameters.Instr as ArInstrument;
				// The normal force group is offered only when the instrument has a normal force
				// transducer, giving three groups otherwise and four with it.
				if (inst != null && inst.HasNormalForceTransducer)
				{
					scalars = new List<System.Guid> { ARScalarIds.NormalForce, ARScalarIds.NormalStress };
					alternatives.Add(new AlternativeScalarsDefinition(new ReadOnlyCollection<System.Guid>(scalars), true));
				}
				return new ReadOnlyCollection<AlternativeScalarsDefinition>(alternatives);
			}
		}
		#endregion

		#region Properties
		private ArRealTimeParameters Parameters { get; set; }
		#endregion
	}
}
