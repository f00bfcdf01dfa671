/*
 * Combines three or more thermal analysis results files into one kinetics results file and solves
 * an iso-kinetics model over them. Transform stores the input files and shows
 * IsoKineticsSetTransformForm for the model and solution type. If the form is accepted, it builds
 * the output file from the first input model id found and hands this object to a
 * PerformTaskProgressView. PerformTask runs DoTransform with that view for progress reports, and
 * DoTransform reads the form's choices, so Transform must have set _form and _results first. The
 * ramp-2 analysis zone of each input is recorded by id in a hidden column of the output zone and
 * added to the model, then the model is solved and the output matrix is filtered against
 * keepVarList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Utils;
using ISOViewModelStrings = CalroVex.CommonComponents.Analysis.Properties.Resources;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor.BatchProcessing;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public   class IsoKineticsSetTransformation : ThermalTransformBase, IPerformTaskWithProgressUI
    {
        /// <summary>
        /// Created in Transform. DoTransform reads SolutionType, IsoModel and ModelDict from it, so
        /// it must exist before PerformTask runs.
        /// </summary>
        IsoKineticsSetTransformForm _form;
        List<IResultsFile> _results;
        /// <summary>
        /// List returned by Transform. It is filled only when the solution type is one of the two
        /// foreground thread types.
        /// </summary>
        List<IResultsFile> _resultsList;
        /// <summary>
        /// Non-null only while PerformTask runs; DoTransform checks it before each progress update.
        /// </summary>
        IPerformTaskProgressUI _view;


        /// <summary>
        /// Ids passed to FilterVariables for the output matrix. DoTransform appends the chosen
        /// model's parameter ids to this instance list, and they remain for later runs on the same
        /// object.
        /// </summary>
        private List<Guid> keepVarList = new List<Guid>() { AnalysisThermalVariableConstants.SourceZoneId
                                                           ,AnalysisThermalVariableConstants.ConversionTime
                                                           ,AnalysisThermalVariableConstants.ConversionTemperature 
                                                           ,AnalysisThermalVariableConstants.OneOverConversionTemp
                                                           ,AnalysisThermalVariableConstants.ConversionHeatingRate
                                                           ,AnalysisThermalVariableConstants.ReferenceConversion
                                                           ,VariableConstants.EnthalpyNormalized
                                                           };



        /// <summary>
        /// The model ids used to find the source files from which the kinetics results file is built.
        /// </summary>
        private readonly List<Guid> kineticModelSource = new List<Guid>() { AnalysisModels.KineticsConversion };

        /// <summary>
        /// Built by CreateKineticsResults. It stays null when no input has a kinetics conversion
        /// model, and DoTransform then adds no zones and solves nothing.
        /// </summary>
        IResultsFile _kineticsResults;

        [System.ComponentModel.Localizable(false)]
        public override string Type
        {
            get { return "IsoKineticsSetTransformation"; }
        }

        public override string FileNameModifier
        {
            get
            {
                return ISOViewModelStrings.FileNameModifierIsoKineticsSet;
            }
        }

        public override string TransformationName
        {
            get
            {
                return ISOViewModelStrings.TransformationNameIsoKineticsSet;
            }
        }

        protected override bool HasForm
        {
            get {
                    return true;
                }
        }

        protected override Form CreateForm()
        {
            return new IsoKineticsSetTransformForm(this);
        }

        protected override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType SourceProcType
        {
            get {
                return ProcedureType.AnalysisThermal;
                }
        }

        protected override int SourceRampType
        {
            get {
                // Ramp number of the source zones; DoTransform's FindProcRamp call passes the same
                // 2.
                return 2;
            }
        }

        public override Guid ChainedAnalysisModel
        {
            get 
            {
                return AnalysisModels.Arrhenius;
            }
        }

        /// <summary>
        /// Can this TPA transform a single step from a single file
        /// </summary>
        /// <param name="results"></param>
        /// <param name="index">index of the step to transform</param>
        /// <returns></returns>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Single steps of one file are never transformable here; only the list-of-files
            // overload can return true.
            return false ;
        }
        /// <summary>
        /// Can this TPA transform the indicated steps from a single file
        /// </summary>
        /// <param name="results"></param>
        /// <param name="stepIndices">List of indices of steps to transform</param>
        /// <returns></returns>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Fewer than three files are refused before the base checks run, so two files give
            // false.
            if (results.Count < 3) { return false; }
            
            return base.CanTransform(results);
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // No default views are set up for the produced file.
                ResultsDocDefaultViews defaultViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.NoViews);

                return defaultViews;
            }
        }

        protected override List<Guid> ModelList
        {
            get { 
                return kineticModelSource;
            }
        }

        public void PerformTask(IPerformTaskProgressUI view)
        {
            this._view = view;
            this.DoTransform();
            // Cleared after the run so that a later DoTransform call does not report to a finished
            // view.
            this._view = null;
        }

        public IBatchProcessingSelectionsLocal Selections { get; set; }

        void DoTransform()
        {
            if (this._view != null)
            {
                this._view.PercentDone = 0;
            }

            IResultsZone _outputZone = null;
            KineticsThreading solutionType = _form.SolutionType;

            IsoKineticsSetModel modelType = _form.IsoModel;
            AnalysisModel isoModel = _form.ModelDict[modelType] ;
            IsoKineticsSet _isoKinetics;
            _isoKinetics = new IsoKineticsSet(isoModel, modelType);

            // Parameters and output parameters of the chosen model join keepVarList once each, so
            // a repeated id is never added twice.
            foreach (AnalysisCalculatedParameter var in isoModel.Parameters)
            {
                if (!keepVarList.Contains(var.Variable.Id))
                {
                    keepVarList.Add(var.Variable.Id);
                }
            }
            foreach (AnalysisParameter var in isoModel.OutputParameters)
            {
                if (!keepVarList.Contains(var.Variable.Id))
                {
                    keepVarList.Add(var.Variable.Id);
                }
            }

            if (_kineticsResults != null && _kineticsResults.Count > 0)
            {
                if (this._view != null)
                {
                    // First progress step is one share of N+1; with three input files it is 100 /
                    // 4 = 25 percent.
                    this._view.PercentDone = (100.0 / (_results.Count + 1));
                }
                // Only the first zone of the kinetics file receives the source ids and the model
                // results.
                _outputZone = _kineticsResults[0];
                _isoKinetics.AnalysisZone = _outputZone;
                if (!_outputZone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.SourceZoneId))
                {
                    // add sourceZone column
                    _outputZone.Matrix.AddVariable(AnalysisThermalVariableConstants.SourceZoneId, ValueStorageType.Float);
                    // Hidden from the user. It is one of the starting ids in keepVarList, so it is
                    // kept when the matrix is filtered.
                    _outputZone.Matrix.SetColumnHiddenFromUser(AnalysisThermalVariableConstants.SourceZoneId, true);
                }
            }


            if (_kineticsResults != null && _outputZone != null)
            {
                int rowCount = 0;
                foreach (IResultsFile results in _results)
                {

                    IResultsZone analysisZone = analysisHelper.FindProcRamp(results, ProcedureType.AnalysisThermal, 2, false);

                    // Row i of the SourceZoneId column holds the id of the zone taken from the
                    // i-th input file, so the rows follow the order of _results.
                    _outputZone.Matrix.SetValue(AnalysisThermalVariableConstants.SourceZoneId , rowCount, analysisZone.Id, (CommonComponents.ResultsHandler.FromExperiment)(0));

                    _isoKinetics.Add(analysisZone);
                    rowCount++;
                }
                ((SuperValue)_outputZone.ScalarPool.MainBucket.Get(AnalysisThermalScalarIds.ArrheniusReactionModel)).SetValue((int)modelType);

                // The chosen model's enum value was just stored as an int in the Arrhenius
                // reaction model scalar. Solving, renaming and filtering happen only if at least
                // one zone was added.
                if (_isoKinetics.Count > 0)
                {
                    _isoKinetics.Solve(solutionType, _view);
                    AdditionalTextForResultsLog = "";
                    _kineticsResults.FullFileName = "[override]" + TransformationName;
                    // Only the two foreground thread types add the file to the returned list; for
                    // any other type it is not added here.
                    if(solutionType == KineticsThreading.SimultaneousFgThrd 
                        || solutionType == KineticsThreading.SeparateFgThrd)
                    {       
                        _resultsList.Add(_kineticsResults);
                    }

                    // Filtering happens after solving, so the output parameters written by Solve
                    // are among the ids that are kept.
                    this.FilterVariables(_outputZone.Matrix, keepVarList);
                }
            }

        }
       private void CreateKineticsResults()
        {
            // Reset so that a run with no matching model leaves it null instead of reusing an
            // earlier file.
            _kineticsResults = null;

            foreach (Guid modelId in this.kineticModelSource)
            {
                if (analysisHelper.HasAnalysisModel(_results,modelId))
                {
                    _kineticsResults = analysisHelper.BuildAnalysisResultsFile(_results
                                                                                    ,modelId
                                                                                    , ProcedureType.AnalysisThermal
                                                                                    , 4
                                                                                    , this.TransformationName);

                    // Stops at the first model id found among the inputs.
                    break;
                }
            }
        }
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // Always -1; no input file is marked as the base.
            baseFileIndex = -1;


            _resultsList = new List<IResultsFile>();


            _results = results;
            _form = new IsoKineticsSetTransformForm(this);
            // Separate foreground-thread solving is preset before the form is queried.
            _form.SolutionType = KineticsThreading.SeparateFgThrd;


                // If QueryForm returns false, nothing is built and the empty list is returned.
                if (_form.QueryForm())
                {
                    
                    this.CreateKineticsResults();

                    // The progress view is given this object, which implements
                    // IPerformTaskWithProgressUI through PerformTask.
                    new PerformTaskProgressView(this
                                                ,false
                                                );
                }

            return _resultsList;
        }
    }
}
