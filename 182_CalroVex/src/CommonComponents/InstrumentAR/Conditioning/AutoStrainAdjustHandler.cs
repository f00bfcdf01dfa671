using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>	Handles the run trail aspect of AutoStrainAdjust. </summary>
	///
	internal class AutoStrainAdjustHandler : IRunTrailItem, IDisposable
    {
		/// <summary>	Gets or sets a copy of a ScalarPool whose ScalarIds will be used by this object.  This
		///			object will dispose the ScalarPool object when this object is disposed. </summary>
		///
		/// <value>	The scalar array. </value>
		///
		private ScalarPool ScalarPool { get; set; }

		/// <summary>	Gets the controlled strain variable. </summary>
		///
		/// <value>	The controlled strain variable. </value>
		///
		private int ControlledStrainVariable
		{
			get { return this.GetIntParameter(ARScalarIds.ARProcedureControlledStrainVariable); }
		}

		/// <summary>	Gets the minimum displacement. </summary>
		///
		/// <value>	The minimum displacement. </value>
		///
		private double MinDisplacement
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMinDisplacement); }
		}

		/// <summary>	Gets the maximum displacement. </summary>
		///
		/// <value>	The maximum displacement. </value>
		///
		private double MaxDisplacement
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMaxDisplacement); }
		}

		/// <summary>	Gets the minimum strain. </summary>
		///
		/// <value>	The minimum strain. </value>
		///
		private double MinStrain
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMinStrain); }
		}

		/// <summary>	Gets the maximum strain. </summary>
		///
		/// <value>	The maximum strain. </value>
		///
		private double MaxStrain
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMaxStrain); }
		}

		/// <summary>	Gets the minimum percent strain. </summary>
		///
		/// <value>	The minimum percent strain. </value>
		///
		private double MinPercentStrain
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMinStrainPercent); }
		}

		/// <summary>	Gets the maximum percent strain. </summary>
		///
		/// <value>	The maximum percent strain. </value>
		///
		private double MaxPercentStrain
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureMaxStrainPercent); }
		}

		/// <summary>	Gets the auto strain adjust. </summary>
		///
		/// <value>	The auto strain adjust. </value>
		///
		private double AutoStrainAdjust
		{
			get { return this.GetParameter(ARScalarIds.ArProcedureAutoStrainAdjust); }
		}

		/// <summary>	Gets the minimum torque. </summary>
		///
		/// <value>	The minimum torque. </value>
		///
		private double MinTorque
		{
			get { return this.GetParameter(RheologyScalarIds.ProcedureMinTorque); }
		}

		/// <summary>	Gets the maximum torque. </summary>
		///
		/// <value>	The maximum torque. </value>
		///
		private double MaxTorque
		{
			get { return this.GetParameter(RheologyScalarIds.ProcedureMaxTorque); }
		}

		/// <summary>	Gets the maximum strain factor.  This is 1 plus the Auto strain adjust % as a decimal. </summary>
		///
		/// <value>	The maximum strain factor. </value>
		///
		private double MaxStrainFactor
		{
			// For example, an adjust of 10 gives 1.1 as the per-point limit on displacement
			// growth, and 1/1.1 as the limit on reduction.
			get { return this.AutoStrainAdjust / 100.0 + 1; }
		}


		/// <summary>	Initializes a new instance of the AutoStrainAdjustHandler class. </summary>
		///
		/// <param name="scalarPool">	The scalars that contain the auto strain adjust parameters.  If Clone has
		///						not been overriden in scalar pool, will do a deep copy on it and dispose of that. </param>
		///
		public AutoStrainAdjustHandler(ScalarPool scalarPool)
		{
			// The pool is cloned, so later changes to the caller's pool are not seen. This handler
			// owns and disposes the clone.
			ScalarPool = scalarPool.Clone() as ScalarPool;
			this.CommandedDisplacement = double.NaN;
		}

		#region Public Accessor

		/// <summary>	Gets or sets the instrument. </summary>
		///
		/// <value>	The instrument. </value>
		///
		public ArInstrument Instrument { get; set; }

		/// <summary>	Gets or sets the commanded displacement. </summary>
		///
		/// <value>	The commanded displacement. </value>
		///
		public double CommandedDisplacement { get; set; }

		/// <summary>	Gets or sets a value indicating whether this object has displacement adjusted. </summary>
		///
		/// <value>	true if displacement adjusted, false if not. </value>
		///
		public bool DisplacementAdjusted { get; set; }
 
		#endregion

		#region Interface methods

		/// <summary>	Gets the type of the procedure. </summary>
		///
		/// <value>	The type of the procedure. </value>
		///
		public ProcedureType ProcedureType
		{
			get { return ProcedureType.TAForceTracking; }
		}

		/// <summary>	Gets the type of the ramp. </summary>
		///
		/// <value>	The type of the ramp. </value>
		///
		public int RampType
		{
			get { return 8; /*NormalForce*/ }
		}

		/// <summary>	Gets the type of the Accessory. </summary>
		///
		/// <value>	The type of the Accessory. </value>
		///
		public int AccessoryType
		{
			get { return -2; }
		}

		/// <summary>	Gets or sets a value indicating whether this object is enabled. </summary>
		///
		/// <value>	true if enabled, false if not. </value>
		///
		public bool Enabled { get;set;}

		/// <summary>	Adds the variables if required. </summary>
		///
		/// <param name="zone">Per-point results zone to create</param>
		/// <param name="procedureStep">The step that results are for</param>
		///
		/// <returns>'True' if results were updated; 'False' if not.</returns>
		/// 
		public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
		{
			return false;
		}

		/// <summary>	Gets the additional data configuration variables. </summary>
		///
		/// <param name="dataFlags">	The data flags. </param>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		///
		/// <returns> A list of DataConfigurationToVariable values. </returns>
		///
		public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
		{
			return new List<DataConfigurationToVariable> { };
		}

		/// <summary>	Called when [step]. </summary>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		/// <returns> The ActualCommsError value. </returns>
		/// 
		public ActualCommsError BeforeStep(ProcedureStep step)
		{
			// When the instrument option is set, the next BeforePoint will re-seed the
			// displacement from the step's value.
			if (step.Instrument.ExperimentOptionsInternal.OscillationOptions.ResetAutoStrainAtStartOfStep)
			{
				this.CommandedDisplacement = double.NaN;
			}
			return ActualCommsError.NoError;
		}

		/// <summary>	Afters the step. </summary>
		/// <param name="step">The ProcedureStep that will use the result.</param>
		/// <returns> The ActualCommsError value. </returns>
		/// 
		public ActualCommsError AfterStep(ProcedureStep step)
		{
			return ActualCommsError.NoError;
		}

		/// <summary>	Called after the last step of the experiment has run as another way to get a finish event. </summary>
		///
		/// <param name="procedure">	The procedure. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError AfterExperiement(IProcedure procedure)
		{
			return ActualCommsError.NoError;
		}


		/// <summary>	Executes the before point operation</summary>
		///
		/// <param name="pointNumber">		The zero-based point number within the step. </param>
		/// <param name="step">				The current step. </param>
		/// <param name="torque">			The torque. </param>
		/// <param name="displacement">		The displacement. </param>
		/// <param name="gap">				The gap. </param>
		/// <param name="displacementChanged">	[out] true if displacement changed. </param>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError BeforePoint(int pointNumber, ProcedureStep step, double torque, double displacement, double gap, out bool displacementChanged)
		{
			displacementChanged = false;
			// The first call after a reset only adopts the incoming displacement and makes no
			// adjustment.
			if (double.IsNaN(this.CommandedDisplacement))
			{
				NotifyDebug(string.Format("ASA.BeforePoint ({0}) initial set {1:G4}", pointNumber, displacement));
				this.CommandedDisplacement = displacement;
			}
			else
			{
				// Points where torque is NaN, point 0, or a disabled handler all leave the
				// displacement unchanged.
				if (this.Enabled && (!double.IsNaN(torque)) && pointNumber > 0)
				{
					CheckParameter.ForNaN(CommandedDisplacement, "The CommandedDisplacement must be set by the step before calling BeforePoint before the second point");
					double strainRateFactor = this.MaxStrainFactor;
					NotifyDebug(string.Format("ASA.BeforePoint ({0})  torque {1:G4} last displ {2:G4} mint {3:G4} maxt {4:G4}", 
						pointNumber,
						torque, 
						this.CommandedDisplacement, 
						this.MinTorque, 
						this.MaxTorque));
					if (DoubleRange.ValueLessThanOrEqual(torque, this.MinTorque))
					{
						// For example, a minimum torque of 10 with a measured torque of 5 gives a
						// factor of 2, capped at MaxStrainFactor unless already at the maximum
						// displacement.
						double factor = this.MinTorque/torque;
						// If torque is just below limit can't touch max displacement, even if already at it
						// prevents applying very small changes at the limit til it moves
						double maxDisplacement = this.GetMaxDisplacement(gap);
						NotifyDebug(string.Format("ASA. torque too low factor {0:G4} max adj {1:G4} maxdispl {2:G4}" ,
							factor, strainRateFactor, maxDisplacement));
						// Already at the maximum, the uncapped factor is kept, and Math.Min below
						// still bounds the result.
						if (!DoubleRange.AreValuesEqual(CommandedDisplacement, maxDisplacement))
						{
							if (factor >= strainRateFactor)
							{
								factor = strainRateFactor;
							}
						}
						double displacementNew = factor*this.CommandedDisplacement;
						this.DisplacementAdjusted = true;
						displacementChanged = true;

						// Both branches mark DisplacementAdjusted even when clamping leaves the
						// value unchanged.
						this.CommandedDisplacement = Math.Min(displacementNew, maxDisplacement);
						NotifyDebug(string.Format("ASA. displ =  {0:G4} new {1:G4}", 
							this.CommandedDisplacement, displacementNew));
					}
					else if (DoubleRange.ValueGreaterThanOrEqual(torque, this.MaxTorque))
					{
						// For example, 1.1 becomes about 0.909, which allows at most about a 9%
						// cut per point.
						strainRateFactor = 1/strainRateFactor; // make this a reduction
						double factor = this.MaxTorque/torque;
						// protect at limit again.
						double minDisplacement = this.GetMinDisplacement(gap);
						NotifyDebug(string.Format("ASA. torque too high factor {0:G4} max adj {1:G4} mindispl {2:G4}",
							factor, strainRateFactor, minDisplacement));
						if (!DoubleRange.AreValuesEqual(CommandedDisplacement, minDisplacement))
						{
							// A factor below the reduction limit means a bigger cut than allowed,
							// so it is raised to the limit.
							if (factor < strainRateFactor)
							{
								factor = strainRateFactor;
							}
						}
						double displacementNew = this.CommandedDisplacement*factor;
						this.DisplacementAdjusted = true;
						displacementChanged = true;
						this.CommandedDisplacement = Math.Max(displacementNew, minDisplacement);
						NotifyDebug(string.Format("ASA. displ = {0:G4} new {1:G4}",
							this.CommandedDisplacement, displacementNew));
					}
				}
			}
			return ActualCommsError.NoError;
		}

	  	/// <summary>	Called after the last point in a step, and after data has stopped being collected but before the 
		///			next step is run for conditioning.</summary>
		///
		/// <returns> The ActualCommsError value. </returns>
		///
		public ActualCommsError AfterLastPoint()
		{
			return ActualCommsError.NoError;
		}
		#endregion //Interface methods

		#region IDisposable

		/// <summary>	Releases unmanaged and - optionally - managed resources. </summary>
		///
		public void Dispose()
		{
			if (ScalarPool != null)
			{
				ScalarPool.Dispose();
				ScalarPool = null;
			}
			GC.SuppressFinalize(this);
		}
		#endregion //IDisposable

		#region Methods

		/// <summary>	Gets a parameter. </summary>
		///
		/// <param name="parameterId">	Identifier for the parameter. </param>
		///
		/// <returns> The parameter. </returns>
		///
		private double GetParameter(Guid parameterId)
		{
			// After Dispose, parameters read as 0 instead of throwing.
			return ((ScalarPool != null) ? ScalarPool[parameterId].GetDouble() : 0);
		}

		/// <summary>	Gets int parameter. </summary>
		///
		/// <param name="parameterId">	Identifier for the parameter. </param>
		///
		/// <returns> The int parameter. </returns>
		///
		private int GetIntParameter(Guid parameterId)
		{
			return ((ScalarPool != null) ? ScalarPool[parameterId].GetInt() : 0);
		}

		/// <summary>	Notify debug. </summary>
		///
		/// <param name="message">	The message. </param>
		///
		private void NotifyDebug(string message)
		{
			Trace.WriteLine(message);
		}

		/// <summary>	Gets the work out the minimum displacement meeting any limit for strain or displacement</summary>
		///
		/// <param name="gap">	The gap. </param>
		///
		/// <returns> The minimum displacement. </returns>
		///
		private double GetMinDisplacement(double gap)
		{
			double displacementOut;
			// 0 selects raw displacement and 1 selects strain. Any other value is treated as
			// percent strain. Strain limits are converted at the current gap.
			if (this.ControlledStrainVariable == 0)
			{
				displacementOut = this.MinDisplacement;
			}
			else if (this.ControlledStrainVariable == 1)
			{
				displacementOut = this.Instrument.StrainToDisplacement(this.MinStrain, new GapValue(gap));
			}
			else
			{
				displacementOut = this.Instrument.PercentStrainToDisplacement(this.MinPercentStrain, new GapValue(gap));
			}
			return displacementOut;
		}

		/// <summary>	Gets maximum displacement.  Work out the maximum displacement meeting any limit for strain or displacement. </summary>
		///
		/// <param name="gap">	The gap. </param>
		///
		/// <returns> The maximum displacement. </returns>
		///
		private double GetMaxDisplacement(double gap)
		{
			double displacementOut;
			if (this.ControlledStrainVariable == 0)
			{
				displacementOut = this.MaxDisplacement;
			}
			else if (this.ControlledStrainVariable == 1)
			{
				displacementOut = this.Instrument.StrainToDisplacement(this.MaxStrain, new GapValue(gap));
			}
			else
			{
				displacementOut = this.Instrument.PercentStrainToDisplacement(this.MaxPercentStrain, new GapValue(gap));
			}
			return displacementOut;
		}
		#endregion // Methods
	}
}
