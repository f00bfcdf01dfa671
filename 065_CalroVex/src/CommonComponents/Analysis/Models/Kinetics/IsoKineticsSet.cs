using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;     						// IResultsFile
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	/// <summary>
	/// A list of per-curve iso-kinetics steps. Each one is created by Add(IResultsZone) and solved
	/// separately or jointly through Solve.
	/// </summary>
	public class IsoKineticsSet : List<IsoKineticsWizardStep>
	{
        // this operates on a IsoKineticsWizardStep basis, which defines the properties that drive construction of the IsoKineticsSet
        // Bkground used to report status of modelStatus, a dictionary, which correlates AnalysisModel.Id with a LaunchCode-like enum.
        private enum modelStat { None = 0, Create, Queued, Running, Done };		

        private const ushort notifyCalculationStatus = 40003;
        private const ushort notifyCalculationAborted = 40002;

		private readonly Dictionary<Guid, modelStat> modelStatus = new Dictionary<Guid, modelStat>();

		private IPerformTaskProgressUI _view;
        private int _modelFinishedCount = 0;
        private readonly AnalysisModel modelRef;    // the prototype
        private readonly IsoKineticsSetModel modelType;

        public IsoKineticsSet(AnalysisModel model, IsoKineticsSetModel modelType)
        {
            this.modelType = modelType;
            modelRef = model;
            // Someone sets the open triFile as the AnalysisZone (append analysis), or an empty one (create analysis)
            // then adds the selected analysis result rows to the AnalysisZone. Within this method we see a pointer
            // to an analysis result input-row, which is copied to a property of IsoKineticsSet. Then, when each IKWS
            // finishes a run-thru of the engine, a convenience function copies back its results to an analysis result row.

            // when we're launching a global run of this analysis, this section does the dirty work of configuring 
            // the local AnalysisStep of the AnalysisModel:
            AnalysisStep step = modelRef.Step;
            if (step is IsoKineticsStep)
            {
                IsoKineticsStep isoStep = step as IsoKineticsStep;
                // Pushes the chosen set model type onto the prototype step, so the parameters
                // copied from it later match that type.
                isoStep.ModelType = (IsoModelType)modelType;
            }
        }
        
		#region accessors

        public AnalysisModel ModelRef
        {
            get { return modelRef; }
        }

        public IResultsZone AnalysisZone { set;  get; }

		/// <summary>
		/// Each zone needs an analysable view. If none exists, a graph view is created, made active
		/// and given the zone, and then the search runs again. If there is still no view, the zone
		/// is skipped without any message.
		/// </summary>
		public void Add(IResultsZone rz)
		{
            IAnalyseableView av;
            FindViewToRunAnalysis(rz, out av);

            if (av == null)
            {
                // create a View, then attach a zone...
                IAppViewSettings avs = rz.File.Doc.CreateViewSettings(AppViewType.Graph);
                rz.File.Doc.AddView(avs);
                rz.File.Doc.ActiveView = avs;
                IAppViewMultiZoneSettings avmzs = avs.DataSettings as IAppViewMultiZoneSettings;
                avmzs.AddZone(rz.Id);

                FindViewToRunAnalysis(rz, out av);
            }

            if (av != null)
            {
                AnalysisModel analysisModel = AnalysisManager.Instance.Create(ModelId); //  AnalysisModels.***
                analysisModel.InputZoneId = rz.Id;
                // Registering with AnalysisManager and modelStatus is what lets the finished event
                // find this model later.
                av.AnalysisSetInputData(analysisModel, new Guid());
                AnalysisManager.Instance.AddRunningModel(analysisModel, av);

                modelStatus.Add(analysisModel.Id, modelStat.Create);				// analysis model state
                Add(analysisModel.Step as IsoKineticsWizardStep);                   // analysis engine
            }
            else
            {
                // nothing to do, really
                // well, maybe another multiZoneView
            }
		}

        /// <summary>
        /// if you are looping over a view, it's not easy to drop out.
        /// build a subset of the available views here.
        /// </summary>
        private void FindViewToRunAnalysis(IResultsZone rz, out IAnalyseableView av)
        {
            av = null;
            foreach (IAppViewSettings avs in rz.File.Doc.Views)
            {
                Trace.WriteLine("View: " + avs);

                if (GraphHelper.CanViewUseModel(avs, ModelId) )
                {
                    //We can use avs (or we'll create one next...
                    av = avs.PhysicalView as IAnalyseableView; // e.g. the specific instance of GraphForm, DataForm in avs.PhysicalView...
                    break;
                }
            }
        }

        /// <summary>
        /// Same mapping as GetModelId, but for this set's own type. All order-based types share the
        /// generic iso-kinetics model. An unknown type gives Guid.Empty.
        /// </summary>
        public Guid ModelId
        {
            get {
                switch (modelType)
                {
                    case IsoKineticsSetModel.Kamal:        return AnalysisModels.KamalKinetics;
                    case IsoKineticsSetModel.Avrami:       return AnalysisModels.AvramiKinetics;
                    case IsoKineticsSetModel.Malkin:       return AnalysisModels.MalkinKinetics;
                    case IsoKineticsSetModel.NthOrder:
                    case IsoKineticsSetModel.AutoCatalyzed:
                    case IsoKineticsSetModel.FirstOrder:
                    case IsoKineticsSetModel.SecondOrder:
                    case IsoKineticsSetModel.ThirdOrder:   return AnalysisModels.IsoKinetics;
                    default:                               return Guid.Empty;
                }
            }
        }
        #endregion

		#region running set

        public static Guid GetModelId(IsoKineticsSetModel mType)
        {
            switch (mType)
            {
                case IsoKineticsSetModel.Kamal:             return AnalysisModels.KamalKinetics;
                case IsoKineticsSetModel.Avrami:            return AnalysisModels.AvramiKinetics;
                case IsoKineticsSetModel.Malkin:            return AnalysisModels.MalkinKinetics;
                case IsoKineticsSetModel.NthOrder:
                case IsoKineticsSetModel.AutoCatalyzed:
                case IsoKineticsSetModel.FirstOrder:
                case IsoKineticsSetModel.SecondOrder:
                case IsoKineticsSetModel.ThirdOrder:        return AnalysisModels.IsoKinetics;
                default:                                    return Guid.Empty;
            }
        }

		/// <summary>
		/// Joint fit: every curve's matrix goes into one simplex. All parameters are forced to
		/// Guess so that each one takes part, and the shared result is then frozen into every step.
		/// </summary>
		private bool solveSimultaneous()
		{
            connectModelEvents();

            #region simplex solution
        
            SimplexSet ss = new SimplexSet();									// set of a bunch of calculations (ss[i]) to be solved as a group with a shared solution...
			foreach (IsoKineticsWizardStep step in this)
			{																	// run a model for each curve in our set of curves...
				step.CreateMatrix();
                step.InputParameters.CopyFrom(modelRef.InputParameters);        // copy the inputs provided by the quick-input interaction..., ModelRef is the prototype of the analysis model
                step.Parameters.CopyFrom(modelRef.Parameters);                  // copies from the main engine to each speciallized engine

				foreach (AnalysisCalculatedParameter p in step.Parameters)
					p.InputStatus = AnalysisCalculatedParameterInputStatus.Guess;

				step.KinMatrix.Initialize();
				ss.Add(step.KinMatrix);                                         // add this instance of the (kinetics) model to the engine group
            }

			Simplex mx = new Simplex(ss);
			mx.Minimize();
			// update all the kins to use those parameters
			TAVector vec = ss.GetNonFixedParameters();

			foreach (IsoKineticsWizardStep k in this)
				k.FreezeSolution(vec);

            #endregion

            return true;
		}

		/// <summary>
		/// Each step starts its own model. Results arrive through ModelFinished, which is why the
		/// events are connected before any start.
		/// </summary>
		private bool solveSeparate()
        {
            connectModelEvents();

            #region separate solutions

            foreach (IsoKineticsWizardStep step in this)
			{
                // copy the initializing parameters from the quick interaction UI
				step.InputParameters.CopyFrom(modelRef.InputParameters);
				step.Parameters.CopyFrom(modelRef.Parameters);

                Trace.WriteLine(" step.Model id: " + step.Model.Id.ToString());
                if (step.Model.Start(AnalysisModelThreading.Current))
                    modelStatus[step.Model.Id] = modelStat.Queued;

                if (_view != null)
                    _view.PercentDone = (++_modelFinishedCount + 1) * 100.0 / (Count + 1);
			}
            #endregion

            return true;
		}

		#region events - isoKineticsSet_ModelFinished

		void isoKineticsSet_ModelStarted(object sender, ModelStartedEventArgs e)
		{
			if (modelStatus.ContainsKey(e.Model.Id))
			{
				modelStatus[e.Model.Id] = modelStat.Running;
			}
		}

		/// <summary>
		/// Unknown model ids are ignored. The results of a known model are written inside one
		/// transaction into the analysis row whose source zone matches the model's input zone.
		/// </summary>
		void isoKineticsSet_ModelFinished(object sender, ModelFinishedEventArgs e)
		{
            if (modelStatus.ContainsKey(e.Model.Id))
			{
				modelStatus[e.Model.Id] = modelStat.Done;
                IsoKineticsWizardStep ikws = e.Model.Step as IsoKineticsWizardStep;

                // find the analysis row that belongs to the finished model and copy its results there
                if ((null != AnalysisZone) && (null != ikws)) // look for a null coming from bad input-zone...
                {     
                    using (Transaction t = Transaction.On(AnalysisZone)) // bracket repeated calls to modify data
                    {
                        int ar = findAnalysisRowGivenModel(e.Model);  // AnalysisRow: helper function to find the right row of the analysis-matrix as a target for results
                        if (ar != -1)
                            ikws.AddToAnalysisZone(AnalysisZone, ar);
                    }
                }
            }

            // check to see if all models are finished, and disconnect.
            checkDisconnect(false);
		}

        int findAnalysisRowGivenModel(AnalysisModel model)
        {
            if (null != AnalysisZone)
            {
                ResultsMatrix rm = AnalysisZone.Matrix; 
                Guid inputZoneId = model.Step.InputZoneId;

                Trace.WriteLine(" Finished " + model.Name + " File: " + model.Step.AnalyzedFileName);

                // Linear scan. The first row whose SourceZoneId equals the model's input zone
                // wins.
                for (int r=0; r < rm.PointCount; r++)
                {
                   Guid zoneId = rm.GetGuid(AnalysisThermalVariableConstants.SourceZoneId, r);
                   
                   if (zoneId == inputZoneId)
                       return r;
                }
            }
            return -1; // -1 means not found
        }

        private void connectModelEvents()
        {
            // disconnected events (see checkDisconnect) to attempt to avoid multiple calls to this handler.
            AnalysisManager.Instance.ModelFinished += isoKineticsSet_ModelFinished;
            AnalysisManager.Instance.ModelStarted += isoKineticsSet_ModelStarted;
        }

        /// <summary>
        /// If modelStatus is empty, isDone stays true and the handlers are removed at once. A
        /// forced disconnect is used after an exception.
        /// </summary>
        private void checkDisconnect(bool bForceDisconnect)
        {
            bool isDone = true;
            foreach (Guid key in modelStatus.Keys)
            {
                if (modelStatus[key] != modelStat.Done)
                {
                    isDone = false;
                }
            }
            if (isDone || bForceDisconnect)
            {
                Trace.WriteLine("Disconnect AnalysisManager.Instance events");
                AnalysisManager.Instance.ModelFinished -= isoKineticsSet_ModelFinished;
                AnalysisManager.Instance.ModelStarted -= isoKineticsSet_ModelStarted;
            }
        }

		#endregion

        public void Solve(KineticsThreading thrdType, IPerformTaskProgressUI view)
		{
            _view = view;

            switch (thrdType)
            {
                case KineticsThreading.SeparateFgThrd:
                    solveSeparate();
                    break;
                case KineticsThreading.SimultaneousFgThrd:
                    solveSimultaneous();
                    break;
                case KineticsThreading.SeparateBkThrd:
                    solveSeparateAsynch();
                    break;
                case KineticsThreading.SimultaneousBkThrd:
                    solveSimultaneousAsynch();
                    break;
            }
			// _view is cleared right after dispatch, so the background variants, which run later,
			// never report progress.
			_view = null;
		}
		#endregion

		#region running set - asynch

		private void solveSimultaneousAsynch()
		{
			BackgroundWorker bw = new BackgroundWorker();
			bw.WorkerReportsProgress = false;
			bw.WorkerSupportsCancellation = true;
			bw.DoWork += bwDoWorkSimultaneous;
			bw.RunWorkerCompleted += bwRunWorkerCompleted;
			bw.RunWorkerAsync();
		}

		private void bwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notifyCalculationStatus, Resources.IsoKineticsSet_CalculationCompleted);
		}

		private void bwDoWorkSimultaneous(object sender, DoWorkEventArgs e)
		{
			try
			{
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notifyCalculationStatus, Resources.IsoKineticsSet_CalculationStarted);
				// Exceptions are caught here so they can be reported and the event handlers
				// detached. The completed notice is still posted afterwards.
				solveSimultaneous();
			}
			catch (Exception ex)
			{
                MainAppNotify.NotifyDialog(NotificationLevel.Error, notifyCalculationAborted, Resources.IsoKineticsSet_bwDoWorkSimultaneous_Calculation_aborted_due_to_exception, ex, false, false);
                checkDisconnect( true );
			}
		}

		private void solveSeparateAsynch()
		{
			BackgroundWorker bw = new BackgroundWorker();
			bw.WorkerReportsProgress = false;
			bw.WorkerSupportsCancellation = true;
			bw.DoWork += bwDoWorkSeparate;
			bw.RunWorkerCompleted += bwRunWorkerSeparateCompleted;
			bw.RunWorkerAsync();
		}

		private void bwRunWorkerSeparateCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notifyCalculationStatus, Resources.IsoKineticsSet_CalculationCompleted);
		}

		private void bwDoWorkSeparate(object sender, DoWorkEventArgs e)
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notifyCalculationStatus, Resources.IsoKineticsSet_CalculationStarted);
			// Unlike the simultaneous path, exceptions here are not caught, so the handlers stay
			// connected if solveSeparate throws.
			solveSeparate();
		}

		#endregion

        private IGraphHelper GraphHelper { get { return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.GraphHelper; } }
	}
}
