/*
 * Turns up to four arbitrary-waveform zones into one sampled float buffer and sends it to the
 * instrument. Each zone is an equation in time with a duration. BuildArbyWave reads the zone
 * equations and durations from the instrument's procedure registers. It compiles each used zone
 * into an ArbyWave, all sharing one Flee ExpressionContext, and samples them into waveBuffer.
 * SendWave and GetWaveMatrix only read that buffer, so BuildArbyWave must have succeeded first.
 * Equations can use t (time since the wave start), ts (time since their own zone began) and the
 * static members of System.Math.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Flee.PublicTypes;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class ArbyHdlr
    {
    		private readonly List<ArbyWave> waves;
    		private readonly ExpressionContext expContext;
    		public const string TimeVar = "t";
        public const string TimeStepVar = "ts";

        /// <summary>
        /// Filled by BuildArbyWave with wavePts samples; it stays null until the first successful
        /// build.
        /// </summary>
        private float[] waveBuffer;
        /// <summary>
        /// Torque scale factor read in BuildArbyWave; a near-zero reading is replaced by 1 so
        /// SendWave can divide by it.
        /// </summary>
        private float ks;
        
        #region private constants
        
        private const int seqCnt = 4;
        
        /// <summary>
        /// Equation slots sit eqnRegSize registers apart from eqnBaseId (1200, 1220, 1240, 1260);
        /// zone durations sit at timeBaseId + i (1290 to 1293).
        /// </summary>
        private const int eqnBaseId = 1200;
        private const int eqnRegSize = 20;
        
        private const int timeBaseId = 1290;
        private int wavePts;
        /// <summary>
        /// An equation register holding this text marks its zone as unused.
        /// </summary>
        private const string invalidEqn = "xxx";
        
        /// <summary>
        /// Index into the rheology test function limits array where the wave sample count is
        /// stored.
        /// </summary>
        private const int strainWavePointCnt = 10;
        
        #endregion
        
        #region Constructor
        
        
        public ArbyHdlr()
        {
        	// Parsing is pinned to en-US so decimal points in equations parse the same under any
        	// system culture.
        	ExpressionFactory.SetParseCulture(new CultureInfo("en-US"));
        	expContext = new ExpressionContext();
        	expContext.Variables.DefineVariable(TimeVar, typeof(double));
        	expContext.Variables.DefineVariable(TimeStepVar, typeof(double));
        	// Lets equations call Math members such as Sin or Exp without a Math prefix.
        	expContext.Imports.ImportStaticMembers(typeof(System.Math));
        	
        	waves = new List<ArbyWave>();
        }
        
        public void AddWave(string eqn)
        {
            // Compiles at once; a bad equation is kept with Valid false instead of throwing.
            waves.Add(new ArbyWave(eqn, expContext));
        }
        internal List<ArbyWave> Waves
        {
            get { return waves; }
        }
        
        #endregion Constructor
        
        #region Methods
        
        public bool BuildArbyWave(ITartInstrument instr)
        {
        	ISuperTartDB tart = instr.SuperTart;
        	ITartInstrNotify notify = instr as ITartInstrNotify;
        	
        	
        	ks = tart.PullFloatObject(TocDef.TOC_TORQUE_SCALE_FACTOR);
        	if(ks.IsZeroish())
        		ks = 1;
        	
        	List<double> timePointList = new List<double>();
        	
        	// Requests the queue end index and the procedure registers spanning the equation slots
        	// and zone durations. Everything after this is gated on WaitTx for TOC_PROCEDURE; a
        	// failed wait only raises a WaitTx warning and returns false.
        	tart.PullObjectFromServer(TocDef.TOC_PROCEDURE,TartReg.PROCEDURE_QUEUE_END_INDEX);
        	tart.PullObjectFromServer(TocDef.TOC_PROCEDURE, eqnBaseId,timeBaseId+seqCnt);
        	
        	if(tart.WaitTx(TocDef.TOC_PROCEDURE))
        	{
        		wavePts = getWavePoints(tart);
        		
        		var strainEqnSet = new List<RegValue>();
        		var timeSet = new List<RegValue>();
        		
        		for(int i=0;i<seqCnt;i++)
        		{
        			strainEqnSet.Add( new RegValue(eqnBaseId + eqnRegSize*i,tart,TartCast.STRING));
        			timeSet.Add( new RegValue(timeBaseId + i,tart,TartCast.DOUBLE));
        		}
        		double totalTime = 0;
        		// Discarding earlier waves keeps a rebuild from mixing in zones of a previous
        		// procedure.
        		this.Waves.Clear();
        		try
        		{
        			for(int i=0;i<seqCnt;i++)
        			{
        				RegValue expRegVal = strainEqnSet[i];
        				expRegVal.FromTart();
        				RegValue timeRegVal = timeSet[i];
        				timeRegVal.FromTart();
        				
        				double dt = timeRegVal.GetDouble();
        				string exp = expRegVal.GetString();
        				
        				// A zone is used only with a positive duration and an equation other than
        				// the marker. Skipped zones add no time, so later zones move earlier.
        				// Example: durations 2, 0, 3, 1 give timePointList 2, 5, 6 and totalTime
        				// 6.
        				if(dt > 0 && exp != invalidEqn)
        				{
        					totalTime += dt;
        					timePointList.Add(totalTime);
        					// Waves is cleared before this loop, so wave i belongs to the i-th
        					// used zone.
        					this.Waves.Add(new ArbyWave(exp,expContext));
        				}
        			}
        			
        			// Invalid equations only raise a warning; they keep their place in Waves and
        			// evaluate to 0.
        			foreach(ArbyWave w in Waves)
        			{
        				if(!w.Valid)
        					notify.Notify(NotificationLevel.Warning,TartInstrError.ArbyParse,w.ErrorString);
        			}
        			
        			if(timePointList.Count == 0)
        			{
        				notify.Notify(NotificationLevel.Warning,TartInstrError.ArbyParse);
        				return false;
        			}
        			
        			// Samples are evenly spaced from t = 0 up to one step before totalTime. Every
        			// t therefore falls before the last boundary, so ind never passes the last
        			// Waves index.
        			double deltaT = totalTime/wavePts;
        			waveBuffer = new float[wavePts];
        			for(int i=0;i<wavePts;i++)
        			{
        				double t = i * deltaT;
        				
        				int ind;
        				
        				// Finds the first zone whose end lies after t. Example: boundaries 2, 5, 6
        				// with wavePts 600 give deltaT 0.01. Sample 250 has t = 2.5, so ind = 1
        				// and the zone start is 2; Waves[1] is evaluated with t = 2.5 and ts =
        				// 0.5.
        				for(ind=0;ind<timePointList.Count;ind++)
        					if(t < timePointList[ind])
        						break;
        				
        				double deltaTotalTime = ind == 0 ? 0 : timePointList[ind-1];
        				
        				ArbyWave wave = Waves[ind];
        				
        				waveBuffer[i] = (float)wave.Eval(t,t - deltaTotalTime);
        			}
        			return true;
        		}
        		catch(Flee.PublicTypes.ExpressionCompileException)
        		{
        			// Compile or circular-reference errors thrown while building or evaluating are
        			// reported as a parse warning and end the build with false.
        			notify.Notify(NotificationLevel.Warning,TartInstrError.ArbyParse);
        			return false;
        		}
        		catch(Flee.CalcEngine.PublicTypes.CircularReferenceException)
        		{
        			notify.Notify(NotificationLevel.Warning,TartInstrError.ArbyParse);
        			return false;
        		}
        	}
        	else
        		notify.Notify(NotificationLevel.Warning,TartInstrError.WaitTx);
        	return false;
        }
        
        private int getWavePoints(ISuperTartDB tart)
        {
        	// Expects an int array with more than strainWavePointCnt entries; the cast or the
        	// index throws otherwise.
        	object obj = tart.GetObject(TocDef.TOC_RHEO_TEST_FUNC_LIMITS);
        	
        	int[] array = (int[])obj;
        	int wavePoint = array[strainWavePointCnt];
        			
        	return wavePoint;
        }
        
        public bool SendWave(ITartInstrument instr)
        {
        	ISuperTartDB tart = instr.SuperTart;
        	int wavePointCnt = waveBuffer.Length;
        	ITartInstrNotify notify = instr as ITartInstrNotify;
        	
        	// Peak absolute sample value; a near-zero peak is raised to 0.01 so the division below
        	// stays finite.
        	float amp = 0;
        	foreach (float f in waveBuffer)
        	{
        		if(Math.Abs(f) > amp)
        			amp = Math.Abs(f);
        	}
        	
        	if(amp.IsZeroish())
        		amp = .01f;
        	
        	// The uploaded points are normalised to a peak magnitude of 1, and the peak divided by
        	// ks is sent as the strain target. Example: peak -0.5 with ks 2 doubles every point
        	// and sends a target of 0.25.
        	float ampScale = amp.IsZeroish() ? 1 : amp / ks;
        	
        	float[] newWaveform = new float[wavePointCnt];
        	for(int i=0;i<waveBuffer.Length;i++)
        		newWaveform[i] = waveBuffer[i]/amp;
        	
        	try
        	{
        		// All four objects are set locally, then pushed, then awaited in the same order.
        		// The first wait that fails sends a Critical notification and returns false.
        		tart.SetObject(TocDef.TOC_PROC_ARB1_AMP,newWaveform);
        		tart.SetObject(TocDef.TOC_PROC_ARB1_PTS,wavePointCnt);
        		tart.SetObject(TocDef.TOC_ARB_PROC_0,0);
        		tart.SetObject(TocDef.TOC_SRV_SET_STRAIN_TARGET,ampScale);
        		
        		tart.PushObjectToServer(TocDef.TOC_PROC_ARB1_AMP);
        		tart.PushObjectToServer(TocDef.TOC_PROC_ARB1_PTS);
        		tart.PushObjectToServer(TocDef.TOC_ARB_PROC_0);
        		tart.PushObjectToServer(TocDef.TOC_SRV_SET_STRAIN_TARGET);
        		
        		if(tart.WaitTx(TocDef.TOC_PROC_ARB1_AMP))
        			if(tart.WaitTx(TocDef.TOC_PROC_ARB1_PTS))
        				if(tart.WaitTx(TocDef.TOC_ARB_PROC_0))
	        				if(tart.WaitTx(TocDef.TOC_SRV_SET_STRAIN_TARGET))
	        					return true;
	        				else
	        					notify.Notify(NotificationLevel.Critical, TartInstrError.WaitTx);
	        			else
	        				notify.Notify(NotificationLevel.Critical, TartInstrError.WaitTx);
	        		else
	        			notify.Notify(NotificationLevel.Critical, TartInstrError.WaitTx);
	        	else
	        		notify.Notify(NotificationLevel.Critical, TartInstrError.WaitTx);
        		return false;
        	}
        	catch(TartDBExeception)
        	{
        		// A database error during set or push is reported only as a warning.
        		notify.Notify(NotificationLevel.Warning, TartInstrError.TartError);
        	}
        	return false;
        }
        
        public ResultsMatrix GetWaveMatrix()
        {
        	// The first and third columns both get the sample index and the second gets the raw,
        	// unnormalised sample. This needs waveBuffer from BuildArbyWave.
        	Guid[] varGuids = new Guid[]{
        		RheologyVariableConstants.WaveformX,
        		RheologyVariableConstants.WaveformTorque,
        		RheologyVariableConstants.WaveformDisplacement
        	};
        	
        	ResultsMatrix rm = new ResultsMatrix();
        	foreach(Guid g in varGuids)
        		rm.AddVariable(g,ValueStorageType.String);
        	
        	rm.AddPoint(waveBuffer.Length);
        	int cnt = waveBuffer.Length;
        	
        	for(int i=0;i<cnt;i++)
        	{
        		rm.SetValue(0,i,i,FromExperiment.True);
        		rm.SetValue(1,i,waveBuffer[i],FromExperiment.True);
        		rm.SetValue(2,i,i,FromExperiment.True);
        	}
        	return rm;
        }
        
        #endregion
    }
    
    
    
	/// <summary>
	/// One compiled zone equation bound to the shared context. Because t and ts live in that shared
	/// context, Eval sets them immediately before every evaluation.
	/// </summary>
	internal class ArbyWave
	{
		#region Private variables
		private readonly string eqnStr;
		private readonly ExpressionContext expContext;
		private readonly IGenericExpression<double> genExp;
		private readonly bool bValid;
		private readonly string errorStr;
		#endregion
		
		#region public ArbyWave(string eqn,ExpressionContext expContext)
		public ArbyWave(string eqn, ExpressionContext expContext)
		{
			this.expContext = expContext;
			eqnStr = eqn;
			
			// Stays false when compilation fails, with errorStr holding the compiler message; Eval
			// then returns 0.
			bValid = false;
			
			try
			{
				genExp = ExpressionFactory.CreateGeneric<double>(eqnStr,expContext);
				bValid = true;
				errorStr = "Ok";
			}
			catch(ExpressionCompileException ex)
			{
				errorStr = ex.Message;
			}
		}
		#endregion
		
		#region public double Eval(double x, double xs)
		public double Eval(double x, double xs)
		{
			if(bValid)
			{
				expContext.Variables.SetVariableValue(ArbyHdlr.TimeVar, x);
                expContext.Variables.SetVariableValue(ArbyHdlr.TimeStepVar, xs);
				return genExp.Evaluate();
			}
			else
				return 0;
		}
		#endregion
		
		#region public string ErrorString
		public string ErrorString
		{
			get{return errorStr;}
		}
		#endregion
		
		#region public bool Valid
		public bool Valid
		{
			get { return bValid;}
		}
		#endregion
		
	}
}
