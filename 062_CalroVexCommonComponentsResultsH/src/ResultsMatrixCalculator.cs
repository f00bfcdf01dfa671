using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using GraphAxisCategory = CalroVex.CommonComponents.Variables.Graph.GraphAxisDefaultsCollection;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// This class allows for client-supplied value providers to the results matrix.
	/// </summary>
	public class ResultsMatrixCalculator : IGraphLegendAndTextItems, IResultsMatrixCalculator, IDisposable
	{
		#region Reconciled with 11B69581-DFE4-43d7-BD2E-EA4EB675F524

		/// <summary>
		/// Calculations suspended state.
		/// </summary> 
		private bool _calculationsSuspended = false;
		/// <summary>
		/// Readonly collection of variable name to back-calculation name, to avoid recomputing these tags during validation
		/// </summary>
		readonly Dictionary<Guid, List<Guid>> _variablesAffectedBy;
		/// <summary>
		/// Readonly collection of variable name to source variable name, to avoid recomputing these tags during validation
		/// </summary>
		readonly Dictionary<Guid, List<Guid>> _variablesRequiredBy;
		/// <summary>
		/// Procedure Type
		/// </summary>
		protected InstrumentGeneral.ProcedureType ProcedureType = ProcedureType.Undefined;
		/// <summary>
		/// Ramp Type
		/// </summary>
		protected int RampType = 0;
		/// <summary>
		/// Calculations initialized flag
		/// </summary>
		private bool _calculationsInitialized;
		/// <summary>
		/// Public calculations initialized flag
		/// </summary>
		public bool CalculationsInitialized { get { return _calculationsInitialized; } }

		/// <summary>
		/// The results matrix being calculated.
		/// </summary>
		private ResultsMatrix _matrix;
		/// <summary>
		/// Client-supplied default graph variables.
		/// </summary>
		private GraphAxisDefaultsCollection _clientSuppliedGraphDefaults;
		/// <summary>
		/// Client-supplied default spreadsheet variables.
		/// </summary>
		private List<Guid> _clientSuppliedSpreadsheetDefaults;
		/// <summary>
		/// Whether the current change comes from the experiment.
		/// </summary>
		protected FromExperiment FromExperiment;
		/// <summary>
		/// The value being back-calculated from.
		/// </summary>
		protected ValueBase InputValue;
		/// <summary>
		/// Whether we are registered with the variables manager.
		/// </summary>
		private bool _monitoringVariablesManager;
		/// <summary>
		/// The last calculated value.
		/// </summary>
		private ValueBase _returnValue;
		/// <summary>
		/// Standard variables.
		/// </summary>
		protected List<Guid> StandardVariables;
		/// <summary>
		/// Standard variables initialized flag
		/// </summary>
		private bool _standardVariablesInitialized;
		/// <summary>
		/// Uneditable variables.
		/// </summary>
		protected List<Guid> UneditableVariables;
		/// <summary>
		/// Uneditable variables initialized flag
		/// </summary>
		private bool _uneditableVariablesInitialized;
		/// <summary>
		/// Disposed flag
		/// </summary>
		private bool _alreadyDisposed;

		/// <summary>
		/// Standard variables of step procedures.
		/// </summary>
		private readonly Guid[] _stepStandardVariables = new Guid[]
		{
			VariableConstants.Displacement,
			VariableConstants.Strain,
			VariableConstants.Velocity,
			VariableConstants.ShearRate,
			VariableConstants.Torque,
			VariableConstants.ShearStress,
			VariableConstants.TransientViscosity,
			VariableConstants.DynNormalMagDat,
			VariableConstants.NormalStress,
			VariableConstants.NormalStressCoefficient,
			VariableConstants.Gap,
			VariableConstants.Temperature,
			VariableConstants.ExperimentTimeSeconds,
			VariableConstants.ZoneTimeSeconds,
			VariableConstants.ExtensionalStrain,
			VariableConstants.ExtensionalStress
		};

		/// <summary>
		/// Standard variables of axial procedures.
		/// </summary>
		private readonly Guid[] _axialStandardVariables = new Guid[]
		{
			VariableConstants.ExtensionalStrain,
			VariableConstants.ExtensionalStress,
			VariableConstants.ExtensionalModulus,
			VariableConstants.Temperature,
			VariableConstants.ExperimentTimeSeconds,
			VariableConstants.ZoneTimeSeconds,
			VariableConstants.DeltaLength,
			VariableConstants.Gap
		};

		/// <summary>
		/// One reusable holder per storage type. RegisterResult and ValueChanged overwrite these in
		/// place instead of allocating per value.
		/// </summary>
		private readonly BoolValue _boolValue = new BoolValue();
		private readonly DateTimeValue _dateTimeValue = new DateTimeValue();
		private readonly DoubleValue _doubleValue = new DoubleValue();
		private readonly FloatValue _floatValue = new FloatValue();
		private readonly LongValue _longValue = new LongValue();
		private readonly DoubleValue _defaultReturnValue = new DoubleValue();
		private readonly GuidValue _guidValue = new GuidValue();
		private readonly IntValue _intValue = new IntValue();
		/// <summary>
		/// Objects we registered change notifications with.
		/// </summary>
		private readonly List<Guid> _objectsMonitored = new List<Guid>();
		private readonly ShortValue _shortValue = new ShortValue();
		private readonly StringValue _stringValue = new StringValue();
		/// <summary>
		/// Compiled user variables by id.
		/// </summary>
		private readonly Dictionary<Guid, UserDefinedVariableCompiled> _userVariables = new Dictionary<Guid, UserDefinedVariableCompiled>();
		/// <summary>
		/// Cached forward calculations by variable id.
		/// </summary>
		protected ResultsCalculationDictionary ForwardCalculations = new ResultsCalculationDictionary();
		/// <summary>
		/// Variables that, if edited, cause other variables to be back-calculated.
		/// </summary>
		protected readonly List<Guid> VariablesToBackCalculate = new List<Guid>();
		/// <summary>
		/// Cache of variables used in user-defined calculations.
		/// </summary>
		private readonly Dictionary<Guid, Variable> _variablesToCalculateUserDefinedValues = new Dictionary<Guid, Variable>();


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="matrix"></param>
		public ResultsMatrixCalculator( ResultsMatrix matrix )
		{
			// A matrix is required; every calculation reads and writes through it.
			CheckParameter.ForNull( matrix, null );
			_matrix						= matrix;
			// PopulateVariablesRequiredBy fills these two maps together. _variablesAffectedBy is
			// the inverse of _variablesRequiredBy.
			_variablesRequiredBy		= new Dictionary<Guid, List<Guid>>();
			_variablesAffectedBy		= new Dictionary<Guid, List<Guid>>();
		}

		/// <summary>
		/// Variables that cannot be calculated for this matrix.
		/// </summary>
		protected virtual List<Guid> UnsuitableCalculatedVariables
		{
			get
			{
				List<Guid> unsuitableVariables = new List<Guid>();
				// ClockTime is the file's run date plus elapsed seconds, so it cannot be offered
				// without the RunDateTime scalar.
				if ( _matrix.File == null || _matrix.File.ScalarPool == null || !_matrix.File.ScalarPool.ContainsScalar( ScalarIds.RunDateTime ) )
					unsuitableVariables.Add( VariableConstants.ClockTime );
				return unsuitableVariables;
			}
		}

		/// <summary>
		/// Preferred order of analysis models.
		/// </summary>
		protected virtual List<Guid> AnalysisModelPreferredOrder
		{
			get { return new List<Guid>(); }
		}

		/// <summary>
		/// Gets the results matrix.
		/// </summary>
		public ResultsMatrix Matrix
		{
			get { return _matrix; }
		}

		/// <summary>
		/// Gets or sets whether calculations are suspended.
		/// </summary>
		public bool CalculationsSuspended
		{
			get { return _calculationsSuspended; }
			set { _calculationsSuspended = value; }
		}

		/// <summary>
		/// Initializes the calculations.
		/// </summary>
		public void InitializeCalculations()
		{
			DoInitializeCalculations();
			// Set only after DoInitializeCalculations returns, so the flag stays false if it
			// throws.
			_calculationsInitialized = true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <returns></returns>
		public ValueBase CalculateValue( int variableIndex, int pointNumber )
		{
			// Reset first, so a calculation that registers nothing returns the default holder
			// instead of a value left by the previous call.
			_returnValue = _defaultReturnValue;
			CalcValue( variableIndex, pointNumber );
			// The returned object is a shared holder that the next calculation of the same type
			// overwrites. Callers must read it before calculating again.
			return _returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment )
		{
			// Stored in a field because the back-calculation methods and the dirty-marking code
			// read it, rather than taking it as a parameter.
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			// Back-calculated variables push the edit into their source columns. Every other
			// variable keeps the edit and marks its dependents dirty.
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				// While calculations are suspended, an edit to a back-calculated variable is not
				// propagated at all.
				if ( !CalculationsSuspended )
				{
					// The shared holder is overwritten in place. InputValue is valid only until
					// the next edit of the same type.
					_doubleValue.SetValue( newValue );
					InputValue = _doubleValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				// Dirties only the single edited point in dependent columns.
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					// A user edit to a calculated column turns it into a stored column. Otherwise
					// the typed value would be recalculated away and lost when saving.
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated		= false;
						_matrix[ variableIndex ].StoredWithFile	= true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_floatValue.SetValue( newValue );
					InputValue = _floatValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_longValue.SetValue( newValue );
					InputValue = _longValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated		= false;
						_matrix[ variableIndex ].StoredWithFile	= true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_dateTimeValue.SetValue( newValue );
					InputValue = _dateTimeValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_stringValue.SetValue( newValue );
					InputValue = _stringValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_guidValue.SetValue( newValue );
					InputValue = _guidValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_boolValue.SetValue( newValue );
					InputValue = _boolValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_intValue.SetValue( newValue );
					InputValue = _intValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		/// <param name="fromExperiment"></param>
		public void ValueChanged( int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					_shortValue.SetValue( newValue );
					InputValue = _shortValue;
					CalcFromValue( variableId, pointNumber );
				}
			}
			else
			{
				MarkAsDirtyValuesAffectedBy( variableId, pointNumber );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}

		/// <summary>
		/// Notifies that a range of values of a variable has changed.
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="startPointNumber"></param>
		/// <param name="pointCount"></param>
		/// <param name="newValues"></param>
		/// <param name="fromExperiment"></param>
		public void ValuesChanged( int variableIndex, int startPointNumber, int pointCount, double[] newValues, FromExperiment fromExperiment )
		{
			FromExperiment = fromExperiment;
			Guid variableId = _matrix.GetVariable( variableIndex );
			if ( VariablesToBackCalculate.Contains( variableId ) )
			{
				if ( !CalculationsSuspended )
				{
					// Each point is back-calculated separately through the same shared InputValue.
					// newValues must hold at least pointCount entries.
					for ( int i = 0; i < pointCount; i++ )
					{
						_doubleValue.SetValue( newValues[ i ] );
						InputValue = _doubleValue;
						CalcFromValue( variableId, startPointNumber + i );
					}
				}
			}
			else
			{
				// The range form dirties dependents even when they are stored columns.
				MarkAsDirtyValuesAffectedBy( variableId, startPointNumber, pointCount );
				if ( fromExperiment == FromExperiment.No )
				{
					if ( _matrix[ variableIndex ].Calculated )
					{
						_matrix[ variableIndex ].Calculated = false;
						_matrix[ variableIndex ].StoredWithFile = true;
					}
				}
			}
		}


		/// <summary>
		/// Adds standard fundamental variables.
		/// </summary>
		public void AddStandardFundamentalVariables()
		{
			List<ValueStorageType> storageTypes;
			List<Guid> variables = GetStandardFundamentalVariables( out storageTypes );

			// Note that there are no standard calculated variables.
			for ( int i = 0; i < variables.Count; i++ )
			{
				Guid variable = variables[ i ];
				if ( !_matrix.ContainsVariable( variable ) )
				{
					// Existing columns are left as they are. Only newly added fundamental columns
					// are made active.
					_matrix.AddVariable( variable, storageTypes[ i ] );
					int variableIndex = _matrix.GetVariableIndex( variable );
					_matrix[ variableIndex ].Active = true;
				}
			}
		}

		/// <summary>
		/// Adds extended fundamental variables.
		/// </summary>
		public void AddExtendedFundamentalVariables()
		{
			List<ValueStorageType> storageTypes;
			List<Guid> variables = GetExtendedFundamentalVariables( out storageTypes );

			for ( int i = 0; i < variables.Count; i++ )
			{
				Guid variable = variables[ i ];
				if ( !_matrix.ContainsVariable( variable ) )
				{
					_matrix.AddVariable( variable, storageTypes[ i ] );
					int variableIndex = _matrix.GetVariableIndex( variable );
					_matrix[ variableIndex ].Active = true;
				}
			}
		}

		/// <summary>
		/// Adds available calculated variables.
		/// </summary>
		public void AddAvailableCalculatedVariables()
		{
			if ( CalculatedVariablesPermitted )
			{
				// Runs twice because PopulateVariableMaps adds some recipes only when certain
				// columns exist, such as Delta from GPrime and GDoublePrime, or the Frequency
				// direction from stored columns. Columns added on the first pass can unlock
				// recipes on the second.
				for ( int iter = 0; iter < 2; ++iter )
				{
					List<ValueStorageType> storageTypes;
					List<Guid> variables = GetAvailableCalculatedVariables( out storageTypes );

					for ( int i = 0; i < variables.Count; i++ )
					{
						Guid variable = variables[ i ];
						if ( !_matrix.ContainsVariable( variable ) )
						{
							_matrix.AddVariable( variable, storageTypes[ i ] );
							int variableIndex = _matrix.GetVariableIndex( variable );
							// Added columns are calculated and not saved. They are not made
							// active, so RegisterResult does not write into them and values are
							// produced on request.
							_matrix[ variableIndex ].Calculated = true;
							_matrix[ variableIndex ].NotStoredWithFile = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the default variables.
		/// </summary>
		public void AddDefaultVariables()
		{
			// If the variable is already in the variable list, then do nothing.
			AddStandardFundamentalVariables();

			// Now figure out what others we can calculate.
			AddAvailableCalculatedVariables();
		}

		/// <summary>
		/// Determines whether the specified variable is a standard variable.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <returns>
		///   <c>true</c> if the specified variable is a standard variable; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool IsStandardVariable( Guid variable )
		{
			if ( !_standardVariablesInitialized )
				InitializeStandardVariables();
			// An empty list means "everything is standard". The list is built on first use from
			// ProcedureType and RampType and cached. If it is built before those are read from the
			// zone, it stays empty.
			return StandardVariables.Count <= 0 || StandardVariables.Contains( variable );
		}

		/// <summary>
		/// Determines whether the specified variable is a suppressed engineering variable.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <returns>
		///   <c>true</c> if the specified variable is a suppressed engineering variable; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool IsSuppressedEngineeringVariable( Guid variable )
		{
			return false;
		}

		/// <summary>
		/// Determines whether [the specified variable] [is user editable].
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <returns>
		///   <c>true</c> if [the specified variable] [is user editable]; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool IsVariableUserEditable( Guid variable )
		{
			// User variables follow their own rule below. Other variables are editable unless this
			// is an analysis procedure or they are in the uneditable list.
			bool returnValue = false;
			if ( !_uneditableVariablesInitialized )
				InitializeUneditableVariables();

			if ( _userVariables.ContainsKey( variable ) )
			{
				UserDefinedVariableCompiled udv = _userVariables[ variable ];
				string equation = udv.Equation;
				returnValue = string.IsNullOrEmpty( equation ) && !udv.Compiled;	// a user-defined variable may be edited if it is user defined with no equation and currently cannot be compiled
			}
			else
				returnValue = ProcedureType != ProcedureType.Analysis && !UneditableVariables.Contains( variable ) && !_userVariables.ContainsKey( variable );

			return returnValue;
		}

		/// <summary>
		/// Variables the added.
		/// </summary>
		/// <param name="variable">The variable.</param>
		public void VariableAdded( Guid variable )
		{
		}

		/// <summary>
		/// Determines whether the user can delete points.
		/// </summary>
		/// <returns>
		///   <c>true</c> if the user can delete points; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool CanUserDeletePoints
		{
			// Time-temperature superposition results do not allow inserting or deleting points.
			get { return !( ProcedureType == ProcedureType.TTS ); }
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual bool CanUserInsertPoints
		{
			get { return !( ProcedureType == ProcedureType.TTS ); }
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="scalarId"></param>
		/// <returns></returns>
		public virtual double GetCalculatedScalarValue(Guid scalarId)
		{
			return Double.NaN;
		}


		/// <summary>
		/// Notifies that a variable was removed.
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		public List<Guid> VariableRemoved( Guid variable )
		{
			return null;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="modelIds"></param>
        /// <param name="modelNames"></param>
        public void GetAnalysisModelOrder(List<Guid> modelIds, List<string> modelNames)
        {
            List<Guid> PreferredOrder = AnalysisModelPreferredOrder;
            List<Guid> modelIdsCopy = new List<Guid>(modelIds);
            List<string> modelNamesCopy = new List<string>(modelNames);

            int[] indices = new int[modelIds.Count];
            int[] priority = new int[modelIds.Count];

            for (int ii = 0; ii < modelIds.Count; ++ii)
            {
                indices[ii] = ii;
                // Models in the preferred list take their position in it as priority; others get
                // 100. This puts unlisted models last as long as the preferred list has fewer than
                // 100 entries. Example: ids [A, B, C] with preference [C, A] give priorities [1,
                // 100, 0], so the order becomes [C, A, B]. Array.Sort does not keep the input
                // order of equal priorities.
                priority[ii] = (PreferredOrder.Contains(modelIds[ii]) == true) ? PreferredOrder.IndexOf(modelIds[ii]) : 100;
            }

            // sort by priority and keep original names as they were
            Array.Sort(priority, indices);
            // Rewrites both lists in place from the copies, so ids and names stay paired.
            for (int ii = 0; ii < modelIds.Count; ++ii)
            {
                modelIds[ii] = modelIdsCopy[indices[ii]];
                modelNames[ii] = modelNamesCopy[indices[ii]];
            }

        }

		/// <summary>
		/// Gets the available calculated variables this file supports.
		/// Note! No matter what type of file this is, it may be possible to calculate all kinds of variables.
		/// For example, a recalculated .tri file may have process step information, can calculate
		/// process step results, and can be normalized so can calculate normalized variables.
		/// </summary>
		/// <param name="storageTypes">The storage types.</param>
		/// <returns>The list of available calculated variables this file supports.</returns>
		public List<Guid> GetAvailableCalculatedVariables( out List<ValueStorageType> storageTypes )
		{
			PopulateVariableMaps();

			storageTypes = new List<ValueStorageType>();
			Dictionary<Guid, bool> availableItems = new Dictionary<Guid, bool>();
			int variableCount = _matrix.VariableCount;
			// Every column that is not calculated counts as a source that is already available. A
			// stored column that is also a key of _variablesRequiredBy is therefore returned too.
			for ( int i = 0; i < variableCount; ++i )
			{
				if ( !_matrix.GetColumnFlags( i ).Calculated )
					availableItems.Add( _matrix.GetVariable( i ), true );
			}
			// Seeds availability of the monitorable file objects. A missing file or object is
			// seeded false, so any recipe that needs it comes out unavailable.
			availableItems.Add( ResultsFileMonitorableObjects.Geometry, _matrix.File != null && _matrix.File.Geometry != null );
			availableItems.Add( ResultsFileMonitorableObjects.Procedure, _matrix.File != null && _matrix.File.Procedure != null );
			availableItems.Add( ResultsFileMonitorableObjects.Sample, _matrix.File != null && _matrix.File.Sample != null );
			availableItems.Add( ResultsFileMonitorableObjects.Options, _matrix.File != null && _matrix.File.Options != null );
            availableItems.Add(ResultsFileMonitorableObjects.FileScalars, _matrix.File != null && _matrix.File.ScalarPool != null);
			availableItems.Add( ResultsFileMonitorableObjects.ZoneScalars, _matrix.Zone != null && _matrix.Zone.ScalarPool != null );

			// Get list of required variables from variables that can be calculated.
			Dictionary<Guid, List<Guid>>.KeyCollection requiredVariables = _variablesRequiredBy.Keys;
			// Apparently everything can produce angular frequency, but it can't produce frequency.
			bool addingAngularFreq = _variablesRequiredBy.ContainsKey( VariableConstants.AngularFrequency );
			// After this loop every key of _variablesRequiredBy has an entry in availableItems, so
			// the indexer below cannot miss.
			foreach ( Guid variableToProcess in requiredVariables )
				ProcessVariableAvailability( variableToProcess, availableItems, new List<Guid>() );

			List<Guid> unsuitableVariables = UnsuitableCalculatedVariables;
			List<Guid> variablesToReturn = new List<Guid>();
			foreach ( Guid variable in requiredVariables )
			{
				// ClockTime is held back when the file has no RunDateTime scalar, even though its
				// recipe resolves.
				if ( availableItems[ variable ] && !unsuitableVariables.Contains( variable ) )
				{
					variablesToReturn.Add( variable );
					storageTypes.Add( GetDefaultVariableStorageType( variable ) );
				}
			}
			return variablesToReturn;
		}

		/// <summary>
		/// Determines whether the variable should be contained in the list, based upon availability of other
		/// required variables.  If such a set can be found, the method places the return value in 
		/// _variablesProcessed to save time later.
		/// </summary>
		/// <param name="variableToProcess">The variable to process.</param>
		/// <param name="variablesProcessed">The variables processed.</param>
		/// <param name="callStack">The call stack.</param>
		/// <returns></returns>
		private bool ProcessVariableAvailability( Guid variableToProcess, Dictionary<Guid, bool> variablesProcessed, List<Guid> callStack )
		{
			// Works out whether a variable can be produced, depth first. Stored matrix columns and
			// present file objects are seeded as true before this runs. An id with no recipe and
			// no seed is false. A variable is true only if all of its requirements are true.
			bool answer = true;
			// If we have already processed this variable, then it is an illegal circular definition.
			if ( callStack.Contains( variableToProcess ) )
				answer = false;
			else if ( variablesProcessed.ContainsKey( variableToProcess ) )
				answer = variablesProcessed[ variableToProcess ];
			else if ( !_variablesRequiredBy.ContainsKey( variableToProcess ) )
				answer = false;
			else
			{
				// First, add us to the call stack so we won't process us again.
				callStack.Add( variableToProcess );
				// Now, for all variables required to calculate variableToProcess, figure out if they are available.
				List<Guid> toProcess = _variablesRequiredBy[ variableToProcess ];
				foreach ( Guid variable in toProcess )
				{
					if ( answer )
						// This line has side effects, so it is only skipped once the answer is known.
						answer = ProcessVariableAvailability( variable, variablesProcessed, callStack );
				}

				// Memoizes the answer so each variable is resolved once per
				// GetAvailableCalculatedVariables call, including false answers.
				variablesProcessed.Add( variableToProcess, answer );
				// The call stack holds only the current path, so a variable reached twice along
				// different branches is not mistaken for a cycle.
				callStack.Remove( variableToProcess );
			}
			return answer;
		}


		/// <summary>
		/// Gets the variable preferred over its equivalents.
		/// </summary>
		/// <param name="variable">First variable to compare.</param>
		/// <param name="hintVariable">Other variable to compare.</param>
		/// <returns>The preferred equivalent variable.</returns>
		public virtual Guid PreferredEquivalentVariable(Guid variable, Guid hintVariable)
		{
			return variable;
		}

		/// <summary>
		/// Adds the variable to list.
		/// </summary>
		/// <param name="variables">The variables.</param>
		/// <param name="variableId">The variable identifier.</param>
		/// <param name="storageTypes">The storage types.</param>
		protected void AddVariableToList( List<Guid> variables, Guid variableId, List<ValueStorageType> storageTypes )
		{
			AddVariableToList( variables, variableId, storageTypes, ValueStorageType.Double );
		}

		/// <summary>
		/// Adds the variable to list.
		/// </summary>
		/// <param name="variables">The variables.</param>
		/// <param name="variableId">The variable identifier.</param>
		/// <param name="storageTypes">The storage types.</param>
		/// <param name="storageType">Type of the storage.</param>
		protected void AddVariableToList( List<Guid> variables, Guid variableId, List<ValueStorageType> storageTypes, ValueStorageType storageType )
		{
			variables.Add( variableId );
			storageTypes.Add( storageType );
		}

		/// <summary>
		/// This helper function initializes the procedure type and ramp type from the zone matrix.
		/// </summary>
		protected void CheckProcedureAndRampTypeInitialized()
		{
			// Re-read from the zone on every call despite the name. Requires _matrix.Zone to be
			// non-null.
			ProcedureType = _matrix.Zone.ProcedureType;
			RampType = _matrix.Zone.RampType;
		}

		/// <summary>
		/// Registers to receive notifications of changed values in an object, if it is resolvable given
		/// the current zone matrix.  Keeps track that we registered for such notifications for later
		/// removal when this is deleted.  This uses the local _ResultsMatrix variable.
		/// </summary>
		/// <param name="toMonitor">The to monitor.</param>
		private void MonitorObject( Guid toMonitor )
		{
			// Subscribes to each object at most once. An object is recorded only when the
			// subscription happened, so a missing object can be subscribed on a later call.
			if ( !_objectsMonitored.Contains( toMonitor ) )
			{
				bool monitorIt = false;
				// Any id other than the six monitorable objects throws
				// ArgumentOutOfRangeException.
				if ( toMonitor == ResultsFileMonitorableObjects.Sample )
				{
					if ( _matrix.File != null && _matrix.File.Sample != null )
					{
						monitorIt = true;
						_matrix.File.Sample.ScalarPool.Events.OnChangedUntransacted += OnSampleChanged;
						_matrix.File.Sample.UserScalars.Events.OnChangedUntransacted += OnSampleChanged;
						_matrix.File.Sample.Events.OnChangedUntransacted += OnSampleChanged;
					}
				}
				else if ( toMonitor == ResultsFileMonitorableObjects.Procedure )
				{
					if ( _matrix.File != null && _matrix.File.Procedure != null )
					{
						monitorIt = true;
						_matrix.File.Procedure.ScalarPool.Events.OnChangedUntransacted += OnProcedureChanged;
					}
				}
				else if ( toMonitor == ResultsFileMonitorableObjects.Geometry )
				{
					if ( _matrix.File != null && _matrix.File.Geometry != null )
					{
						IHasScalars haveScalars = _matrix.File.Geometry as IHasScalars;
						if ( haveScalars != null )
						{
							monitorIt = true;
							haveScalars.ScalarPool.Events.OnChangedUntransacted += OnGeometryChanged;
						}
					}
				}
				else if ( toMonitor == ResultsFileMonitorableObjects.Options )
				{
					if ( _matrix.File != null && _matrix.File.Options != null )
					{
						monitorIt = true;
						_matrix.File.Options.ScalarPool.Events.OnChangedUntransacted += OnOptionsChanged;
					}
				}
				else if ( toMonitor == ResultsFileMonitorableObjects.ZoneScalars )
				{
					monitorIt = true;
					// Assumes the zone is present; zone scalars are not checked for null.
					_matrix.Zone.ScalarPool.Events.OnChangedUntransacted += OnZoneScalarsChanged;
				}
				else if ( toMonitor == ResultsFileMonitorableObjects.FileScalars )
				{
					if ( _matrix.File != null && _matrix.File.ScalarPool != null )
					{
						monitorIt = true;
						_matrix.File.ScalarPool.Events.OnChangedUntransacted += OnFileScalarsChanged;
					}
				}
				else
					throw new ArgumentOutOfRangeException();

				if ( monitorIt )
					_objectsMonitored.Add( toMonitor );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnGeometryChanged( object sender, SingleEventArgs e )
		{
			// Geometry changes dirty all points inside one transaction and then announce a full
			// reload instead of per-point changes.
			using ( Transaction.On( _matrix ) )
			{
				MarkAsDirtyValuesAffectedBy( ResultsFileMonitorableObjects.Geometry, false, true );
				Matrix.Events.Changed( new ReloadedEventArgs() );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected virtual void OnSampleChanged(object sender, SingleEventArgs e)
        {
            using (Transaction.On(_matrix))
            {
				// Sample changes register each point as modified but raise no event of their own
				// here.
				MarkAsDirtyValuesAffectedBy( ResultsFileMonitorableObjects.Sample, false, true );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    protected virtual void OnProcedureChanged(object sender, SingleEventArgs e)
        {
	        // These handlers raise a single event spanning every point, and only when something
	        // was dirtied. With no points nothing is dirtied and no event is raised.
	        bool anyChanged = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.Procedure, false, false);
	        if (anyChanged)
			{
				PointRange pointRange = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
				_matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointRange));
			}
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnOptionsChanged( object sender, SingleEventArgs e )
		{
			bool anyChanged = MarkAsDirtyValuesAffectedBy( ResultsFileMonitorableObjects.Options, false, false );
			if ( anyChanged )
			{
				PointRange pointRange = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
				_matrix.Events.Changed( new ModifiedPointValuesEventArgs( pointRange ) );
			}
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected virtual void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            bool anyChanged = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.ZoneScalars, false, false);
	        if (anyChanged)
	        {
		        PointRange pointRange = new PointRange {Start = 0, End = _matrix.PointCount - 1};
		        _matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointRange));
	        }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected virtual void OnFileScalarsChanged( object sender, SingleEventArgs e )
		{
			bool anyChanged = MarkAsDirtyValuesAffectedBy( ResultsFileMonitorableObjects.FileScalars, false, false );
			if ( anyChanged )
			{
				PointRange pointRange = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
				_matrix.Events.Changed( new ModifiedPointValuesEventArgs( pointRange ) );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, double theValue )
		{
			ResultsColumn column = Matrix[ variableIndex ];
			// Inactive columns are not written. The value still reaches the caller through
			// _returnValue.
			if ( column.Active )
			{
				column.SetValue( pointNumber, theValue );
				// Marked clean after writing, so a later read does not trigger the same
				// calculation again.
				column.SetValueClean( pointNumber );
			}

			_doubleValue.SetValue( theValue );
			_returnValue = _doubleValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, float theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_floatValue.SetValue( theValue );
			_returnValue = _floatValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, long theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_longValue.SetValue( theValue );
			_returnValue = _longValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, DateTime theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_dateTimeValue.SetValue( theValue );
			_returnValue = _dateTimeValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, string theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_stringValue.SetValue( theValue );
			_returnValue = _stringValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, Guid theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_guidValue.SetValue( theValue );
			_returnValue = _guidValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, bool theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_boolValue.SetValue( theValue );
			_returnValue = _boolValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, int theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_intValue.SetValue( theValue );
			_returnValue = _intValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="theValue"></param>
		protected void RegisterResult( int variableIndex, int pointNumber, short theValue )
		{
			if ( Matrix[ variableIndex ].Active )
			{
				Matrix[ variableIndex ].SetValue( pointNumber, theValue );
				Matrix[ variableIndex ].SetValueClean( pointNumber );
			}

			_shortValue.SetValue( theValue );
			_returnValue = _shortValue;
		}

		/// <summary>
		/// Marks as dirty values affected by.
		/// </summary>
		/// <param name="variableId">The variable identifier.</param>
		/// <param name="pointNumber">The point number.</param>
		private void MarkAsDirtyValuesAffectedBy( Guid variableId, int pointNumber )
		{
			if ( !CalculationsSuspended )
			{
				List<Guid> affectedColumns = VariablesAffectedBy( variableId );
				foreach ( Guid guid in affectedColumns )
				{
					int columnIndex;
					if ( _matrix.ContainsVariable( guid, out columnIndex ) )
					{
						// Only calculated columns, or the edited variable itself, are dirtied. A
						// stored column that depends on the edit keeps its value, and the walk
						// does not continue through it.
						if ( _matrix[ columnIndex ].Calculated || guid == variableId )
						{
							bool forceCascade = false;	// use this to prevent infinite recursion 
							if ( _matrix[ columnIndex ].Active )
							{
								int start = pointNumber;
								int count = 1;
								// A user-defined equation can read the first or last point of a
								// column. An edit at either end therefore dirties the whole user
								// column and cascades over all points instead of one.
								if ( _userVariables.ContainsKey( guid ) && ( pointNumber == 0 || pointNumber == _matrix.PointCount - 1 ) )
								{
									forceCascade = true;
									start = 0;
									count = _matrix.PointCount;
								}

								// Modification is registered and a change event raised once per
								// point, and only for user edits; experiment data dirties values
								// silently.
								for ( int i = start; i < start + count; i++ )
								{
									_matrix[ columnIndex ].SetValueDirty( i );
									if ( this.FromExperiment == FromExperiment.No )
									{
										_matrix.RegisterValueModified( columnIndex, i );
										_matrix.Events.Changed( new ModifiedPointValuesEventArgs( i, columnIndex ) );
									}
								}
							}

							// Recurses through dependents of dependents. This terminates only
							// because the dependency graph holds no cycles.
							if ( forceCascade )
								MarkAsDirtyValuesAffectedBy( guid, 0, _matrix.PointCount );
							else
								MarkAsDirtyValuesAffectedBy( guid, pointNumber );
						}
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableId"></param>
		/// <param name="startPointNumber"></param>
		/// <param name="pointCount"></param>
		private void MarkAsDirtyValuesAffectedBy( Guid variableId, int startPointNumber, int pointCount )
		{
			// Range form: unlike the single-point form, it dirties every active dependent column,
			// calculated or not. It also recurses through inactive or stored dependents.
			if ( !CalculationsSuspended )
			{
				List<Guid> affectedColumns = VariablesAffectedBy( variableId );
				foreach ( Guid guid in affectedColumns )
				{
					int columnIndex;
					if ( _matrix.ContainsVariable( guid, out columnIndex ) )
					{
						if ( _matrix[ columnIndex ].Active )
						{
							_matrix[ columnIndex ].SetValuesDirty( startPointNumber, pointCount );
							if ( this.FromExperiment == FromExperiment.No )
							{
								for ( int i = 0; i < pointCount; i++ )
								{
									_matrix.RegisterValueModified( columnIndex, startPointNumber + i );
									_matrix.Events.Changed( new ModifiedPointValuesEventArgs( startPointNumber + i, columnIndex ) );
								}
							}
						}
						// Recursion runs whether or not this column was active, so dependents
						// further down are still dirtied.
						MarkAsDirtyValuesAffectedBy( guid, startPointNumber, pointCount );
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableId"></param>
		/// <param name="includeVariableItself"></param>
		/// <param name="registerModified"></param>
		private bool MarkAsDirtyValuesAffectedBy( Guid variableId, bool includeVariableItself = false, bool registerModified = false )
		{
			bool anyChanged = false;
			if ( !CalculationsSuspended )
			{
				List<Guid> affectedColumns = VariablesAffectedBy( variableId );
				if ( includeVariableItself )
				{
					// Copies the list because VariablesAffectedBy returns the live list held in
					// _variablesAffectedBy. Adding to it directly would change the dependency map.
					affectedColumns = new List<Guid>( affectedColumns );
					affectedColumns.Add( variableId );
				}
				foreach ( Guid guid in affectedColumns )
				{
					int columnIndex;
					if ( _matrix.ContainsVariable( guid, out columnIndex ) )
					{
						if ( _matrix[ columnIndex ].Active )
						{
							if ( _matrix[ columnIndex ].Calculated || guid == variableId )
							{
								// Whole-column form, used for changes that affect every point. It
								// returns whether any value was dirtied, so callers can skip
								// events when nothing changed. With zero points it returns false.
								int pointCount = Matrix.PointCount;
								ResultsColumn column = _matrix[ columnIndex ];
								for ( int i = 0; i < pointCount; i++ )
								{
									column.SetValueDirty( i );
									anyChanged = true;
									if ( registerModified)
										_matrix.RegisterValueModified( columnIndex, i );
								}
							}
						}
						// Skips recursing into the variable itself, which would otherwise loop
						// when includeVariableItself put it in the list.
						if ( guid != variableId )
						{
							if ( MarkAsDirtyValuesAffectedBy( guid, includeVariableItself, registerModified ) )
								anyChanged = true;
						}
					}
				}
			}
			return anyChanged;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableId"></param>
		/// <param name="args"></param>
		protected void PopulateVariablesRequiredBy( Guid variableId, params Guid[] args )
		{
			//We do not permit circular references, so don't add a variablesRequiredBy
			//  if there is a corresponding variableAffectedBy.  (makes GetCircularRef
			//  happier)
			if ( !_variablesRequiredBy.ContainsKey( variableId ) )
			{
				// Only direct dependents are checked here. If Viscosity was registered first as
				// needing ShearRate and ShearStress, then ShearStress is already listed as
				// affecting Viscosity. A later call registering ShearStress as needing Viscosity
				// is therefore dropped, and Viscosity keeps its direction. This makes the order of
				// calls in PopulateVariableMaps decide which way each pair is calculated. Longer
				// cycles are not rejected here; the call stack in ProcessVariableAvailability
				// handles those.
				if ( _variablesAffectedBy.ContainsKey( variableId ) )
				{
					//Check for potential circularRef.
					List<Guid> AffectedByList = _variablesAffectedBy[ variableId ];
					for ( int ii = 0; ii < args.Length; ++ii )
					{
						Guid variableRequired = args[ ii ];
						if ( AffectedByList.Contains( variableRequired ) )
						{
							//circularRef - abort
							return;
						}
					}
				}

				//Not a circularRef, so add it.
				List<Guid> variablesRequiredList = new List<Guid>();
				for ( int ii = 0; ii < args.Length; ++ii )
				{
					Guid variableRequired = args[ ii ];

					variablesRequiredList.Add( variableRequired );

					// Keeps the inverse map in step: every id listed as required by variableId
					// gets variableId in its dependents list, added only once.
					// MarkAsDirtyValuesAffectedBy walks this inverse map.
					if ( _variablesAffectedBy.ContainsKey( variableRequired ) )
					{
						List<Guid> affectedByList = _variablesAffectedBy[ variableRequired ];
						if ( !affectedByList.Contains( variableId ) )
							affectedByList.Add( variableId );
					}
					else
					{
						List<Guid> affectedByList = new List<Guid>();
						affectedByList.Add( variableId );
						_variablesAffectedBy.Add( variableRequired, affectedByList );
					}

					// Pseudo-variables such as ZoneScalars or Sample stand for whole objects.
					// Depending on one subscribes to that object's change events, so edits there
					// dirty the dependent columns.
					if ( ResultsFileMonitorableObjects.Contains( variableRequired ) )
						MonitorObject( variableRequired );
				}
				// The first registration for an id wins. A later call for the same id returns at
				// the top without touching either map, so changing a dependency list needs
				// ClearVariableMaps or an explicit removal first.
				_variablesRequiredBy.Add( variableId, variablesRequiredList );
			}
		}

		/// <summary>
		/// Returns list of variables that use the given (input) variable for their calculations.
		/// This is a list of caluated dependent variables, with no user variables.
		/// </summary>
		/// <param name="variableId">The variable id.</param>
		/// <returns></returns>
		private List<Guid> VariablesAffectedBy( Guid variableId )
		{
			// Returns the stored list itself when one exists, so callers must not modify it. An
			// unknown id gives a fresh empty list.
			return _variablesAffectedBy.ContainsKey( variableId ) ? _variablesAffectedBy[ variableId ] : new List<Guid>();
		}

		/// <summary>
		/// Reduces the specified value if it is expressed in cycles per second.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		/// <remarks>
		/// Set to 1000 as when you divide by 2PI the value should generally be slightly acurate which can then be rounded.
		/// If the value is very large dividing by 2PI will show loss of precision in the upper bits which would probably
		/// require more bits to be rounded off when dealing with fractional parts.</remarks>
		protected double Reduce( double value )
		{
			// Bring down to < 2 PI.
			if ( value < 1000 )
			{
				// Wraps an angle into [0, 2π) by repeated subtraction and addition. Example: 7.0
				// becomes 7.0 - 6.2832 = 0.7168, and -1.0 becomes 5.2832. Values at or above 1000
				// are left unchanged by the downward pass, and values at or below -1000 by the
				// upward pass.
				while ( value >= 2 * Math.PI )
					value -= 2 * Math.PI;
			}

			// Bring up to >= 0.
			if ( value > -1000 )
			{
				while ( value < 0 )
					value += 2 * Math.PI;
			}

			return value;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public virtual double GetFirstRateFactor()
		{
			return Double.NaN;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public virtual double GetFirstLinearRateFactor()
		{
			return Double.NaN;
		}

		/// <summary>
		/// 
		/// </summary>
		protected void ClearVariableMaps()
		{
			_variablesAffectedBy.Clear();
			_variablesRequiredBy.Clear();
		}

		/// <summary>
		/// This function should be overridden to add variables and mappings between variables.
		/// </summary>
		protected virtual void PopulateVariableMaps()
		{
			// Define variables required for each variable.
			PopulateVariablesRequiredBy( VariableConstants.Viscosity, VariableConstants.ShearRate, VariableConstants.ShearStress );
			PopulateVariablesRequiredBy( VariableConstants.ShearStress, VariableConstants.ShearRate, VariableConstants.Viscosity );
			PopulateVariablesRequiredBy( VariableConstants.ShearRate, VariableConstants.ShearStress, VariableConstants.Viscosity );
			PopulateVariablesRequiredBy( VariableConstants.TransientViscosity, VariableConstants.ShearRate, VariableConstants.ShearStress );
            PopulateVariablesRequiredBy(VariableConstants.TorqueZone, VariableConstants.Torque, ResultsFileMonitorableObjects.ZoneScalars);
            PopulateVariablesRequiredBy(VariableConstants.DisplacementZone, VariableConstants.Displacement, ResultsFileMonitorableObjects.ZoneScalars);
			PopulateVariablesRequiredBy( VariableConstants.ClockTime, VariableConstants.TimeSeconds, ResultsFileMonitorableObjects.FileScalars );
			PopulateVariablesRequiredBy( VariableConstants.OneOverK, VariableConstants.Temperature );
			PopulateVariablesRequiredBy( VariableConstants.NormalStressCoefficient, VariableConstants.NormalStress, VariableConstants.ShearRate );
			// For time, Global is the fundamental value. Zone is calculated by subtracting the end of the last zone.
			PopulateVariablesRequiredBy( VariableConstants.ZoneTimeSeconds, VariableConstants.TimeSeconds );
			PopulateVariablesRequiredBy( VariableConstants.ExperimentTimeSeconds, VariableConstants.TimeSeconds );
			PopulateVariablesRequiredBy( VariableConstants.Compliance, VariableConstants.Strain, VariableConstants.ShearStress );
			PopulateVariablesRequiredBy( VariableConstants.Modulus, VariableConstants.ShearStress, VariableConstants.Strain );
			// For Angular Frequency and Frequency, we can calculate either way.
			// We can calculate Delta even if we do not have the components if the delta was input.
			if ( _matrix.ContainsVariable( VariableConstants.GPrime ) && _matrix.ContainsVariable( VariableConstants.GDoublePrime ) )
			{
				// Delta comes from the shear pair when both are columns, otherwise from the
				// extensional pair. _isLinear records the choice for CalcDelta, CalcFromDelta and
				// CalcFromOscillatory. With neither pair present, Delta has no recipe here.
				PopulateVariablesRequiredBy( VariableConstants.Delta, VariableConstants.GPrime, VariableConstants.GDoublePrime );
				_isLinear = false;
			}
			else if ( _matrix.ContainsVariable( VariableConstants.EPrime ) && _matrix.ContainsVariable( VariableConstants.EDoublePrime ) )
			{
				PopulateVariablesRequiredBy( VariableConstants.Delta, VariableConstants.EPrime, VariableConstants.EDoublePrime );
				_isLinear = true;
			}
			// Only one direction between Frequency and AngularFrequency is registered, because
			// registering both would be rejected as circular. Once either key exists, this choice
			// is not made again.
			if ( !_variablesRequiredBy.ContainsKey( VariableConstants.Frequency ) && !_variablesRequiredBy.ContainsKey( VariableConstants.AngularFrequency ) )
			{
				// We can calculate either of these. Calculate the one that is not calculated from the other if possible.
				bool haveAngularFrequency =
					_matrix.ContainsVariable( VariableConstants.AngularFrequency ) &&
					_matrix.IsColumnStored( _matrix.GetVariableIndex( VariableConstants.AngularFrequency ) );
				// AngularFrequency is derived from Frequency only when Frequency is stored and
				// AngularFrequency is not. In every other case Frequency is derived from
				// AngularFrequency.
				if ( _matrix.ContainsVariable( VariableConstants.Frequency ) && _matrix.IsColumnStored( _matrix.GetVariableIndex( VariableConstants.Frequency ) ) && !haveAngularFrequency )
					PopulateVariablesRequiredBy( VariableConstants.AngularFrequency, VariableConstants.Frequency );
				else
					PopulateVariablesRequiredBy( VariableConstants.Frequency, VariableConstants.AngularFrequency );
			}

			PopulateVariablesRequiredBy( VariableConstants.TanDelta, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.GStar, VariableConstants.GPrime, VariableConstants.GDoublePrime );
			PopulateVariablesRequiredBy( VariableConstants.EtaPrime, VariableConstants.GDoublePrime, VariableConstants.AngularFrequency );
			PopulateVariablesRequiredBy( VariableConstants.EtaDoublePrime, VariableConstants.GPrime, VariableConstants.AngularFrequency );
			PopulateVariablesRequiredBy( VariableConstants.EtaStar, VariableConstants.EtaPrime, VariableConstants.EtaDoublePrime );
			PopulateVariablesRequiredBy( VariableConstants.JStar, VariableConstants.GStar );
			PopulateVariablesRequiredBy( VariableConstants.JPrime, VariableConstants.JStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.JDoublePrime, VariableConstants.JStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.GStarOverSinDelta, VariableConstants.GStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.GStarSinDelta, VariableConstants.GStar, VariableConstants.Delta );
			// GPrime and GDoublePrime get this recipe only when Delta was not registered from them
			// above; otherwise the circular check drops it.
			PopulateVariablesRequiredBy( VariableConstants.GPrime, VariableConstants.EtaStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.GDoublePrime, VariableConstants.EtaStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.StrainRatio, VariableConstants.OscillatoryDisplacement, VariableConstants.OscillatoryDisplacementCommanded );
			PopulateVariablesRequiredBy( VariableConstants.Stiffness, VariableConstants.OscillatoryDisplacement, VariableConstants.OscillatoryTorque );
			PopulateVariablesRequiredBy( VariableConstants.OscillatoryStrainRate, VariableConstants.OscillatoryStrain, VariableConstants.AngularFrequency );
			PopulateVariablesRequiredBy( VariableConstants.YShiftTotal, VariableConstants.YShiftBase, VariableConstants.YShiftDelta );
			PopulateVariablesRequiredBy( VariableConstants.aT, VariableConstants.XShift );
			PopulateVariablesRequiredBy( VariableConstants.bTBase, VariableConstants.YShiftBase );
			PopulateVariablesRequiredBy( VariableConstants.bTDelta, VariableConstants.YShiftDelta );
			PopulateVariablesRequiredBy( VariableConstants.bTTotal, VariableConstants.YShiftTotal );
			PopulateVariablesRequiredBy( VariableConstants.ExtensionalCompliance, VariableConstants.ExtensionalStrain, VariableConstants.ExtensionalStress );
			PopulateVariablesRequiredBy( VariableConstants.ExtensionalModulus, VariableConstants.ExtensionalStress, VariableConstants.ExtensionalStrain );
			PopulateVariablesRequiredBy( VariableConstants.EStar, VariableConstants.EPrime, VariableConstants.EDoublePrime );
			PopulateVariablesRequiredBy( VariableConstants.DStar, VariableConstants.EStar );
			PopulateVariablesRequiredBy( VariableConstants.DPrime, VariableConstants.DStar, VariableConstants.Delta );
			PopulateVariablesRequiredBy( VariableConstants.DDoublePrime, VariableConstants.DStar, VariableConstants.Delta );

			// Setup Back Calculation values, variables that if edited cause values to be
			// worked backwards to work out other variables.
			if ( !VariablesToBackCalculate.Contains( VariableConstants.Frequency ) )
				VariablesToBackCalculate.Add( VariableConstants.Frequency );

			// Edits to ids in this list go through CalcFromValue and change source columns instead
			// of being kept. The CalcFrom methods for ids not listed are reached only when a
			// subclass adds them.
			if ( !VariablesToBackCalculate.Contains( VariableConstants.YShiftTotal ) )
				VariablesToBackCalculate.Add( VariableConstants.YShiftTotal );

			if ( !VariablesToBackCalculate.Contains( VariableConstants.aT ) )
				VariablesToBackCalculate.Add( VariableConstants.aT );

			if ( !VariablesToBackCalculate.Contains( VariableConstants.bTBase ) )
				VariablesToBackCalculate.Add( VariableConstants.bTBase );

			if ( !VariablesToBackCalculate.Contains( VariableConstants.bTDelta ) )
				VariablesToBackCalculate.Add( VariableConstants.bTDelta );

			if ( !VariablesToBackCalculate.Contains( VariableConstants.bTTotal ) )
				VariablesToBackCalculate.Add( VariableConstants.bTTotal );

			// Runs last so user variables can depend on every built-in recipe registered above.
			this.InitializeAllUserVariables();
		}

		/// <summary>
		/// Gets the standard fundamental variables.
		/// </summary>
		/// <param name="storageTypes">The storage types.</param>
		/// <returns>The list of standard fundamental variables.</returns>
		protected virtual List<Guid> GetStandardFundamentalVariables( out List<ValueStorageType> storageTypes )
		{
			// Requires a zone, since procedure and ramp type are read from it on every call.
			CheckProcedureAndRampTypeInitialized();
			List<Guid> variables = new List<Guid>();
			storageTypes = new List<ValueStorageType>();
			switch ( ProcedureType )
			{
				case InstrumentGeneral.ProcedureType.Oscillation:
					AddVariableToList( variables, VariableConstants.Temperature, storageTypes );
					AddVariableToList( variables, VariableConstants.AngularFrequency, storageTypes );
					AddVariableToList( variables, VariableConstants.TimeSeconds, storageTypes );
					AddVariableToList( variables, VariableConstants.GPrime, storageTypes );
					AddVariableToList( variables, VariableConstants.GDoublePrime, storageTypes );
					break;
				case InstrumentGeneral.ProcedureType.Step:
					if ( RampType == 2 )
					{
						AddVariableToList( variables, VariableConstants.Temperature, storageTypes );
						AddVariableToList( variables, VariableConstants.TimeSeconds, storageTypes );
						AddVariableToList( variables, VariableConstants.ShearStress, storageTypes );
						AddVariableToList( variables, VariableConstants.Strain, storageTypes );
					}
					else if ( RampType == 1 || RampType == 34 ) //Single event or Mesh poroiity
					{
						AddVariableToList( variables, VariableConstants.Temperature, storageTypes );
						AddVariableToList( variables, VariableConstants.TimeSeconds, storageTypes );
						AddVariableToList( variables, VariableConstants.ShearStress, storageTypes );
						AddVariableToList( variables, VariableConstants.Strain, storageTypes );
					}
					else if ( RampType == 13 || RampType == 14 || RampType == 16 ) //CreepRecovery,UniformShearStress, or Creep Linear
					{
						AddVariableToList( variables, VariableConstants.Temperature, storageTypes );
						AddVariableToList( variables, VariableConstants.TimeSeconds, storageTypes );
						AddVariableToList( variables, VariableConstants.ShearStress, storageTypes );
						AddVariableToList( variables, VariableConstants.Strain, storageTypes );
					}
					else if ( RampType == 3 ) //Ramping stress
					{
						AddVariableToList( variables, VariableConstants.Temperature, storageTypes );
						AddVariableToList( variables, VariableConstants.TimeSeconds, storageTypes );
						AddVariableToList( variables, VariableConstants.ShearStress, storageTypes );
						AddVariableToList( variables, VariableConstants.ShearRate, storageTypes );
						AddVariableToList( variables, VariableConstants.NormalStress, storageTypes );
					}
					break;
				case InstrumentGeneral.ProcedureType.TTS:
					AddVariableToList( variables, VariableConstants.XShift, storageTypes );
					AddVariableToList( variables, VariableConstants.YShiftBase, storageTypes );
					AddVariableToList( variables, VariableConstants.YShiftDelta, storageTypes );
					// The only non-double storage type among the fundamental variables.
					// storageTypes stays parallel to the returned list.
					AddVariableToList( variables, VariableConstants.ShiftedZoneId, storageTypes, ValueStorageType.Guid );
					break;

				case InstrumentGeneral.ProcedureType.RetardationSpectrum:
					AddVariableToList( variables, VariableConstants.RetardationJ, storageTypes );
					AddVariableToList( variables, VariableConstants.RetardationTime, storageTypes );
					break;

				case InstrumentGeneral.ProcedureType.RelaxationSpectrum:
					AddVariableToList( variables, VariableConstants.RelaxationG, storageTypes );
					AddVariableToList( variables, VariableConstants.RelaxationTime, storageTypes );
					break;

				case InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum:
					AddVariableToList( variables, VariableConstants.RetardationL, storageTypes );
					AddVariableToList( variables, VariableConstants.RetardationTime, storageTypes );
					AddVariableToList( variables, VariableConstants.RetardationLError, storageTypes );
					break;

				case InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum:
					AddVariableToList( variables, VariableConstants.RelaxationH, storageTypes );
					AddVariableToList( variables, VariableConstants.RelaxationTime, storageTypes );
					AddVariableToList( variables, VariableConstants.RelaxationHError, storageTypes );
					break;

				case InstrumentGeneral.ProcedureType.MemoryFunction:
					AddVariableToList( variables, VariableConstants.MemoryFunction, storageTypes );
					AddVariableToList( variables, VariableConstants.TimeLapse, storageTypes );
					break;
			}

			// A procedure or ramp type with no case gives an empty list, so no fundamental
			// variables are added.
			return variables;
		}

		/// <summary>
		/// Gets the extended fundamental variables.
		/// </summary>
		/// <param name="storageTypes">The storage types.</param>
		/// <returns>The list of extended fundamental variables.</returns>
		protected virtual List<Guid> GetExtendedFundamentalVariables( out List<ValueStorageType> storageTypes )
		{
			List<Guid> variables = new List<Guid>();

			storageTypes = new List<ValueStorageType>();

			return variables;
		}

		/// <summary>
		/// Initializes the calculations for this matrix.
		/// </summary>
		protected virtual void DoInitializeCalculations()
		{
			CheckProcedureAndRampTypeInitialized();
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		protected virtual void CalcValue( int variableIndex, int pointNumber )
		{
			// Dispatch for forward calculations. On the first request for an id, the method is run
			// directly and then cached in ForwardCalculations. Later requests for that id go
			// through the cache.
			Guid id = Matrix[ variableIndex ].VariableId;
			ForwardCalculation method;
			// A subclass can pre-fill ForwardCalculations to override any built-in calculation,
			// because the cache is consulted first.
			if ( ForwardCalculations.TryGetValue(id, out method))
			{
				method.Invoke(variableIndex, pointNumber);
			}
			else if ( id == VariableConstants.Viscosity )
			{
				CalcViscosity( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcViscosity);
			}
			else if ( id == VariableConstants.ShearStress )
			{
				CalcShearStress( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcShearStress);
			}
			else if ( id == VariableConstants.ShearRate )
			{
				CalcShearRate( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcShearRate);
			}
			else if ( id == VariableConstants.TransientViscosity )
			{
				CalcTransientViscosity( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcTransientViscosity);
			}
			else if ( id == VariableConstants.TorqueZone )
			{
				CalcTorqueZone( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcTorqueZone);
			}
			else if ( id == VariableConstants.DisplacementZone )
			{
				CalcDisplacementZone( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcDisplacementZone);
			}
			else if ( id == VariableConstants.GlobalTimeSeconds )
			{
				CalcGlobalTime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGlobalTime);
			}
			else if ( id == VariableConstants.ClockTime )
			{
				CalcClockTime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcClockTime);
			}
			else if ( id == VariableConstants.OneOverK )
			{
				CalcOneOverK( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcOneOverK);
			}
			else if ( id == VariableConstants.NormalStressCoefficient )
			{
				CalcNormalStressCoefficient( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcNormalStressCoefficient);
			}
			else if ( id == VariableConstants.ZoneTimeSeconds )
			{
				CalcZoneTime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcZoneTime);
			}
			else if ( id == VariableConstants.ExperimentTimeSeconds )
			{
				CalcExperimentTime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcExperimentTime);
			}
			else if ( id == VariableConstants.Compliance )
			{
				CalcCompliance( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcCompliance);
			}
			else if ( id == VariableConstants.Modulus )
			{
				CalcModulus( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcModulus);
			}
			else if ( id == VariableConstants.Frequency )
			{
				CalcFrequency( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcFrequency);
			}
			else if ( id == VariableConstants.AngularFrequency )
			{
				CalcAngularFrequency( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcAngularFrequency);
			}
			else if ( id == VariableConstants.GStar )
			{
				CalcGStar( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGStar);
			}
			else if ( id == VariableConstants.EtaPrime )
			{
				CalcEtaPrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcEtaPrime);
			}
			else if ( id == VariableConstants.EtaDoublePrime )
			{
				CalcEtaDoublePrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcEtaDoublePrime);
			}
			else if ( id == VariableConstants.EtaStar )
			{
				CalcEtaStar( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcEtaStar);
			}
			else if ( id == VariableConstants.JPrime )
			{
				CalcJPrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcJPrime);
			}
			else if ( id == VariableConstants.JDoublePrime )
			{
				CalcJDoublePrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcJDoublePrime);
			}
			else if ( id == VariableConstants.JStar )
			{
				CalcJStar( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcJStar);
			}
			else if ( id == VariableConstants.Delta )
			{
				CalcDelta( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcDelta);
			}
			else if ( id == VariableConstants.TanDelta )
			{
				CalcTanDelta( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcTanDelta);
			}
			else if ( id == VariableConstants.GStarOverSinDelta )
			{
				CalcGStarOverSinDelta( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGStarOverSinDelta);
			}
			else if ( id == VariableConstants.GStarSinDelta )
			{
				CalcGStarSinDelta( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGStarSinDelta);
			}
			else if ( id == VariableConstants.GPrime )
			{
				CalcGPrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGPrime);
			}
			else if ( id == VariableConstants.GDoublePrime )
			{
				CalcGDoublePrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcGDoublePrime);
			}
			else if ( id == VariableConstants.YShiftTotal )
			{
				CalcYShiftTotal( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcYShiftTotal);
			}
			else if ( id == VariableConstants.aT )
			{
				CalcaT( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcaT);
			}
			else if ( id == VariableConstants.bTBase )
			{
				CalcbTBase( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcbTBase);
			}
			else if ( id == VariableConstants.bTDelta )
			{
				CalcbTDelta( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcbTDelta);
			}
			else if ( id == VariableConstants.bTTotal )
			{
				CalcbTTotal( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcbTTotal);
			}
			else if ( id == VariableConstants.Stiffness )
			{
				CalcStiffness( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcStiffness);
			}
			else if ( id == VariableConstants.StrainRatio )
			{
				CalcStrainRatio( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcStrainRatio);
			}
			else if ( id == VariableConstants.OscillatoryStrainRate )
			{
				CalcOscillatoryStrainRate( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcOscillatoryStrainRate);
			}
			else if ( id == VariableConstants.Y1Shift || id == VariableConstants.Y2Shift || id == VariableConstants.Y3Shift || id == VariableConstants.Y4Shift )
			{
				// Y1 to Y4 shifts share one method and are not cached, so every request goes
				// through this branch.
				CalcYShift( variableIndex, pointNumber );
			}
			else if ( id == VariableConstants.ExtensionalCompliance )
			{
				CalcExtensionalCompliance( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcExtensionalCompliance);
			}
			else if ( id == VariableConstants.ExtensionalModulus )
			{
				CalcExtensionalModulus( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcExtensionalModulus);
			}
			else if ( id == VariableConstants.EStar )
			{
				CalcEStar( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcEStar);
			}
			else if ( id == VariableConstants.DStar )
			{
				CalcDStar( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcDStar);
			}
			else if ( id == VariableConstants.DPrime )
			{
				CalcDPrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcDPrime);
			}
			else if ( id == VariableConstants.DDoublePrime )
			{
				CalcDDoublePrime( variableIndex, pointNumber );
				ForwardCalculations.Add(id, CalcDDoublePrime);
			}
			else if ( _userVariables.ContainsKey( id ) )
			{
				// UserDefined variable directly in matrix:
				CalcUserValue( id, variableIndex, pointNumber, false );
			}
			else
			{
				// We see if we can find it, if we can still turn it on.
				UserDefinedVariable userVariable = CheckForCalculatedUserVariable( id );
				// Covers a user variable reached before it was prepared, for example one needed by
				// another user variable. It is compiled on the spot and then calculated. An id
				// that is neither built in nor a calculable user variable gets NaN.
				if ( userVariable != null )
				{
					// It is a variable we can compute:  This situation comes up when we have a UserVariable that depends on
					// another uservariable that depends on other variables not existing in our matrix.
					// We'd like to compute the values and continue anyways. we do pretty well at it too.
					PrepareUserVariable( userVariable );
					// Passes absent = false, so the result is written into the column like any
					// other forward calculation.
					CalcUserValue( id, variableIndex, pointNumber, false );
				}
				else
					RegisterResult( variableIndex, pointNumber, Double.NaN );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableId"></param>
		/// <param name="pointNumber"></param>
		protected virtual void CalcFromValue( Guid variableId, int pointNumber )
		{
			// Called only for ids in VariablesToBackCalculate, by ValueChanged and ValuesChanged.
			// The user's new value is in InputValue. Ids with no branch are ignored.
			if ( variableId == VariableConstants.Viscosity )
			{
				CalcFromViscosity( pointNumber );
			}
			else if ( variableId == VariableConstants.TransientViscosity )
			{
				CalcFromTransientViscosity( pointNumber );
			}
			else if ( variableId == VariableConstants.TorqueZone )
			{
				CalcFromTorqueZone( pointNumber );
			}
			else if ( variableId == VariableConstants.DisplacementZone )
			{
				CalcFromDisplacementZone( pointNumber );
			}
			else if ( variableId == VariableConstants.GlobalTimeSeconds )
			{
				CalcFromGlobalTime( pointNumber );
			}
			else if ( variableId == VariableConstants.ClockTime )
			{
				CalcFromClockTime( pointNumber );
			}
			else if ( variableId == VariableConstants.NormalStressCoefficient )
			{
				CalcFromNormalStressCoefficient( pointNumber );
			}
			else if ( variableId == VariableConstants.OneOverK )
			{
				CalcFromOneOverK( pointNumber );
			}
			else if ( variableId == VariableConstants.ZoneTimeSeconds )
			{
				CalcFromZoneTime( pointNumber );
			}
			else if ( variableId == VariableConstants.ExperimentTimeSeconds )
			{
				CalcFromExperimentTime( pointNumber );
			}
			else if ( variableId == VariableConstants.Compliance )
			{
				CalcFromCompliance( pointNumber );
			}
			else if ( variableId == VariableConstants.Modulus )
			{
				CalcFromModulus( pointNumber );
			}
			else if ( variableId == VariableConstants.Frequency )
			{
				CalcFromFrequency( pointNumber );
			}
			else if ( variableId == VariableConstants.GStar )
			{
				CalcFromGStar( pointNumber );
			}
			else if ( variableId == VariableConstants.EtaPrime )
			{
				CalcFromEtaPrime( pointNumber );
			}
			else if ( variableId == VariableConstants.EtaDoublePrime )
			{
				CalcFromEtaDoublePrime( pointNumber );
			}
			else if ( variableId == VariableConstants.EtaStar )
			{
				CalcFromEtaStar( pointNumber );
			}
			else if ( variableId == VariableConstants.JPrime )
			{
				CalcFromJPrime( pointNumber );
			}
			else if ( variableId == VariableConstants.JDoublePrime )
			{
				CalcFromJDoublePrime( pointNumber );
			}
			else if ( variableId == VariableConstants.JStar )
			{
				CalcFromJStar( pointNumber );
			}
			else if ( variableId == VariableConstants.Delta )
			{
				CalcFromDelta( pointNumber );
			}
			else if ( variableId == VariableConstants.GStarOverSinDelta )
			{
				CalcFromGStarOverSinDelta( pointNumber );
			}
			else if ( variableId == VariableConstants.GStarSinDelta )
			{
				CalcFromGStarSinDelta( pointNumber );
			}
			else if ( variableId == VariableConstants.GPrime )
			{
				CalcFromGPrime( pointNumber );
			}
			else if ( variableId == VariableConstants.GDoublePrime )
			{
				CalcFromGDoublePrime( pointNumber );
			}
			else if ( variableId == VariableConstants.YShiftTotal )
			{
				CalcFromYShiftTotal( pointNumber );
			}
			else if ( variableId == VariableConstants.aT )
			{
				CalcFromaT( pointNumber );
			}
			else if ( variableId == VariableConstants.bTBase )
			{
				CalcFrombTBase( pointNumber );
			}
			else if ( variableId == VariableConstants.bTDelta )
			{
				CalcFrombTDelta( pointNumber );
			}
			else if ( variableId == VariableConstants.bTTotal )
			{
				CalcFrombTTotal( pointNumber );
			}
			else if ( variableId == VariableConstants.Y1Shift || variableId == VariableConstants.Y2Shift || variableId == VariableConstants.Y3Shift || variableId == VariableConstants.Y4Shift )
			{
				CalcFromYShift( pointNumber );
			}
			else if ( variableId == VariableConstants.ExtensionalCompliance )
			{
				CalcFromExtensionalCompliance( pointNumber );
			}
			else if ( variableId == VariableConstants.ExtensionalModulus )
			{
				CalcFromExtensionalModulus( pointNumber );
			}
			else
			{
				//not currentlysupported.
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		protected virtual ValueStorageType GetDefaultVariableStorageType( Guid variable )
		{
			return variable == VariableConstants.ClockTime ? ValueStorageType.DateTime : ValueStorageType.Double;
		}

		/// <summary>
		/// Initializes the standard variables.
		/// </summary>
		protected virtual void InitializeStandardVariables()
		{
			// Rebuilt from scratch; callers of IsStandardVariable only trigger this once, because
			// of the flag set at the end.
			StandardVariables = new List<Guid>();
			switch ( ProcedureType )
			{
			case ProcedureType.Oscillation:
				StandardVariables.Add( VariableConstants.AngularFrequency );
				StandardVariables.Add( VariableConstants.Frequency );
				StandardVariables.Add( VariableConstants.OscillatoryDisplacement );
				StandardVariables.Add( VariableConstants.OscillatoryTorque );
				StandardVariables.Add( VariableConstants.OscillatoryStrain );
				StandardVariables.Add( VariableConstants.OscillatoryStress );
				StandardVariables.Add( VariableConstants.GPrime );
				StandardVariables.Add( VariableConstants.GDoublePrime );
				StandardVariables.Add( VariableConstants.GStar );
				StandardVariables.Add( VariableConstants.EtaStar );
				StandardVariables.Add( VariableConstants.Delta );
				StandardVariables.Add( VariableConstants.TanDelta );
				StandardVariables.Add( VariableConstants.Temperature );
				StandardVariables.Add( VariableConstants.ExperimentTimeSeconds );
				StandardVariables.Add( VariableConstants.ZoneTimeSeconds );
				StandardVariables.Add( VariableConstants.Gap );
				StandardVariables.Add( VariableConstants.StdyNormalForce );
				StandardVariables.Add( VariableConstants.EPrime );
				StandardVariables.Add( VariableConstants.EDoublePrime );
				StandardVariables.Add( VariableConstants.EStar );
				StandardVariables.Add( VariableConstants.ExtensionalOscillatoryStrain );
				StandardVariables.Add( VariableConstants.ExtensionalOscillatoryStress );
				StandardVariables.Add( VariableConstants.OscillatoryStrainRate );
				break;
			case ProcedureType.Flow:
				StandardVariables.Add( VariableConstants.ShearRate );
				StandardVariables.Add( VariableConstants.ShearStress );
				StandardVariables.Add( VariableConstants.Viscosity );
				StandardVariables.Add( VariableConstants.TransientViscosity );
				StandardVariables.Add( VariableConstants.Gap );
				StandardVariables.Add( VariableConstants.Temperature );
				StandardVariables.Add( VariableConstants.ExperimentTimeSeconds );
				StandardVariables.Add( VariableConstants.ZoneTimeSeconds );
				StandardVariables.Add( VariableConstants.Velocity );
				StandardVariables.Add( VariableConstants.Torque );
				StandardVariables.Add( VariableConstants.DynNormalMagDat );
				StandardVariables.Add( VariableConstants.NormalStress );
				StandardVariables.Add( VariableConstants.NormalStressCoefficient );
				StandardVariables.Add( VariableConstants.StdyNormalForce );
				break;
			case ProcedureType.Step:
				// AddStandardVariables does not skip duplicates.
				AddStandardVariables( _stepStandardVariables );
				switch ( RampType )
				{
					case 1:
					case 13:
					case 14:
					case 16:
					case 34:
						StandardVariables.Add( VariableConstants.Compliance );
						StandardVariables.Add( VariableConstants.ExtensionalCompliance );
						StandardVariables.Add( VariableConstants.RecoverableCompliance );
						StandardVariables.Add( VariableConstants.RecoverableStrain );
						break;

					case 2:
						StandardVariables.Add( VariableConstants.Modulus );
						StandardVariables.Add( VariableConstants.ExtensionalModulus );
						break;
				}
				break;
			case ProcedureType.Other:
				switch ( RampType )
				{
					case 1:
					case 7:
					case 8:
					case 10:
						AddStandardVariables( _axialStandardVariables );
						break;
					case 2:
						StandardVariables.Add( VariableConstants.ExtensionalForce );
						StandardVariables.Add( VariableConstants.ExtensionalStress );
						StandardVariables.Add( VariableConstants.ExtensionalViscosity );
						StandardVariables.Add( VariableConstants.HenckyRate );
						StandardVariables.Add( VariableConstants.HenckyStrain );
						StandardVariables.Add( VariableConstants.Gap );
						StandardVariables.Add( VariableConstants.Torque );
						StandardVariables.Add( VariableConstants.Velocity );
						StandardVariables.Add( VariableConstants.Temperature );
						StandardVariables.Add( VariableConstants.ExperimentTimeSeconds );
						StandardVariables.Add( VariableConstants.ZoneTimeSeconds );
						break;
					case 3:
					case 13:
					case 14:
						StandardVariables.Add( VariableConstants.Displacement );
						StandardVariables.Add( VariableConstants.Strain );
						StandardVariables.Add( VariableConstants.Velocity );
						StandardVariables.Add( VariableConstants.ShearRate );
						StandardVariables.Add( VariableConstants.Torque );
						StandardVariables.Add( VariableConstants.ShearStress );
						StandardVariables.Add( VariableConstants.TransientViscosity );
						StandardVariables.Add( VariableConstants.DynNormalMagDat );
						StandardVariables.Add( VariableConstants.NormalStress );
						StandardVariables.Add( VariableConstants.Gap );
						StandardVariables.Add( VariableConstants.Temperature );
						StandardVariables.Add( VariableConstants.ExperimentTimeSeconds );
						StandardVariables.Add( VariableConstants.ZoneTimeSeconds );
						break;

					case 11:
					case 12:
						StandardVariables.Add( VariableConstants.Displacement );
						StandardVariables.Add( VariableConstants.Strain );
						StandardVariables.Add( VariableConstants.Velocity );
						StandardVariables.Add( VariableConstants.ShearRate );
						StandardVariables.Add( VariableConstants.Torque );
						StandardVariables.Add( VariableConstants.ShearStress );
						StandardVariables.Add( VariableConstants.DynNormalMagDat );
						StandardVariables.Add( VariableConstants.NormalStress );
						StandardVariables.Add( VariableConstants.Gap );
						StandardVariables.Add( VariableConstants.Temperature );
						StandardVariables.Add( VariableConstants.ExperimentTimeSeconds );
						StandardVariables.Add( VariableConstants.ZoneTimeSeconds );
						break;
				}
				break;
			case ProcedureType.MWD:
				StandardVariables.Add( VariableConstants.MolecularWeight );
				StandardVariables.Add( VariableConstants.W );
				StandardVariables.Add( VariableConstants.MwwM );
				break;
			case ProcedureType.TTS:
				StandardVariables.Add( VariableConstants.aT );
				StandardVariables.Add( VariableConstants.bTBase );
				StandardVariables.Add( VariableConstants.bTDelta );
				StandardVariables.Add( VariableConstants.bTTotal );
				StandardVariables.Add( VariableConstants.SampleDensity );
				StandardVariables.Add( VariableConstants.OneOverK );
				// Current value
				if ( _matrix.Zone != null && _matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.TTSShiftVariable ) )
				{
					// Adds whichever variable the zone currently names as the TTS shift variable.
					StandardVariables.Add( _matrix.Zone.ScalarPool[ ScalarIds.TTSShiftVariable ].GetGuid() );
				}
				break;
			case ProcedureType.RetardationSpectrum:
				StandardVariables.Add( VariableConstants.RetardationJ );
				StandardVariables.Add( VariableConstants.RetardationTime );
				break;
			case ProcedureType.RelaxationSpectrum:
				StandardVariables.Add( VariableConstants.RelaxationG );
				StandardVariables.Add( VariableConstants.RelaxationTime );
				break;
			case ProcedureType.MemoryFunction:
				StandardVariables.Add( VariableConstants.MemoryFunction );
				StandardVariables.Add( VariableConstants.TimeLapse );
				break;
			case ProcedureType.ContinuousRetardationSpectrum:
				StandardVariables.Add( VariableConstants.RetardationL );
				StandardVariables.Add( VariableConstants.RetardationTime );
				StandardVariables.Add( VariableConstants.RetardationLError );
				break;
			case ProcedureType.ContinuousRelaxationSpectrum:
				StandardVariables.Add( VariableConstants.RelaxationH );
				StandardVariables.Add( VariableConstants.RelaxationTime );
				StandardVariables.Add( VariableConstants.RelaxationHError );
				break;
			case ProcedureType.Conditioning:
				if ( RampType == 2 ) //Axial
				{
					AddStandardVariables( _axialStandardVariables );
				}
				break; 	
			}
			_standardVariablesInitialized = true;
		}

		/// <summary>
		/// Adds the standard variable.
		/// </summary>
		/// <param name="variableToAdd">The variable to add.</param>
		protected void AddStandardVariable( Guid variableToAdd )
		{
			// Skips duplicates, and does nothing until StandardVariables has been built.
			if ( StandardVariables != null && !StandardVariables.Contains( variableToAdd ) )
			{
				StandardVariables.Add( variableToAdd );
			}
		}

		/// <summary>
		/// Adds the standard variables.
		/// </summary>
		/// <param name="variablesToAdd">The variable to add.</param>
		protected void AddStandardVariables( Guid[] variablesToAdd )
		{
			// Does nothing until StandardVariables has been built.
			if ( StandardVariables != null )
			{
				foreach ( Guid s in variablesToAdd )
				{
					StandardVariables.Add( s );
				}
			}
		}

		/// <summary>
		/// Replaces the standard variable.
		/// </summary>
		/// <param name="variableToRemove">The variable to remove.</param>
		/// <param name="variableToAdd">The variable to add.</param>
		protected void ReplaceStandardVariable( Guid variableToRemove, Guid variableToAdd )
		{
			if ( StandardVariables != null )
			{
				// Replaces only the first occurrence. If the variable is absent, nothing changes.
				for ( int i = 0; i < StandardVariables.Count; i++ )
				{
					if ( StandardVariables[ i ] == variableToRemove )
					{
						StandardVariables[ i ] = variableToAdd;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Initializes the uneditable variables.
		/// </summary>
		protected virtual void InitializeUneditableVariables()
		{
			// YShiftBase and bTBase can only change through their sources, which is why editing
			// bTTotal or YShiftTotal moves the delta part and keeps the base.
			UneditableVariables = new List<Guid> { VariableConstants.YShiftBase, VariableConstants.bTBase };
			_uneditableVariablesInitialized = true;
		}

		/// <summary>
		/// Calculates the user value.  Requires the user variable to exist in the _userVariables array, has no checks in place to validate this.
		/// </summary>
		/// <param name="variableId">Variable ID.</param>
		/// <param name="variableIndex">Column index in _resultsMatrix.</param>
		/// <param name="pointNumber">Point index.</param>
		/// <param name="absent">If true, does not report result values in the matrix.</param>
		/// <returns>The calculated value.</returns>
		private double CalcUserValue( Guid variableId, int variableIndex, int pointNumber, bool absent )
		{
			double result = Double.NaN;

			// The id must already be in _userVariables; the indexer throws KeyNotFoundException
			// otherwise. Callers check ContainsKey or call PrepareUserVariable first.
			UserDefinedVariableCompiled userVariable = _userVariables[ variableId ];
			if ( userVariable != null )
			{
				if (userVariable.Compiled)
				{
					List<UserDefinedVariableItem> usedVariables = userVariable.RequiredItems;

					foreach ( UserDefinedVariableItem vi in usedVariables )
					{
						Guid id = vi.Id;
						bool isFirst = vi.IsFirst;
						bool isLast = vi.IsLast;
						bool isMin = vi.IsMin;
						bool isMax = vi.IsMax;
						bool isMean = vi.IsMean;

						// Could be in zone scalars or file scalars.
						// Cannot be in options or geometry, the compile would fail for those.
						// Remember, you cannot reference other user defined variables in a user defined variable equation.
						// You may make a cascade of equations that use them.
						if ( !_matrix.ContainsVariable( id ) )
						{
							// IF this is a user defined variable, we have a special case. We need to force it on temporary.
							bool found = false;
							double usedValue = Double.NaN;
							if ( _userVariables.ContainsKey( id ) )
							{
								// The variable is a user variable. It may not be being used, so it won't be on.
								// But we must have it on to compute. We turn it on, but "absent", since it is temporary.
								usedValue = CalcUserValue( id, -1, pointNumber, true );
								found = true;
							}
							else
							{
								UserDefinedVariable userVariableFromMap = CheckForCalculatedUserVariable( id );
								if ( userVariableFromMap != null )
								{
									// We have to calculate on the fly. We do not put it into the matrix. It is temporary for calc.
									// We still have to prepare, so we can compute.
									PrepareUserVariable( userVariableFromMap );
									usedValue = CalcUserValue( id, -1, pointNumber, true );
									found = true;
								}
							}
							if ( !found )
							{
								// Lookup order for an id that is neither a column nor a user
								// variable: zone scalars first, then the sample's user scalars,
								// then the sample's own scalars. If none hold it, NaN is passed to
								// the equation.
								Scalar returnValue = null;
								if ( Matrix.Zone.ScalarPool.ContainsScalar( id ) )
									returnValue = Matrix.Zone.ScalarPool[ id ];
								else if ( Matrix.File != null && Matrix.File.Sample != null )
								{
									if ( Matrix.File.Sample.UserScalars.ContainsScalar( id ) )
										returnValue = Matrix.File.Sample.UserScalars[ id ];
									else if ( Matrix.File.Sample.ScalarPool.ContainsScalar( id ) )
										returnValue = Matrix.File.Sample.ScalarPool[ id ];
								}
								if (returnValue != null)
								{
									usedValue = returnValue.GetDouble();
									Guid scalarGuid = returnValue.VariableId;
									if ( scalarGuid != Guid.Empty )
									{
										Variable scalarVariable = GetVariableForUserDefinedCalculation( scalarGuid );
										if ( scalarVariable != null )
										{
											// Equations work in display units, so scalar values
											// are converted with the document's variable
											// preferences before use.
											usedValue = scalarVariable.ConvertToDisplay( usedValue, Matrix.File != null ? ( ( IVariablesHandler )Matrix.File.Doc ).VariablePreferences : ( MainApp.App as IVariablesApp ).VariablesHandler.VariablePreferences, null );
										}
									}
								}
							}

							userVariable.SetRequiredValue( id, usedValue, isFirst, isLast, isMin, isMax, isMean );
						}
						else
						{
							double value = Double.NaN;
							// Aggregate references (max, min, mean) use the whole column. First
							// and last references read point 0 and the last point. Any other
							// reference reads the point being calculated.
							if ( isMax )
								value = Matrix.GetMax( id );
							else if ( isMin )
								value = Matrix.GetMin( id );
							else if ( isMean )
								value = Matrix.GetMean( id );
							else
								value = Matrix.GetDouble( id, isFirst ? 0 : isLast ? Matrix.PointCount - 1 : pointNumber );
							Variable variable = GetVariableForUserDefinedCalculation( id );
							if ( variable != null )
								value = variable.ConvertToDisplay( value, ( MainApp.App as IVariablesApp ).VariablesHandler.VariablePreferences, null);
							userVariable.SetRequiredValue( id, value, isFirst, isLast, isMin, isMax, isMean );
						}
					}

					// All required values are set before evaluation. A value that could not be
					// found reaches the equation as NaN.
					result = userVariable.Evaluate();

					if ( !absent )
						RegisterResult( variableIndex, pointNumber, result );
				}
				else
				{
					// You can also have a user variable that we cannot compile. In that case we just fill it all with NaN.
					// But if we become compilable, we will get requests to calc again.
					if ( !absent )
						RegisterResult( variableIndex, pointNumber, Double.NaN );
				}
			}
			return result;
		}

		/// <summary>
		/// We need to use IVariable units in our calculations.
		/// However, we also do not want to cause up/down of file scalars (which have no links directly to IVariables.)
		/// This function gets us the variable we need to do a scalar calculation if we have the variableId to the scalar..
		/// </summary>
		/// <param name="variableId"></param>
		/// <returns></returns>
		private Variable GetVariableForUserDefinedCalculation( Guid variableId )
		{
			Variable variable = null;
			// Caches only successful lookups, so an unknown id is looked up again on every call.
			if ( _variablesToCalculateUserDefinedValues.ContainsKey( variableId ) )
				variable = _variablesToCalculateUserDefinedValues[ variableId ];
			else
			{
				variable = VariablesManager.Instance.FindVariable( variableId );
				if (variable != null)
					_variablesToCalculateUserDefinedValues.Add( variableId, variable );
			}
			return variable;
		}

		/// <summary>
		/// Prepares the user variable for usage.  This allows us to cache our compiled equation and determine dependencies.
		/// </summary>
		/// <param name="userVariable">The user variable to prepare.</param>
		private void PrepareUserVariable( UserDefinedVariable userVariable )
		{
			// After a user makes a change in the user defined variables dialog, this function may be called again.
			if ( _userVariables.ContainsKey( ( ( Variable )userVariable ).Id ) )
			{
				// we are recomputing.  Remove the last compiled dependency loop, it will be replaced.
				_userVariables.Remove( ( ( Variable )userVariable ).Id );
			}

			// Ids the equation referenced when it was last compiled.
			List<Guid> requiredIds = userVariable.RequiredItemIds;

			// We permit User variables to evaluate/calc with missing required Ids that are not available, but might be re-provided later.
			// Since these are not known variables, we don't know what variable types they are, so we can't evaluate until we know.
			// In this case, we recompile the equation here with only what we know.  If later they become defined, we will remodify our
			// dependency list and force a recalc.
			bool allVariablesKnown = true;
			// An id counts as known if it is either a variable or a scalar. One unknown id forces
			// the recompile below.
			foreach ( Guid guid in requiredIds )
			{
				Variable knownVariable = VariablesManager.Instance.FindVariable( guid );
				if ( knownVariable == null )
				{
					if ( ! ScalarManager2.Instance.Contains( guid ) )
						allVariablesKnown = false;
				}
			}

			if ( ! allVariablesKnown )
			{
				// Filter out variables to those that we can compile.
				Dictionary<string, Guid> validVariables = new Dictionary<string, Guid>();
				// Put all the variables in found in the zone in first.
				foreach ( ScalarLocation scalarLocation in Matrix.Zone.ScalarPool.VisibleScalars )
				{
					Scalar scalar = Matrix.Zone.ScalarPool.GetScalar( scalarLocation );
					if ( scalar.VariableId != Guid.Empty )
					{
						// Zone scalars are added before matrix columns. Because a name is added
						// only once, a zone scalar keeps a name that a column shares.
						AddVariableToUserVariableVocabulary(scalar.VariableId, validVariables );
					}
				}
				// Now all of these variables we have in our matrix that use variables we can use in equations.
				foreach ( Guid columnId in Matrix.GetVariables() )
				{
					AddVariableToUserVariableVocabulary( columnId, validVariables );
				}
				// Recompiles the last displayed equation against only the names found in this zone
				// and matrix. If an id becomes known later, a variables-manager change re-prepares
				// the variable.
				userVariable.SetEquation( userVariable.LastDisplayEquation, new List<string>( validVariables.Keys.ToArray() ),new List<Guid>( validVariables.Values.ToArray() ) );
			}
			// Replaces the entry removed at the top. Every prepared user variable has exactly one
			// compiled entry in _userVariables.
			UserDefinedVariableCompiled compiledUserDefined = new UserDefinedVariableCompiled( userVariable );
			_userVariables.Add( ( ( Variable )userVariable ).Id, compiledUserDefined );
			requiredIds = compiledUserDefined.RequiredItemIds;

			// If is compiled, it depends on our ZoneScalars and Sample because it may use either external file data or scalars.
			if ( compiledUserDefined.Compiled )
			{
				// Compiled equations may read zone or sample scalars. Listing these objects as
				// requirements subscribes to them and dirties the variable when they change.
				requiredIds.Add( ResultsFileMonitorableObjects.ZoneScalars );
				requiredIds.Add( ResultsFileMonitorableObjects.Sample );
			}

			// If this is a variable we have, then we know it is available.  Change its calculated state if it is not compiled into its equation.
			if ( _matrix.ContainsVariable( ( ( Variable )userVariable ).Id ) )
			{
				int index = _matrix.GetVariableIndex( ( ( Variable )userVariable ).Id );
				// A user column with an equation is calculated; one with an empty equation holds
				// values typed in and is stored.
				_matrix[ index ].Calculated = ! string.IsNullOrEmpty( compiledUserDefined.Equation );
			}

			// If this id already has a requirements entry, PopulateVariablesRequiredBy keeps the
			// existing one.
			PopulateVariablesRequiredBy( ( ( Variable )userVariable ).Id, requiredIds.ToArray() );

			// Subscribes once per calculator, however many user variables are prepared. Dispose
			// removes both handlers when this flag is set.
			if ( ! _monitoringVariablesManager )
			{
				// Now we register our dependency on the IVariablesManager if it is a Variable we're using.
				VariablesManager.Instance.Events.OnChangedUntransacted += userVariable_VariablesChanged;
				( MainApp.App as IVariablesApp ).UnitDisplayNamesChanged += mainApp_UnitsChanged;
				_monitoringVariablesManager = true;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="id"></param>
		/// <param name="vocabularyToGuid"></param>
		private void AddVariableToUserVariableVocabulary(Guid id, Dictionary<string, Guid> vocabularyToGuid)
		{
			Variable variable = VariablesManager.Instance.FindVariable( id );
			// The id must be known to VariablesManager. Its name, with spaces and brackets
			// replaced, becomes the token an equation uses for it.
			string shortName = UserDefinedVariable.ReplaceSpacesAndBrackets( variable.Name );
			if ( ! vocabularyToGuid.ContainsKey(shortName))
				vocabularyToGuid.Add( shortName, id );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mainApp_UnitsChanged( object sender, EventArgs e )
		{
			// User equations run in display units. A change of unit names or preferences therefore
			// dirties everything that depends on zone scalars, which includes every compiled user
			// variable.
			OnZoneScalarsChanged( null, null );
		}

		private void userVariable_VariablesChanged( object sender, SingleEventArgs e )
		{
			// Only modify and remove events matter here; other event types are ignored.
			VariableModifiedEventArgs varModified = e as VariableModifiedEventArgs;
			if ( varModified != null )
			{
				Guid currentId = varModified.Id;
				if ( _userVariables.ContainsKey( currentId ) )
				{
					// Yep it is a user variable that can be compiled.
					// Mark its values as dirty.
					MarkAsDirtyValuesAffectedBy( currentId, true );
					// Dropping the compiled entry forces PrepareUserVariable before the next
					// calculation of this id, through CalcValue's lookup path.
					RemoveUserVariable( currentId );
					if ( _variablesRequiredBy.ContainsKey( currentId ) )
						_variablesRequiredBy.Remove( currentId );

					// NewId differs from Id on a rename. The renamed variable is prepared under
					// its new id if it has a calculable equation.
					UserDefinedVariable compilable = CheckForCalculatedUserVariable( varModified.NewId );
					if ( compilable != null )
					{
						// The caller did a rename and this variable is new, and can be compiled.
						PrepareUserVariable( compilable );
					}
				}
			}
			else
			{
				VariableRemovedEventArgs varRemoved = e as VariableRemovedEventArgs;
				if ( varRemoved != null )
				{
					Guid removing = varRemoved.Id;
					if ( _userVariables.ContainsKey( removing ) )
					{
						// This was a user variable. It is being removed. Mark its values as dirty.
						MarkAsDirtyValuesAffectedBy( removing, true );
						// A removal also drops the requirements entry, so a variable re-added
						// later under this id can register fresh dependencies.
						RemoveUserVariable( removing );

						// Clear dependencies on this removing variable.
						if ( _variablesRequiredBy.ContainsKey( removing ) )
							_variablesRequiredBy.Remove( removing );
					}
				}
			}
		}

		private void RemoveUserVariable( Guid id )
		{
			if ( _userVariables.ContainsKey( id ) )
				_userVariables.Remove( id );
		}

		/// <summary>
		/// Checks for calculated user variable by its guid.
		/// </summary>
		/// <param name="id">The guid of the user variable.</param>
		/// <returns>
		/// a user variable if the guid is a compilable and calculated user variable; <c>null</c> if not.
		/// </returns>
		private UserDefinedVariable CheckForCalculatedUserVariable( Guid id )
		{
			UserDefinedVariable uservariable = VariablesManager.Instance.FindVariable( id ) as UserDefinedVariable;
			// Null unless the id names a user-defined variable whose IsCalculated is true.
			return uservariable == null ? null : uservariable.IsCalculated ? uservariable : null;
		}

		/// <summary>
		/// 
		/// </summary>
		private void InitializeAllUserVariables()
		{
			// Prepares every calculated user variable that is already a column, so its
			// dependencies are registered before availability is worked out.
			List<Guid> colIds = _matrix.GetVariables();
			foreach ( Guid id in colIds )
			{
				UserDefinedVariable userVariableFromMap = CheckForCalculatedUserVariable( id );
				if ( userVariableFromMap != null )
				{
					// This is a variable that makes sense.
					PrepareUserVariable( userVariableFromMap );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcViscosity( int variableIndex, int pointNumber )
		{
			double shearRate = Matrix.GetDouble( VariableConstants.ShearRate, pointNumber );
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
            // Viscosity = stress / rate: 100 / 10 = 10. A zero rate gives ±Infinity, or NaN when
            // stress is also zero; no exception is thrown.
            RegisterResult( variableIndex, pointNumber, shearStress / shearRate);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcShearStress( int variableIndex, int pointNumber )
		{
			double shearRate = Matrix.GetDouble( VariableConstants.ShearRate, pointNumber );
			double viscosity = Matrix.GetDouble( VariableConstants.Viscosity, pointNumber );
			RegisterResult( variableIndex, pointNumber, viscosity * shearRate );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
        private void CalcShearRate(int variableIndex, int pointNumber)
        {
            double shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            double viscosity = Matrix.GetDouble(VariableConstants.Viscosity, pointNumber);
            RegisterResult(variableIndex, pointNumber, shearStress / viscosity);
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcTransientViscosity( int variableIndex, int pointNumber )
		{
			double shearRate = Matrix.GetDouble( VariableConstants.ShearRate, pointNumber );
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
			RegisterResult( variableIndex, pointNumber, shearStress / shearRate );
		}

		/// <summary>
		/// Calculate Torque Zone (Torque - Start Torque of Zone)
		/// </summary>
		/// <param name="variableIndex">Matrix Variable Index</param>
		/// <param name="pointNumber">Matrix Point Number</param>
		private void CalcTorqueZone( int variableIndex, int pointNumber )
		{
			// Without the zone's start-torque scalar the offset is 0, and TorqueZone equals
			// Torque.
			double startTorque =Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.TorqueAtStart)?Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.TorqueAtStart ].GetDouble() : 0;
			double torque = Matrix.GetDouble( VariableConstants.Torque, pointNumber );
			RegisterResult( variableIndex, pointNumber, torque - startTorque );
		}

		///<summary>
		/// Calculate Displacement Zone ( Displacement- Start Displacement  of the Zone)
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcDisplacementZone( int variableIndex, int pointNumber )
		{
			double startDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains( General.ScalarIds.DisplacementAtStart )? Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.DisplacementAtStart ].GetDouble() : 0;
			double displacement = Matrix.GetDouble( VariableConstants.Displacement, pointNumber );
			RegisterResult( variableIndex, pointNumber, displacement - startDisplacement );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcZoneTime( int variableIndex, int pointNumber )
		{
			// Copies TimeSeconds for the same point with no offset; ExperimentTimeSeconds does the
			// same.
			double time = Matrix.GetDouble( VariableConstants.TimeSeconds, pointNumber );
			RegisterResult( variableIndex, pointNumber, time );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcExperimentTime( int variableIndex, int pointNumber )
		{
			double time = Matrix.GetDouble( VariableConstants.TimeSeconds, pointNumber );
			RegisterResult( variableIndex, pointNumber, time );
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		public virtual void CalcCompliance( int variableIndex, int pointNumber )
		{
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
			double strain = Matrix.GetDouble( VariableConstants.Strain, pointNumber );
			RegisterResult( variableIndex, pointNumber, strain / shearStress );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcModulus( int variableIndex, int pointNumber )
		{
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
			double strain = Matrix.GetDouble( VariableConstants.Strain, pointNumber );
			RegisterResult( variableIndex, pointNumber, shearStress / strain );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGlobalTime( int variableIndex, int pointNumber )
		{
			// Global time = zone time + the zone's elapsed time at start, which is 0 when the
			// scalar is missing.
			double startTime = Matrix.Zone.ScalarPool.MainBucket.Contains( General.ScalarIds.ElapsedTimeAtStart )? Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.ElapsedTimeAtStart ].GetDouble() : 0;
			double time = Matrix.GetDouble( VariableConstants.ZoneTimeSeconds, pointNumber );
			RegisterResult( variableIndex, pointNumber, time + startTime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcClockTime( int variableIndex, int pointNumber )
		{
			// Without RunDateTime, NaN is registered in place of a date.
			if ( Matrix.File != null && Matrix.File.ScalarPool.MainBucket.Contains( General.ScalarIds.RunDateTime ) )
			{
				double seconds = Matrix.GetDouble( VariableConstants.TimeSeconds, pointNumber );
				// Example: a run date at 10:00:00 plus 90 seconds gives 10:01:30.
				DateTime resultValue = Matrix.File.RunDateTime + TimeSpan.FromSeconds( seconds );
				RegisterResult( variableIndex, pointNumber, resultValue );
			}
			else
				RegisterResult( variableIndex, pointNumber, Double.NaN );
		}

	    /// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcOneOverK( int variableIndex, int pointNumber )
		{
			double temperature = Matrix.GetDouble( VariableConstants.Temperature, pointNumber );
			// Reciprocal absolute temperature: 25 gives 1 / 298.15 ≈ 0.0033540.
			RegisterResult( variableIndex, pointNumber, ( 1.0 / ( temperature - -273.15 ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcNormalStressCoefficient( int variableIndex, int pointNumber )
		{
			double normalStress = Matrix.GetDouble( VariableConstants.NormalStress, pointNumber );
			double shearRate = Matrix.GetDouble( VariableConstants.ShearRate, pointNumber );
			// Coefficient = normal stress / rate²: 200 / 10² = 2.
			RegisterResult( variableIndex, pointNumber, normalStress / ( shearRate * shearRate ) );
		}

		/// <summary>
		/// Frequency calculation from angular frequency: f = angular frequency / 2 PI.
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcFrequency( int variableIndex, int pointNumber )
		{
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			// Example: 6.2832 / (2π) = 1.0.
			RegisterResult( variableIndex, pointNumber, angularFrequency / ( 2 * Math.PI ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcAngularFrequency( int variableIndex, int pointNumber )
		{
			double frequency = Matrix.GetDouble( VariableConstants.Frequency, pointNumber );
			RegisterResult( variableIndex, pointNumber, frequency * ( 2 * Math.PI ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcEtaPrime( int variableIndex, int pointNumber )
		{
			double gDoublePrime = Matrix.GetDouble( VariableConstants.GDoublePrime, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			// η' = G'' / ω: 50 / 10 = 5. CalcEtaDoublePrime uses G' the same way.
			RegisterResult( variableIndex, pointNumber, gDoublePrime / angularFrequency );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGStar( int variableIndex, int pointNumber )
		{
			double gPrime = Matrix.GetDouble( VariableConstants.GPrime, pointNumber );
			double gDoublePrime = Matrix.GetDouble( VariableConstants.GDoublePrime, pointNumber );

			// Magnitude of the complex modulus: G' = 3 and G'' = 4 give G* = 5.
			RegisterResult( variableIndex, pointNumber, Math.Sqrt( gPrime * gPrime + gDoublePrime * gDoublePrime ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcEtaDoublePrime( int variableIndex, int pointNumber )
		{
			double gPrime = Matrix.GetDouble( VariableConstants.GPrime, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			RegisterResult( variableIndex, pointNumber, gPrime / angularFrequency );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcEtaStar( int variableIndex, int pointNumber )
		{
			double etaPrime = Matrix.GetDouble( VariableConstants.EtaPrime, pointNumber );
			double etaDoublePrime = Matrix.GetDouble( VariableConstants.EtaDoublePrime, pointNumber );

			RegisterResult( variableIndex, pointNumber, Math.Sqrt( etaPrime * etaPrime + etaDoublePrime * etaDoublePrime ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcJPrime( int variableIndex, int pointNumber )
		{
			double jStar = Matrix.GetDouble( VariableConstants.JStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

			RegisterResult( variableIndex, pointNumber, jStar * Math.Cos( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcJDoublePrime( int variableIndex, int pointNumber )
		{
			double jStar = Matrix.GetDouble( VariableConstants.JStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

			RegisterResult( variableIndex, pointNumber, jStar * Math.Sin( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcJStar( int variableIndex, int pointNumber )
		{
			double gStar = Matrix.GetDouble( VariableConstants.GStar, pointNumber );
			// J* = 1 / G*: G* = 5 gives 0.2. A zero G* gives Infinity.
			RegisterResult( variableIndex, pointNumber, ( 1.0 / gStar ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcDelta( int variableIndex, int pointNumber )
		{
			double firstComponent;		// could be elastic or G'
			double secondComponent;		// could be viscous or G"
			if ( ! _isLinear )
			{
				firstComponent = Matrix.GetDouble( VariableConstants.GPrime, pointNumber );
				secondComponent = Matrix.GetDouble( VariableConstants.GDoublePrime, pointNumber );
			}
			else
			{
				firstComponent = Matrix.GetDouble( VariableConstants.EPrime, pointNumber );
				secondComponent = Matrix.GetDouble( VariableConstants.EDoublePrime, pointNumber );
			}
			
			// The ratio of the second (loss) component to the first (storage) component. Dividing
			// by a zero first component gives ±Infinity, and 0/0 gives NaN. A NaN ratio leaves
			// delta as NaN.
			double germanDelta = secondComponent / firstComponent;

			double delta = Double.NaN;
			if ( !Double.IsNaN( germanDelta ) )
			{
				// atan of the absolute ratio gives an angle in [0, π/2]. The branches below place
				// it in the right quadrant from the signs. For example, first = -1 and second = 1
				// gives atan(1) = π/4, so delta = π - π/4 ≈ 2.356. First = 1 and second = -1 gives
				// -π/4. First = 0 with a positive second gives atan(∞) = π/2.
				delta =	Math.Atan( Math.Abs( germanDelta ) );
				if ( secondComponent > 0.0 && firstComponent < 0.0 )
				{
					delta = Math.PI - delta;
				}
				else if ( secondComponent < 0.0 && firstComponent < 0.0 )
				{
					delta = Math.PI + delta;
				}
				else if ( secondComponent < 0.0 && firstComponent > 0.0 )
				{
					delta = -delta;
				}
			}

			RegisterResult( variableIndex, pointNumber, delta );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcTanDelta( int variableIndex, int pointNumber )
		{
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			// Uses Delta as stored in radians; values near π/2 give very large results.
			double tanDelta = Math.Tan( delta );
			RegisterResult( variableIndex, pointNumber, tanDelta );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGStarSinDelta( int variableIndex, int pointNumber )
		{
			double gStar = Matrix.GetDouble( VariableConstants.GStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			RegisterResult( variableIndex, pointNumber, gStar * Math.Sin( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGStarOverSinDelta( int variableIndex, int pointNumber )
		{
			double gStar = Matrix.GetDouble( VariableConstants.GStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			// At δ = 0, sin δ is 0 and the result is ±Infinity.
			RegisterResult( variableIndex, pointNumber, gStar / Math.Sin( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGPrime( int variableIndex, int pointNumber )
		{
			double etaStar = Matrix.GetDouble( VariableConstants.EtaStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			// G' = η* · ω · cos δ. For η* = 5, ω = 1 and δ = 0.9273, this gives 3.
			RegisterResult( variableIndex, pointNumber, etaStar * angularFrequency * Math.Cos( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcGDoublePrime( int variableIndex, int pointNumber )
		{
			double etaStar = Matrix.GetDouble( VariableConstants.EtaStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			RegisterResult( variableIndex, pointNumber, etaStar * angularFrequency * Math.Sin( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcYShiftTotal( int variableIndex, int pointNumber )
		{
			double yShiftBase = Matrix.GetDouble( VariableConstants.YShiftBase, pointNumber );
			double yShiftDelta = Matrix.GetDouble( VariableConstants.YShiftDelta, pointNumber );
			// Shifts add in log space: a base of 1.0 and a delta of 0.5 give a total of 1.5.
			RegisterResult( variableIndex, pointNumber, yShiftBase + yShiftDelta );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcaT( int variableIndex, int pointNumber )
		{
			double xShift = Matrix.GetDouble( VariableConstants.XShift, pointNumber );
			// The shift factor is 10 to the log shift: an XShift of 2 gives 100. The bT factors
			// below do the same with their Y shifts.
			RegisterResult( variableIndex, pointNumber, ( Math.Pow( 10.0, xShift ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcbTBase( int variableIndex, int pointNumber )
		{
			double yShift = Matrix.GetDouble( VariableConstants.YShiftBase, pointNumber );
			RegisterResult( variableIndex, pointNumber, ( Math.Pow( 10.0, yShift ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcbTDelta( int variableIndex, int pointNumber )
		{
			double yShift = Matrix.GetDouble( VariableConstants.YShiftDelta, pointNumber );
			RegisterResult( variableIndex, pointNumber, ( Math.Pow( 10.0, yShift ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcbTTotal( int variableIndex, int pointNumber )
		{
			double yShiftTotal = Matrix.GetDouble( VariableConstants.YShiftTotal, pointNumber );
			RegisterResult( variableIndex, pointNumber, ( Math.Pow( 10.0, yShiftTotal ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcStiffness( int variableIndex, int pointNumber )
		{
			double torque = Matrix.GetDouble( VariableConstants.OscillatoryTorque, pointNumber );
			double displacement = Matrix.GetDouble( VariableConstants.OscillatoryDisplacement, pointNumber );
			RegisterResult( variableIndex, pointNumber, torque / displacement );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcStrainRatio( int variableIndex, int pointNumber )
		{
			double displacement = Matrix.GetDouble( VariableConstants.OscillatoryDisplacement, pointNumber );
			double displacementCommanded = Matrix.GetDouble( VariableConstants.OscillatoryDisplacementCommanded, pointNumber );
			RegisterResult( variableIndex, pointNumber, displacement / displacementCommanded );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcOscillatoryStrainRate( int variableIndex, int pointNumber )
		{
			double strain = Matrix.GetDouble( VariableConstants.OscillatoryStrain, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			RegisterResult( variableIndex, pointNumber, strain * angularFrequency );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcYShift( int variableIndex, int pointNumber )
		{
			// Same value, but with sign swap.
			double xShift = Matrix.GetDouble( VariableConstants.XShift, pointNumber );
			// The Y shift variables report XShift with its sign swapped: 0.7 gives -0.7.
			RegisterResult( variableIndex, pointNumber, -( xShift ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcExtensionalCompliance( int variableIndex, int pointNumber )
		{
			double extensionalStress = Matrix.GetDouble( VariableConstants.ExtensionalStress, pointNumber );
			double extensionalStrain = Matrix.GetDouble( VariableConstants.ExtensionalStrain, pointNumber );
			RegisterResult( variableIndex, pointNumber, extensionalStrain / extensionalStress );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcExtensionalModulus( int variableIndex, int pointNumber )
		{
			double extensionalStress = Matrix.GetDouble( VariableConstants.ExtensionalStress, pointNumber );
			double extensionalStrain = Matrix.GetDouble( VariableConstants.ExtensionalStrain, pointNumber );
			RegisterResult( variableIndex, pointNumber, extensionalStress / extensionalStrain );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcDPrime( int variableIndex, int pointNumber )
		{
			double dStar = Matrix.GetDouble( VariableConstants.DStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

			RegisterResult( variableIndex, pointNumber, dStar * Math.Cos( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcDDoublePrime( int variableIndex, int pointNumber )
		{
			double dStar = Matrix.GetDouble( VariableConstants.DStar, pointNumber );
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );

			RegisterResult( variableIndex, pointNumber, dStar * Math.Sin( delta ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcDStar( int variableIndex, int pointNumber )
		{
			double eStar = Matrix.GetDouble( VariableConstants.EStar, pointNumber );
			// D* = 1 / E*: E* = 4 gives 0.25.
			RegisterResult( variableIndex, pointNumber, ( 1.0 / eStar ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		private void CalcEStar( int variableIndex, int pointNumber )
		{
			double ePrime = Matrix.GetDouble( VariableConstants.EPrime, pointNumber );
			double eDoublePrime = Matrix.GetDouble( VariableConstants.EDoublePrime, pointNumber );

			RegisterResult( variableIndex, pointNumber, Math.Sqrt( ePrime * ePrime + eDoublePrime * eDoublePrime ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromViscosity( int pointNumber )
		{
            double viscosity = InputValue.GetDouble();
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
            // Keeps ShearStress and moves ShearRate. With ActivateColumn.No, a column that is not
            // active is not switched on.
            Matrix.SetValue(VariableConstants.ShearRate, pointNumber, shearStress / viscosity, ActivateColumn.No, FromExperiment);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
        private void CalcFromTransientViscosity(int pointNumber)
        {
            double transientViscosity = InputValue.GetDouble();

			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
			Matrix.SetValue( VariableConstants.ShearRate, pointNumber, shearStress / transientViscosity, ActivateColumn.No, FromExperiment);
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromTorqueZone( int pointNumber )
		{
			double torqueZone = InputValue.GetDouble();
			// Since this scalar is not normally user editable, we should not need to convert units here.
			double startTorque =Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.TorqueAtStart)? Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.TorqueAtStart ].GetDouble() : 0.0;
			// Inverse of CalcTorqueZone: adds back the zone's start torque, which is 0 if the
			// scalar is missing.
			Matrix.SetValue( VariableConstants.Torque, pointNumber, torqueZone + startTorque, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromDisplacementZone( int pointNumber )
		{
			double displacementZone = InputValue.GetDouble();
			// Since this scalar is not normally user editable, we should not need to convert units here.
			double startDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains( General.ScalarIds.DisplacementAtStart )?Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.DisplacementAtStart ].GetDouble() : 0.0;
			Matrix.SetValue( VariableConstants.Displacement, pointNumber, displacementZone + startDisplacement, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGlobalTime( int pointNumber )
		{
			double globalTime = InputValue.GetDouble();
			// Since this scalar is not normally user editable, we should not need to convert units here.
			double startTime = Matrix.Zone.ScalarPool.MainBucket.Contains(General.ScalarIds.ElapsedTimeAtStart)?Matrix.Zone.ScalarPool.MainBucket[ General.ScalarIds.ElapsedTimeAtStart ].GetDouble() : 0;
			// Inverse of CalcGlobalTime: subtracts the zone's elapsed time at start.
			Matrix.SetValue( VariableConstants.TimeSeconds, pointNumber, globalTime - startTime, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// Editing the clock time does not change other values.
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromClockTime( int pointNumber )
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOneOverK( int pointNumber )
		{
			double oneOverK = InputValue.GetDouble();
			// Inverse of CalcOneOverK: 0.0033540 gives 1 / 0.0033540 - 273.15 ≈ 25. Zero gives
			// Infinity.
			Matrix.SetValue( VariableConstants.Temperature, pointNumber, ( 1.0 / oneOverK + -273.15 ), ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromNormalStressCoefficient( int pointNumber )
		{
			double normalStressCoefficient = InputValue.GetDouble();
			double shearRate = Matrix.GetDouble( VariableConstants.ShearRate, pointNumber );
			// Keeps the shear rate and rescales normal stress: 2 × 10² = 200.
			Matrix.SetValue( VariableConstants.NormalStress, pointNumber, normalStressCoefficient * shearRate * shearRate, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromZoneTime( int pointNumber )
		{
			double zoneTime = InputValue.GetDouble();
			Matrix.SetValue( VariableConstants.TimeSeconds, pointNumber, zoneTime, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromExperimentTime( int pointNumber )
		{
			double time = InputValue.GetDouble();
			Matrix.SetValue( VariableConstants.TimeSeconds, pointNumber, time, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromCompliance( int pointNumber )
		{
			double compliance = InputValue.GetDouble();
			double shearStress = Matrix.GetDouble( VariableConstants.ShearStress, pointNumber );
			Matrix.SetValue( VariableConstants.Strain, pointNumber, shearStress * compliance, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromExtensionalCompliance( int pointNumber )
		{
			double compliance = InputValue.GetDouble();
			double extensionalStress = Matrix.GetDouble( VariableConstants.ExtensionalStress, pointNumber );
			Matrix.SetValue( VariableConstants.ExtensionalStrain, pointNumber, extensionalStress * compliance, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromModulus( int pointNumber )
		{
			double modulus = InputValue.GetDouble();
			double strain = Matrix.GetDouble( VariableConstants.Strain, pointNumber );
			Matrix.SetValue( VariableConstants.ShearStress, pointNumber, strain * modulus, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromExtensionalModulus( int pointNumber )
		{
			double modulus = InputValue.GetDouble();
			double strain = Matrix.GetDouble( VariableConstants.ExtensionalStrain, pointNumber );
			Matrix.SetValue( VariableConstants.ExtensionalStress, pointNumber, strain * modulus, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromFrequency( int pointNumber )
		{
			double frequency = InputValue.GetDouble();
			// Nothing happens if the matrix has no AngularFrequency column.
			if ( Matrix.ContainsVariable( VariableConstants.AngularFrequency ) )
			{
				// The only back-calculation that activates its target column. 1 Hz gives 6.2832.
				Matrix.SetValue( VariableConstants.AngularFrequency, pointNumber, frequency * ( 2 * Math.PI ), ActivateColumn.Yes, FromExperiment );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromEtaPrime( int pointNumber )
		{
			double etaPrime = InputValue.GetDouble();
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			// Only G'' changes; NaN keeps the stored G'.
			double gDoublePrime = etaPrime * angularFrequency;
			CalcFromOscillatory( pointNumber, gDoublePrime, Double.NaN );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGStar( int pointNumber )
		{
			double gStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			// Keeps delta and splits the new magnitude: G* = 5 at δ = 0.9273 gives G'' = 4 and G'
			// = 3.
			double gDoublePrime = gStar * Math.Sin( delta );
			double gPrime = gStar * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromEtaDoublePrime( int pointNumber )
		{
			double etaDoublePrime = InputValue.GetDouble();
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			double gPrime = etaDoublePrime * angularFrequency;
			CalcFromOscillatory( pointNumber, Double.NaN, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromEtaStar( int pointNumber )
		{
			double etaStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			double angularFrequency = Matrix.GetDouble( VariableConstants.AngularFrequency, pointNumber );
			// Same as GStar, with η* · ω as the magnitude.
			double gDoublePrime = etaStar * Math.Sin( delta ) * angularFrequency;
			double gPrime = etaStar * Math.Cos( delta ) * angularFrequency;
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromJPrime( int pointNumber )
		{
			double jPrime = InputValue.GetDouble();
			double jDoublePrime = Matrix.GetDouble( VariableConstants.JDoublePrime, pointNumber );
			double jStar = Math.Sqrt( jPrime * jPrime + jDoublePrime * jDoublePrime );
			// Example: J' = 0.12 and J'' = 0.16 give J* = 0.2 and δ = atan(1.333) ≈ 0.9273. That
			// makes G'' = 5 × 0.8 = 4 and G' = 5 × 0.6 = 3.
			double delta = Math.Atan( jDoublePrime / jPrime );
			double gDoublePrime = ( 1.0 / jStar ) * Math.Sin( delta );
			double gPrime = ( 1.0 / jStar ) * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromJDoublePrime( int pointNumber )
		{
			double jDoublePrime = InputValue.GetDouble();
			double jPrime = Matrix.GetDouble( VariableConstants.JPrime, pointNumber );
			double jStar = Math.Sqrt( jPrime * jPrime + jDoublePrime * jDoublePrime );
			double delta = Math.Atan( jDoublePrime / jPrime );
			double gDoublePrime = ( 1.0 / jStar ) * Math.Sin( delta );
			double gPrime = ( 1.0 / jStar ) * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromJStar( int pointNumber )
		{
			double jStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			double gDoublePrime = ( 1.0 / jStar ) * Math.Sin( delta );
			double gPrime = ( 1.0 / jStar ) * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromDelta( int pointNumber )
		{
			double delta = InputValue.GetDouble();
			// Keeps the magnitude of whichever pair _isLinear selects and rotates it to the new
			// angle.
			double gStar = !_isLinear ? Matrix.GetDouble( VariableConstants.GStar, pointNumber ) : Matrix.GetDouble( VariableConstants.EStar, pointNumber );
			double gDoublePrime = gStar * Math.Sin( delta );
			double gPrime = gStar * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGStarOverSinDelta( int pointNumber )
		{
			double gStarOverSinDelta = InputValue.GetDouble();
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			double gStar = gStarOverSinDelta * Math.Sin( delta );
			double gDoublePrime = gStar * Math.Sin( delta );
			double gPrime = gStar * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGStarSinDelta( int pointNumber )
		{
			double gStarSinDelta = InputValue.GetDouble();
			double delta = Matrix.GetDouble( VariableConstants.Delta, pointNumber );
			// At δ = 0 the division gives Infinity or NaN, which then reaches both components.
			double gStar = gStarSinDelta / Math.Sin( delta );
			double gDoublePrime = gStar * Math.Sin( delta );
			double gPrime = gStar * Math.Cos( delta );
			CalcFromOscillatory( pointNumber, gDoublePrime, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGPrime( int pointNumber )
		{
			double gPrime = InputValue.GetDouble();
			CalcFromOscillatory( pointNumber, Double.NaN, gPrime );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromGDoublePrime( int pointNumber )
		{
			double gDoublePrime = InputValue.GetDouble();
			CalcFromOscillatory( pointNumber, gDoublePrime, Double.NaN );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromYShiftTotal( int pointNumber )
		{
			double yShiftTotal = InputValue.GetDouble();
			double yShiftBase = Matrix.GetDouble( VariableConstants.YShiftBase, pointNumber );
			// Keeps the base shift and moves the delta: a total of 1.5 with a base of 1.0 gives a
			// delta of 0.5.
			Matrix.SetValue( VariableConstants.YShiftDelta, pointNumber, yShiftTotal - yShiftBase, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromaT( int pointNumber )
		{
			double aT = InputValue.GetDouble();
			// Math.Log10 gives -Infinity for 0 and NaN for negative input, and that value is
			// stored.
			Matrix.SetValue( VariableConstants.XShift, pointNumber, ( Math.Log10( aT ) ), ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFrombTBase( int pointNumber )
		{
			double bT = InputValue.GetDouble();
			Matrix.SetValue( VariableConstants.YShiftBase, pointNumber, ( Math.Log10( bT ) ), ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFrombTDelta( int pointNumber )
		{
			double bT = InputValue.GetDouble();
			Matrix.SetValue( VariableConstants.YShiftDelta, pointNumber, ( Math.Log10( bT ) ), ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFrombTTotal( int pointNumber )
		{
			double bT = InputValue.GetDouble();
			double yShiftBase = Matrix.GetDouble( VariableConstants.YShiftBase, pointNumber );
			// Converts to log space, then keeps the base: bT = 100 with a base of 0.5 gives a
			// delta of 1.5.
			Matrix.SetValue( VariableConstants.YShiftDelta, pointNumber, Math.Log10( bT ) - yShiftBase, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		/// <param name="gDoublePrime"></param>
		/// <param name="gPrime"></param>
		protected virtual void CalcFromOscillatory( int pointNumber, double gDoublePrime, double gPrime )
		{
			// NaN means "not supplied": the current stored component is kept. Callers that change
			// only one component pass NaN for the other.
			if ( Double.IsNaN( gDoublePrime ) )
			{
				gDoublePrime = !_isLinear ? Matrix.GetDouble( VariableConstants.GDoublePrime, pointNumber ) : Matrix.GetDouble( VariableConstants.EDoublePrime, pointNumber );
			}

			if ( Double.IsNaN( gPrime ) )
			{
				gPrime = !_isLinear ? Matrix.GetDouble( VariableConstants.GPrime, pointNumber ) : Matrix.GetDouble( VariableConstants.EPrime, pointNumber );
			}

			// Writes the G pair or the E pair according to _isLinear, which PopulateVariableMaps
			// sets from which pair the matrix holds. The storage component is written before the
			// loss component.
			Matrix.SetValue( !_isLinear ? VariableConstants.GPrime : VariableConstants.EPrime, pointNumber, gPrime, ActivateColumn.No, FromExperiment );
			Matrix.SetValue( !_isLinear ? VariableConstants.GDoublePrime : VariableConstants.EDoublePrime, pointNumber, gDoublePrime, ActivateColumn.No, FromExperiment );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromYShift( int pointNumber )
		{
			// Same value, but with sign swap.
			double yShift = InputValue.GetDouble();
			// Inverse of CalcYShift: the new value with its sign swapped goes into XShift.
			Matrix.SetValue( VariableConstants.XShift, pointNumber, -( yShift ), ActivateColumn.No, FromExperiment );
		}

		#region IGraphLegendAndTextItems Members

		/// <summary>
		/// Gets the available scalar ids, which are the only ones legal to pass to GetGraphTextItem and its friends.
		/// </summary>
		/// <value>The available scalar ids.</value>
		public virtual List<Guid> AvailableGraphLegendIds
		{
			get
			{
				// Legend items are offered only when the matrix belongs to a file. Sample and
				// procedure items depend on those objects being present.
				List<Guid> legendIds = new List<Guid>();
				if ( _matrix.File != null )
				{
					legendIds.Add( ScalarIds.GraphLegendFileName );
					legendIds.Add( ScalarIds.GraphLegendZoneName );
					if ( _matrix.File.Sample != null )
					{
						legendIds.Add( ScalarIds.GraphLegendOperator );
					}
					legendIds.Add( ScalarIds.GraphLegendGeometryName );
					if ( _matrix.File.Procedure != null )
					{
						legendIds.Add( ScalarIds.GraphLegendProcedureName );
						if ( _matrix.Zone != null && _matrix.Zone.ProcedureStepId != Guid.Empty )
						{
							legendIds.Add( ScalarIds.GraphLegendProcedureStepName );
						}
					}
					if ( _matrix.File.Sample != null )
					{
						legendIds.Add( ScalarIds.GraphLegendSampleName );
						legendIds.Add( ScalarIds.GraphLegendSampleNotes );
					}
					legendIds.Add( ScalarIds.GraphLegendVariableName );
					legendIds.Add( ScalarIds.GraphLegendInstrumentId );
				}

				return legendIds;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="scalarId"></param>
		/// <returns></returns>
		public virtual Scalar GetGraphTextItem(Guid scalarId)
		{
			Scalar returnValue;
			if ( _matrix.File != null )
			{
				// The file gets the first chance to supply an item. The fallbacks below apply only
				// when it returns null.
				returnValue = _matrix.File.GetGraphTextItem( scalarId );
				if ( returnValue == null )
				{
					if ( scalarId == ScalarIds.GraphLegendFileName )
					{
						returnValue = _matrix.File.ScalarPool[ ScalarIds.Name ];
					}
					else if ( scalarId == ScalarIds.GraphTextFullFileName )
					{
						returnValue = _matrix.File.ScalarPool.MainBucket.Contains( ScalarIds.FullFileName ) ? _matrix.File.ScalarPool[ ScalarIds.FullFileName ] : _matrix.File.ScalarPool[ ScalarIds.Name ];
					}
					else if ( scalarId == ScalarIds.GraphLegendZoneName )
					{
						// Assumes the matrix has a zone.
						returnValue = _matrix.Zone.ScalarPool[ ScalarIds.Name ];
					}
					else if ( scalarId == ScalarIds.GraphLegendOperator )
					{
						returnValue = GetSampleScalar( ScalarIds.Operator );
					}
					else if ( scalarId == ScalarIds.GraphLegendProject )
					{
						returnValue = GetSampleScalar( ScalarIds.Project );
					}
					else if ( scalarId == ScalarIds.GraphLegendGeometryName )
					{
						returnValue = _matrix.File.Geometry != null ? _matrix.File.Geometry.NameScalar : new Scalar( ScalarIds.GenericString );
					}
					else if ( scalarId == ScalarIds.GraphLegendProcedureName )
					{
						returnValue = _matrix.File.Procedure != null ? _matrix.File.Procedure.ScalarPool[ ScalarIds.Name ] : new Scalar( ScalarIds.GenericString );
					}
					else if ( scalarId == ScalarIds.GraphLegendSampleName )
					{
						returnValue = GetSampleScalar( ScalarIds.Name );
					}
					else if ( scalarId == ScalarIds.GraphLegendProcedureStepName )
					{
						returnValue = GetProcedureStepName();
					}
					else if ( scalarId == ScalarIds.GraphLegendSampleNotes )
					{
						returnValue = GetSampleScalar( ScalarIds.Notes );
					}
					else if ( scalarId == ScalarIds.GraphLegendRunDate )
					{
						returnValue = new Scalar( ScalarIds.GenericString );
					}
					else if ( scalarId == ScalarIds.GraphLegendInstrumentType )
					{
						returnValue = _matrix.File.ScalarPool[ ScalarIds.InstrumentType ];
					}
					else if ( scalarId == ScalarIds.GraphLegendInstrumentName )
					{
						returnValue = GetInstrumentNameScalar();
					}
					else if ( scalarId == ScalarIds.GraphLegendInstrumentId )
					{
						returnValue = GetSerialNumberScalar();
					}
					else
					{
						// An unknown id is traced and shown as an empty text item instead of
						// throwing.
						System.Diagnostics.Trace.WriteLine( "Undefined GraphTextItem " + scalarId.ToString() );
						returnValue = new Scalar( ScalarIds.GenericString );
					}
				}
			}
			else
			{
				returnValue = new Scalar( ScalarIds.GenericString );
			}
			return returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="scalarIds"></param>
		/// <returns></returns>
		public virtual List<Scalar> GetGraphTextItems(List<Guid> scalarIds)
		{
			List<Scalar> returnValues = new List<Scalar>();

			foreach ( Guid scalarId in scalarIds )
			{
				returnValues.Add( GetGraphTextItem( scalarId ) );
			}
			return returnValues;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public virtual List<GraphTextItem> GetInformationTextItems()
		{
			List<GraphTextItem> returnValues = new List<GraphTextItem>();
			return returnValues;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose() calls Dispose(true)
		/// </summary>
		public void Dispose()
		{
			// Take yourself off the Finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Dispose(bool disposing) executes in two distinct scenarios.
		/// If disposing equals true, the method has been called directly
		/// or indirectly by a user's code. Managed and unmanaged resources
		/// can be disposed.
		/// If disposing equals false, the method has been called by the
		/// runtime from inside the finalizer and you should not reference
		/// other objects. Only unmanaged resources can be disposed.
		/// </summary>
		/// <param name="isDisposing">A boolean to determine whether to reference other objects.</param>
		public virtual void Dispose( bool isDisposing )
		{
			// A second call does nothing.
			if ( _alreadyDisposed ) return;

			// If disposing equals true, dispose all managed
			// and unmanaged resources.
			if ( isDisposing )
			{
				// need to break out dependency to prevent circular recursions.
				if ( _monitoringVariablesManager )
				{
					// The handlers added in PrepareUserVariable are removed only when they were
					// added.
					VariablesManager.Instance.Events.OnChangedUntransacted -= userVariable_VariablesChanged;
					( MainApp.App as IVariablesApp ).UnitDisplayNamesChanged -= mainApp_UnitsChanged;
				}
				if ( _matrix != null )
				{
					if ( _matrix.File != null )
					{
						if ( _matrix.File.Sample != null )
						{
							_matrix.File.Sample.ScalarPool.Events.OnChangedUntransacted -= OnSampleChanged;
							_matrix.File.Sample.UserScalars.Events.OnChangedUntransacted -= OnSampleChanged;
							_matrix.File.Sample.Events.OnChangedUntransacted -= OnSampleChanged;
						}
						if ( _matrix.File.Procedure != null )
						{
							_matrix.File.Procedure.ScalarPool.Events.OnChangedUntransacted -= OnProcedureChanged;
						}
						if ( _matrix.File.Geometry != null )
						{
							IHasScalars haveScalars = _matrix.File.Geometry as IHasScalars;
							if ( haveScalars != null )
							{
								haveScalars.ScalarPool.Events.OnChangedUntransacted -= OnGeometryChanged;
							}
						}
						if ( _matrix.File.Options != null )
						{
							_matrix.File.Options.ScalarPool.Events.OnChangedUntransacted -= OnOptionsChanged;
						}
                        if (_matrix.File.ScalarPool != null)
                        {
                            _matrix.File.ScalarPool.Events.OnChangedUntransacted -= OnFileScalarsChanged;
                        }
                    }
					if ( _matrix.Zone != null )
					{
						_matrix.Zone.ScalarPool.Events.OnChangedUntransacted -= OnZoneScalarsChanged;
					}
				}
                // After disposal Matrix is null, so any member that reads it throws
                // NullReferenceException.
                _matrix = null;

				_objectsMonitored.Clear();
			}

			// With isDisposing false, the object is only marked disposed; no handlers are removed.
			_alreadyDisposed = true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private Scalar GetProcedureStepName()
		{
			Scalar returnValue = null;
			Guid procedureStepId = Matrix.Zone.ProcedureStepId;
			if ( procedureStepId != Guid.Empty && Matrix.File != null && Matrix.File.Procedure != null )
			{
				if ( Matrix.File.Procedure.ContainsStep( procedureStepId ) )
				{
					IProcedure procedureStep = Matrix.File.Procedure.GetStep( procedureStepId );
					if ( procedureStep != null )
					{
						if ( procedureStep.ScalarPool.ContainsScalar( ScalarIds.Name ) )
						{
							returnValue = procedureStep.ScalarPool[ ScalarIds.Name ];
						}
					}
				}
			}
			// Any missing step, procedure or name gives an empty text item.
			return returnValue ?? new Scalar( ScalarIds.GenericString );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected Scalar GetInstrumentNameScalar()
		{
			return GetFileScalar( ScalarIds.InstrumentName );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected Scalar GetSerialNumberScalar()
		{
			return GetFileScalar(ScalarIds.InstrumentSerialNumber);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected Scalar GetFileScalar(Guid scalarId)
		{
            // Missing scalars give an empty text item. Assumes the matrix has a file.
            Scalar returnValue = _matrix.File.ScalarPool.MainBucket.Contains(scalarId) ? _matrix.File.ScalarPool[scalarId] : new Scalar(ScalarIds.GenericString);
			return returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected Scalar GetSampleScalar( Guid scalarId )
		{
			// Unlike the other fallbacks, a missing sample scalar is created with the requested
			// id.
			Scalar returnValue = _matrix.File.Sample != null && _matrix.File.Sample.ScalarPool.ContainsScalar( scalarId )
									 ? _matrix.File.Sample.ScalarPool[ scalarId ]
									 : new Scalar( scalarId );
			return returnValue;
		}

		/// <summary>
		/// Gets the graph text item scalar ids.  Gives the client a way to determine which scalars they need to
		/// external subscribe to in order to receive updates when things change.  This will be based upon the
		/// default graph legend and the values present.
		/// </summary>
		/// <param name="scalarId">The item being looked up (generally passed to <see cref="GetGraphTextItem()"/>).</param>
		/// <param name="scalarPool">The scalar pool containing the item.</param>
		/// <value>The graph text item scalar ids.</value>
		public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
		{
			List<Guid> returnValueIds = new List<Guid>();

			if ( Matrix.File != null )
			{
				// Maps a changed scalar to the legend items that display it, so clients know what
				// to refresh. The file's own mapping takes precedence.
				returnValueIds = Matrix.File.GetGraphTextItemScalarIds( scalarId, scalarPool );
				if ( returnValueIds.Count == 0 )
				{
					if ( scalarPool.Id == _matrix.File.ScalarPool.Id )
					{
						if ( scalarId == ScalarIds.Name )
						{
							returnValueIds.Add( ScalarIds.GraphLegendFileName );
							// Without a full file name, the full-name text falls back to Name, so
							// a Name change also affects it.
							if ( ! _matrix.File.ScalarPool.MainBucket.Contains( ScalarIds.FullFileName ) )
								returnValueIds.Add( ScalarIds.GraphTextFullFileName );
						}
						else if ( scalarId == ScalarIds.FullFileName )
						{
							returnValueIds.Add( ScalarIds.GraphTextFullFileName );
						}
						// Ignore other scalarIds, as they are not required by the legend by default.
					}
					else if ( Matrix.Zone != null && scalarPool.Id == _matrix.Zone.ScalarPool.Id )
					{
						if ( scalarId == ScalarIds.Name )
						{
							returnValueIds.Add( ScalarIds.GraphLegendZoneName );
						}
						// Ignore other scalarIds, as they are not required by the legend by default.
					}
					else if ( _matrix.File.Sample != null && scalarPool.Id == _matrix.File.Sample.ScalarPool.Id )
					{
						if ( scalarId == ScalarIds.Operator )
						{
							returnValueIds.Add( ScalarIds.GraphLegendOperator );
						}
						else if ( scalarId == ScalarIds.Project )
						{
							returnValueIds.Add( ScalarIds.GraphLegendProject );
						}
						else if ( scalarId == ScalarIds.Name )
						{
							returnValueIds.Add( ScalarIds.GraphLegendSampleName );
						}
						else if ( scalarId == ScalarIds.Notes )
						{
							returnValueIds.Add( ScalarIds.GraphLegendSampleNotes );
						}
						// Ignore other scalarIds, as they are not required by the legend by default.
					}
					else if ( _matrix.File.Geometry != null && !( _matrix.File.Procedure != null && scalarPool.Id == _matrix.File.Procedure.ScalarPool.Id ) )
					{
						Scalar geometryNameScalar = _matrix.File.Geometry.NameScalar;
						if ( scalarId == geometryNameScalar.Id )
						{
							returnValueIds.Add( ScalarIds.GraphLegendGeometryName );
						}
						// Ignore other scalarIds, as they are not required by the legend by default.
					}
					else if ( _matrix.File.Procedure != null && scalarPool.Id == _matrix.File.Procedure.ScalarPool.Id )
					{
						if ( scalarId == ScalarIds.Name )
						{
							returnValueIds.Add( ScalarIds.GraphLegendProcedureName );
						}
					}
				}
			}

			return returnValueIds;
		}
		#endregion

		/// <summary>
		/// 
		/// </summary>
		public virtual List<Guid> DefaultStandardVariables
		{
			get
			{
				List<ValueStorageType> types;
				return GetStandardFundamentalVariables( out types );
			}
		}

		#region IResultsMatrixCalculator Members

		/// <summary>
		/// 
		/// </summary>
		public virtual AxisScaleTypes GetDefaultAxisScaleType( Guid variableId, bool isDerivedVariable )
		{
			AxisScaleTypes returnValue = AxisScaleTypes.Linear;
			return returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="c"></param>
		/// <param name="variableId"></param>
		protected void AddX1Variable(GraphAxisDefaultsCollection c, Guid variableId)
		{
			c.AddVariable( GraphAxisCategory.X1, variableId );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="c"></param>
		/// <param name="variableId"></param>
		protected void AddY1Variable(GraphAxisDefaultsCollection c, Guid variableId)
		{
			c.AddVariable( GraphAxisCategory.Y1, variableId );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="c"></param>
		/// <param name="variableId"></param>
		protected void AddY2Variable(GraphAxisDefaultsCollection c, Guid variableId)
		{
			c.AddVariable( GraphAxisCategory.Y2, variableId );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual GraphAxisDefaultsCollection GetDefaultGraphVariables()
		{
			CheckProcedureAndRampTypeInitialized();
			GraphAxisDefaultsCollection returnValue = new GraphAxisDefaultsCollection();

			switch ( ProcedureType)
			{
				case InstrumentGeneral.ProcedureType.RetardationSpectrum:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.RetardationTime );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.RetardationJ );
					returnValue.SetScaleType( GraphAxisCategory.X1, AxisScaleTypes.Logarithmic );
					returnValue.SetScaleType( GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic );
					break;

				case InstrumentGeneral.ProcedureType.RelaxationSpectrum:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.RelaxationTime );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.RelaxationG );
					returnValue.SetScaleType( GraphAxisCategory.X1, AxisScaleTypes.Logarithmic );
					returnValue.SetScaleType( GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic );
					break;

				case InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.RetardationTime );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.RetardationL );
					returnValue.SetScaleType( GraphAxisCategory.X1, AxisScaleTypes.Logarithmic );
					returnValue.SetScaleType( GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic );
					break;

				case InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.RelaxationTime );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.RelaxationH );
					returnValue.SetScaleType( GraphAxisCategory.X1, AxisScaleTypes.Logarithmic );
					returnValue.SetScaleType( GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic );
					break;

				case InstrumentGeneral.ProcedureType.MemoryFunction:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.TimeLapse );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.MemoryFunction );
					returnValue.SetScaleType( GraphAxisCategory.X1, AxisScaleTypes.Logarithmic );
					returnValue.SetScaleType( GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic );
					break;

				case InstrumentGeneral.ProcedureType.Step:
					switch ( RampType )
					{
						case 1:	//Single event
						case 34:
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Compliance );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.RecoverableCompliance );
							returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.X2, VariableConstants.Strain );
							break;
						case 6:	//Recovery
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Strain );
							break;
						case 2:	//Relaxation
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Modulus );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							break;
						case 3:	//Stress Growth
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.ShearStress );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Log | AxisScaleTypes.Absolute);
							returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.TransientViscosity );
							returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Log | AxisScaleTypes.Absolute);
							break;
						case 4:	//SAOS
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.Strain );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.ShearStress );
							break;
						case 5:	//Uniform rate
							//default
							break;
					}
					break;

				case InstrumentGeneral.ProcedureType.Oscillation:
					// A zone with a QValue scalar is graphed as harmonics, and none of the
					// ramp-based defaults below are used.
					if (Matrix.Zone.ScalarPool.ContainsScalar( ScalarIds.QValue ) )
					{
						returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.Harmonic );
						returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.HarmonicIntensity );
						returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
					}
					else
					{
						switch ( RampType )
						{
							case 1:	//Angular frequency
								returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.AngularFrequency );
								returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
								returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.EtaStar );
								returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Logarithmic);
								break;
							case 2:	//Frequency
							case 3:	//Temperature
								returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.Temperature );
								returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.TanDelta );
								returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Logarithmic);
								break;
							case 4:	//Strain
								returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.OscillatoryStrain );
								returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
								break;
							case 5:	// Log Dwell
							case 7:	// Lin Dwell
								returnValue.AddVariable(GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds);
								break;
							default:
								returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
								break;
						}

						// Replaces any Y2 choice made above with harmonic intensity.
						if (Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.FTRecastHarmonicsApplied))
						{
							returnValue.ClearVariables(GraphAxisCategory.Y2);
							returnValue.AddVariable(GraphAxisCategory.Y2, VariableConstants.HarmonicIntensity);
							returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Logarithmic);
						}

						// Default variables do not include error terms for GPrime and its brethern, so don't add them, even if we have them available.
						if ( returnValue[ 0 ].Active )
						{
							// G' and G'' go on Y1 only when the first entry of the collection is
							// active.
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.GPrime );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.GDoublePrime );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
						}
					}
					break;

				case InstrumentGeneral.ProcedureType.Other:
					switch ( RampType )
					{
						case 1:	//Axial force
						case 10:
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.NormalForce );
							returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.Gap );
							break;
						case 2:	//Temperature
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.ExtensionalViscosity );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							break;
					}
					break;

				case InstrumentGeneral.ProcedureType.Flow:
					switch ( RampType )
					{
						case 1: // Shear rate
						case 9: // Discrete shear rate
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ShearRate );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.ShearStress );
							break;
						case 3: // Stepped rate
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ShearRate );
							returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Viscosity );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							returnValue.AddVariable( GraphAxisCategory.Y2, VariableConstants.ShearStress );
							returnValue.SetScaleType(GraphAxisCategory.Y2, AxisScaleTypes.Logarithmic);
							break;
						case 7: // Viscosity vs. time
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.ZoneTimeSeconds );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Viscosity );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							break;
						case 2: // Temperature
							returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.Temperature );
							returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.Viscosity );
							returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
							break;
					}
					break;

				case InstrumentGeneral.ProcedureType.MWD:
					returnValue.AddVariable( GraphAxisCategory.X1, VariableConstants.MolecularWeight );
					returnValue.SetScaleType(GraphAxisCategory.X1, AxisScaleTypes.Logarithmic);
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.W );
					break;

				case InstrumentGeneral.ProcedureType.TTS:
					// When looking at TTS results, we want to see the shift variable on the screen
					// Figure out what that is each time, since the client can change it.
					// Default it to aT.
					Guid currentShiftVariable = VariableConstants.aT;
					// The zone scalar overrides the aT default. It is read on every call, so a
					// change of shift variable appears at the next request.
					if ( Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.TTSShiftVariable ) )
					{
						currentShiftVariable = Matrix.Zone.ScalarPool[ ScalarIds.TTSShiftVariable ].GetGuid();
					}

					returnValue.AddVariable( GraphAxisCategory.X1, currentShiftVariable );
					returnValue.AddVariable( GraphAxisCategory.Y1, VariableConstants.aT );
					returnValue.SetScaleType(GraphAxisCategory.Y1, AxisScaleTypes.Logarithmic);
					break;
			}

			return returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual List<Guid> GetDefaultSpreadsheetVariables()
		{
			CheckProcedureAndRampTypeInitialized();
			List<Guid> returnValue = new List<Guid>();
			switch ( ProcedureType )
			{
				case InstrumentGeneral.ProcedureType.TTS:
					if ( Matrix.Zone.ScalarPool.MainBucket.Contains( ScalarIds.TTSShiftVariable ) )
					{
						returnValue.Add( Matrix.Zone.ScalarPool[ ScalarIds.TTSShiftVariable ].GetGuid() );
					}
					returnValue.Add( VariableConstants.aT );
					returnValue.Add( VariableConstants.bTBase );
					returnValue.Add( VariableConstants.bTDelta );
					returnValue.Add( VariableConstants.bTTotal );
					break;
				case InstrumentGeneral.ProcedureType.RetardationSpectrum:
					returnValue.Add( VariableConstants.RetardationJ );
					returnValue.Add( VariableConstants.RetardationTime );
					break;
				case InstrumentGeneral.ProcedureType.RelaxationSpectrum:
					returnValue.Add( VariableConstants.RelaxationG );
					returnValue.Add( VariableConstants.RelaxationTime );
					break;
				case InstrumentGeneral.ProcedureType.ContinuousRetardationSpectrum:
					returnValue.Add( VariableConstants.RetardationL );
					returnValue.Add( VariableConstants.RetardationTime );
					break;
				case InstrumentGeneral.ProcedureType.ContinuousRelaxationSpectrum:
					returnValue.Add( VariableConstants.RelaxationH );
					returnValue.Add( VariableConstants.RelaxationTime );
					break;
				case InstrumentGeneral.ProcedureType.MemoryFunction:
					returnValue.Add( VariableConstants.MemoryFunction );
					returnValue.Add( VariableConstants.TimeLapse );
					break;
				case InstrumentGeneral.ProcedureType.Step:
					returnValue.Add( VariableConstants.ZoneTimeSeconds );
					returnValue.Add( VariableConstants.ShearStress );
					returnValue.Add( VariableConstants.Strain );
					returnValue.Add( VariableConstants.Temperature );
					break;
				default:
					// Procedure types with no case list every current column, in matrix order.
					List<Guid> variables = _matrix.GetVariables(); 
					returnValue.AddRange(variables);
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <value>The default graph variables.</value>
		public GraphAxisDefaultsCollection DefaultGraphVariables
		{
			get
			{
				// A value supplied by the client wins. Setting null goes back to defaults, which
				// are rebuilt on every get.
				return _clientSuppliedGraphDefaults ?? GetDefaultGraphVariables();
			}
			set
			{
				_clientSuppliedGraphDefaults = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <value>The default spreadsheet variables.</value>
		public List<Guid> DefaultSpreadsheetVariables
		{
			get
			{
				// Same rule as DefaultGraphVariables: a list supplied by the client wins, and null
				// restores the computed defaults.
				return _clientSuppliedSpreadsheetDefaults ?? GetDefaultSpreadsheetVariables();
			}
			set
			{
				_clientSuppliedSpreadsheetDefaults = value;
			}
		}

        #region IResultsMatrixCalculator Members

		/// <summary>
		/// Returns flag to indicate whether the subclass can calculate normalized variables.  Ignored in readonly matries (like qa or standalone runner)
		/// By default it returns true unless otherwise overridden.
		/// </summary>
        public virtual bool CanCalculateNormalizedVariables
        {
            get { return true; }
        }

        #endregion

		/// <summary>
		/// Returns true if the procedure is linear. For most zone types this is false unless it's
		/// Conditioning (which can be linear)
		/// </summary>
		private bool _isLinear = false;

		/// <summary>
		/// Returns true if the subclass allows calculations which are snapshotted when the file closes.
		/// Notably .dsc files do not support snpashotted calculations, for example.
		/// By default, this is true (for example .qa files).
		/// </summary>
		protected virtual bool CalculatedVariablesPermitted { get { return true; } }

		/// <summary>
		/// Returns true if the subclass supports a dual X axis.
		/// By default, this is false.
		/// </summary>
		public virtual bool SupportsDualXAxis { get { return false; } }
		#endregion
		#endregion
	}
}
