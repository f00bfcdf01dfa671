/*
 * Abstract base for an oscillation controlled variable bound to one OscillationStep, where
 * subclasses supply the oscillation type, amplitude conversions, result checks and per-point work.
 * The base tells the instrument the oscillation type through OSCTYPE. It also sends a fixed
 * sequence of step settings (first frequency, flow variable, waveform point count, initial
 * temperature) and stops at the first comms error. Dispose releases the Point if it is disposable
 * and clears both Point and Step.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	internal abstract class OscillationControlledVariable : IDisposable   
	{
		protected OscillationControlledVariable(OscillationStep step)
		{
			// A null step is rejected here, so objects built with this constructor always have a
			// Step until Dispose clears it.
			CheckParameter.ForNull(step, null);

			this.Step = step;
		}
		/// <summary>
		/// Step stays null, so LowerTorqueLimit reads 0 and SendStandardValues returns NoError
		/// without sending anything.
		/// </summary>
		protected OscillationControlledVariable()
		{
		}

		public OscillationStep Step { get; private set; }
		private ArOscillationPoint _point;
		public ArOscillationPoint Point { get { return _point; } 
			protected set 
			{
				// The setter refuses null, so Dispose is the only path that returns Point to null,
				// and InitializeForRun checks for that.
				CheckParameter.ForNull(value, null);
				_point = value;  
			} 
		}
		public abstract OscillationStep.OscillationType OscillationType { get;  }
		public virtual bool AllowMultiFrequency { get { return true;  } }
		public virtual bool IsFastSampling { get { return false; } }
		/// <summary>
		/// True for the Stress, Strain and AxialStrain control types and false for every other
		/// type.
		/// </summary>
		public bool IsDiscreteSampling 
				{ get
					{ return (OscillationType == OscillationStep.OscillationType.Stress ||
						  OscillationType == OscillationStep.OscillationType.Strain ||
						  OscillationType == OscillationStep.OscillationType.AxialStrain); }
	}
		public bool AmplitudeVaries { get; set; }

		public ActualCommsError SetOscillationType()
		{
			// The OscillationType enum value is sent as an integer under the OSCTYPE name using
			// CreateAndSend.
			return Step.Instrument.SendNewValue("OSCTYPE", (int)OscillationType, CommsRequestFlags.CreateAndSend);
		}
		public abstract ActualCommsError SendInitialValues();
		public abstract ActualCommsError DoOscillationPoint(int pointNumber);
		public virtual ActualCommsError AfterLastPoint(ActualCommsError commsError)
		{ 
				// By default the error from the last point passes through unchanged. Overrides can
				// add final work after the last point.
				return commsError; 
		}


		public virtual void InitializeForRun()
	    {
		    if (Point != null)
		    {
			    Point.InitializeForRun();
		    }
	    }
	    protected double LowerTorqueLimit 
		{ 
			get { return Step != null ? Step.GetParameter(ARScalarIds.ARProcedureLowerTorqueLimit) : 0; }
		}
		public abstract ActualCommsError SetAmplitudeInstrumentUnits(double value);
		public abstract ActualCommsError SetAmplitudeEnteredUnits(double value);
		
		public abstract ResultsValueStoredFlags CheckDisplacementResultValue(double displacement, GapValue gap);
		public abstract ResultsValueStoredFlags CheckOscillatoryTorqueResultValue(double torque, int harmonicNumber, HarmonicProfile harmonicProfile);

		public abstract Double GetAmplitudeInstrumentUnits();
		public abstract Double GetEndAmplitudeInstrumentUnits();
		public abstract Double GetAmplitudeEnteredUnits();
		public abstract Double GetEndAmplitudeEnteredUnits();
		public abstract Double GetAmplitudeIncrementEnteredUnits();

		public abstract double GetDiscreteAmplitude(int index);

		public abstract double GetDiscreteAmplitudeInstrumentUnits(int index);

		public virtual ActualCommsError SetFlowVariable()
		{
			return Step.SetFlowVariable();
		}

		protected virtual ActualCommsError SendStandardValues()
	    {
		    if (Step != null)
		    {
			    // The steps run in this order, and each one runs only if the previous one returned
			    // no error. The first failing error is returned as soon as it occurs.
			    ActualCommsError retval = Step.SetFrequency(Step.GetFirstFrequency());
			    if (!retval.IsNoError)
			    {
				    return retval;
			    }
			    retval = SetFlowVariable();
			    if (!retval.IsNoError)
			    {
				    return retval;
			    }
			    retval = Step.SetWaveformNumberOfPoints();
			    if (!retval.IsNoError)
			    {
				    return retval;
			    }
			    retval = Step.SendInitialTemperature();
			    if (!retval.IsNoError)
			    {
				    return retval;
			    }
			    return retval;
		    }
		    else
		    {
			    return ActualCommsError.NoError;
		    }
	    }


		#region IDisposable implemantation ----------------------------------
		// adding Dispose pattern using recommandation from msdn site.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Point is disposed only if it implements IDisposable. Both references are then
				// cleared, so a second Dispose call finds nothing to release.
				var disposableObject = _point as IDisposable;
				if (disposableObject != null)
				{
					disposableObject.Dispose();
				}
				_point = null;
				Step = null;
			}
		}
		#endregion
	}
}
