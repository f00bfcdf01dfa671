using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Analysis.Transformations;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Utils;
using System.IO;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Manager performing State/Configuration handling.
    /// </summary>
    public sealed class AnalysisManager : IAnalysisModelFactory, IGraphLayoutFactory
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static readonly AnalysisManager TheInstance = new AnalysisManager();

        #region private fields
        /// <summary>
        /// the lock key
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// The apps running being finished
        /// </summary>
        private readonly Dictionary<AnalysisModel, IAppView> _models = new Dictionary<AnalysisModel, IAppView>();

        /// <summary>
        /// collection of registered analysis definition mangagers
        /// </summary>
        private readonly List<IAnalysisModelFactory> _factories = new List<IAnalysisModelFactory>();

        /// <summary>
        /// collection of registered graph layouts definitions
        /// </summary>
        private readonly List<IGraphLayoutFactory> _layoutFactories = new List<IGraphLayoutFactory>();

        /// <summary>
        /// the factory for default in code defined model types
        /// </summary>
        private readonly AnalysisModelFactory _defaultFactory = new AnalysisModelFactory();

        /// <summary>
        /// Collection of analysis transformations
        /// </summary>
        private readonly Dictionary<string, IResultsTransformation> _transformations = new Dictionary<string, IResultsTransformation>();
        #endregion private fields
        #region public fields

        #region publically exposed const

        /// <summary>
        /// Constant identifying transformation submenu marker to store transformation type.
        /// </summary>
        public const string TransformationMenuMarker = "Transformation";

        /// <summary>
        /// Constant identifying the string for kinetics models with standard rates.
        /// </summary>
        public const string KineticsSetMenuMarker = "KineticsSet";

        /// <summary>
        /// Constant indentifying the transformation override name marker
        /// </summary>
        public const string TransformationOverrideNameMarker = "[override]";

        /// <summary>
        /// Constant indentifying the transformation parameter marker
        /// </summary>
        public const char TransformationParameterMarker = '#';


        #endregion publically exposed

        /// <summary>
        /// Hash set of all analysis models that can be selected from the kinetics combobox on the Analysis Tab
        /// </summary>
        public readonly HashSet<Guid> KineticsComboboxAnalysisModels = new HashSet<Guid>()
                                    { AnalysisModels.ASTMKinetics, AnalysisModels.AvramiKinetics, AnalysisModels.KamalKinetics,
                                      AnalysisModels.MalkinKinetics, AnalysisModels.IsoKinetics, AnalysisModels.BDKinetics,
                                      AnalysisModels.FlynnWallKinetics, AnalysisModels.Arrhenius, AnalysisModels.TGAKineticsConversionLevel};

        #endregion public fields

        /// <summary>
        /// List of models that require a kinetics option key to use
        /// </summary>
        private readonly List<Guid> _kineticsModels = new List<Guid> { AnalysisModels.KineticsConversion,
                                                                       AnalysisModels.KineticsConversionTGA,
                                                                       AnalysisModels.IsoArrhenius,
                                                                       AnalysisModels.ASTMKinetics,
                                                                       AnalysisModels.AvramiKinetics,
                                                                       AnalysisModels.KamalKinetics,
                                                                       AnalysisModels.MalkinKinetics,
                                                                       AnalysisModels.IsoKinetics,
                                                                       AnalysisModels.BDKinetics,
                                                                       AnalysisModels.FlynnWallKinetics,
                                                                       AnalysisModels.Arrhenius,
                                                                       AnalysisModels.TGAKineticsConversionLevel };

        /// <summary>
        /// the list of Sollia models that require a special key to use
        /// </summary>
        private readonly List<System.Guid> _solliaModels = new List<System.Guid>() { 
                                                                        AnalysisModels.Sollia, 
                                                                        AnalysisModels.SolliaEnthalpy };

        /// <summary>
        /// Default constructor
        /// </summary>
        private AnalysisManager()
        {
            // Factories are asked in this order, and Create, GetDefinitionByName and
            // GetDefinitionByTypeName take the first one that answers, so built-in models win over
            // library models, and library models win over auto-pilot models that share an id or
            // name.
            _factories.Add(_defaultFactory);
            _factories.Add(AnalysisLibraryManager.Instance);
            _factories.Add(AnalysisLibraryManagerAutoPilot.Instance);

            // Only the built-in factory supplies graph layouts; the library managers are never
            // asked for layouts.
            _layoutFactories.Add(_defaultFactory);

            // Runs last in the constructor, after the factory lists are filled, so the singleton
            // is complete before anyone can reach Instance.
            RegisterTransformations();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static AnalysisManager Instance
        {
            get
            {
                return TheInstance;
            }
        }

        #region AnalysisManager events

        /// <summary>
        /// Handle the Finish event form an analysis model
        /// </summary>
        public event EventHandler<ModelStartedEventArgs> ModelStarted;

        /// <summary>
        /// Handle the Finish event form an analysis model
        /// </summary>
        public event EventHandler<ModelFinishedEventArgs> ModelFinished;

        /// <summary>
        /// An event that signifies additional data has been added to a model (like with posterior distributions)
        /// </summary>
        public event EventHandler<AdditionalDataAddedEventArgs> AdditionalDataAdded;

        /// <summary>
        /// An event that signifies additional data has been removed from a model (like with calcStresses from MCSE)
        /// </summary>
        public event EventHandler<AdditionalDataRemovedEventArgs> AdditionalDataRemoved;

        #endregion  AnalysisManager events

        #region IAnalysisModelFactory Implementation
        /// <summary>
        /// Gets the path to the user models file
        /// </summary>
        /// <value>The name of the user models file.</value>
        public string UserModelsFileName
        {
            get
            {
                return _defaultFactory.UserModelsFileName;
            }
        }

        /// <summary>
        /// Register all Transformations here!  Including setup dependencies
        /// </summary>
        private void RegisterTransformations()
        {
            this.RegisterTransformation(new MergeStepsTransformation());
            this.RegisterTransformation(new SplitTransformation());

            this.RegisterTransformation(new ToCreepTransformation());
            this.RegisterTransformation(new ToMemoryFunctionTransformation());
            this.RegisterTransformation(new ToOscillationTransformation());
            this.RegisterTransformation(new ToRelaxationSpectrumTransformation());
            this.RegisterTransformation(new ToRetardationSpectrumTransformation());
            this.RegisterTransformation(new ToStressGrowthTransformation());
            this.RegisterTransformation(new ToStressRelaxationTransformation());
            this.RegisterTransformation(new ToOscillationDFTTransformation());
            this.RegisterTransformation(new ToDFTTransformation());

            this.RegisterTransformation(new PowderShearAnalysisPrepTransformation());
            this.RegisterTransformation(new PowderShearAnalysisTransformation());
            this.RegisterTransformation(new PowderFlowabilityAnalysisPrepTransformation());
            this.RegisterTransformation(new PowderFlowabilityAnalysisTransformation());
            this.RegisterTransformation(new PowderWallFrictionAnalysisPrepTransformation());
            this.RegisterTransformation(new PowderWallFrictionAnalysisTransformation());
            this.RegisterTransformation(new PowderCompressibilityAnalysisTransformation());
            this.RegisterTransformation(new RheoImpedanceFlowSweepTransformation());
        }

        /// <summary>
        /// Registers a new results transformation.  If the transform has already been acknowledged, then it will not be added
        /// again.
        /// </summary>
        /// <param name="transformation">The new transformation to register.</param>
        public void RegisterTransformation(IResultsTransformation transformation)
        {
            //do not add null transforms.
            if (transformation == null)
                return; // nothing to do, type or instance

            //do not re add existing transforms
            if (_transformations.Keys.Contains(transformation.Type))
                return;

            //add the transform to collection
            _transformations.Add(transformation.Type, transformation);
        }
        /// <summary>
        /// Checks if we can transform the given results/step from the results hander and the requested type using the registered
        /// transformations.
        /// </summary>
        /// <param name="results">The results that will be transformed.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <returns>True if we can transform, else false.</returns>
        public bool CanTransform(List<IResultsFile> results, string type)
        {
            CheckParameter.ForNull(results, null);
            // At least one result file is required; an empty list is rejected before lookup.
            CheckParameter.ForMinimum(results.Count, 1, null);
            CheckParameter.ForNullOrEmpty(type, null);

            //pass to results handler
            IResultsTransformation transformation = GetTransformation(type);
            // An unknown type answers false rather than throwing.
            return (null != transformation) && transformation.CanTransform(results);
        }
        /// <summary>
        /// Checks if we can transform the given results/step from the results hander and the requested type using the registered
        /// transformations.
        /// </summary>
        /// <param name="results">The results that will be transformed.</param>
        /// <param name="stepIndices">Index of the step to be transformed in the result file.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <returns>True if we can transform, else false.</returns>
        public bool CanTransform(IResultsFile results, List<int> stepIndices, string type)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNullOrEmpty(type, null);

            //get transformation (including parameter)
            IResultsTransformation transformation = GetTransformation(type);
            return (null != transformation) && transformation.CanTransform(results, stepIndices);
        }
        /// <summary>
        /// Checks if we can transform the given results using specified type without supplying any ranges, x/y
        /// types, etc.  This method is primarily used before trying to transform on a single result.
        /// </summary>
        /// <param name="step">The step that will be transformed.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <returns>True if we can transform, else false.</returns>
        public bool CanTransform(IResultsZone step, string type)
        {
            CheckParameter.ForNull(step, null);
            CheckParameter.ForNullOrEmpty(type, null);

            bool result = false;

            // The step must implement IResultsZoneMain; the cast throws otherwise.
            IResultsFile file = ((IResultsZoneMain)step).File;
            CheckParameter.ForNull(file, null);

            List<int> stepIndices = new List<int>();
            // When anlysis model is run from a generic excel result in Results Browser, step will be removed from step list.
            // For this macro kind of cases, we simply return false here.
            int index = (((IResultsFileMain)file).IndexOf(step));
            // A step no longer in its file's step list gives -1, and the method then answers false
            // instead of transforming.
            if (index != -1)
            {
                stepIndices.Add(((IResultsFileMain)file).IndexOf(step));
                result = CanTransform(file, stepIndices, type);
            }
            return result;
        }
        /// <summary>
        /// Transforms the specified file/step using the specified transform type via the results handler.
        /// </summary>
        /// <param name="results">The file that contains the steps being transformed.</param>
        /// <param name="stepIndices">The indices of the steps to transform.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <returns>The transformed step, or null if fails.</returns>
        public TransformationResult Transform(IResultsFile results, List<int> stepIndices, string type)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNullOrEmpty(type, null);

            //pass to results handler
            IResultsTransformation transformation = GetTransformation(type);
            // Unlike CanTransform, an unknown type is an error here, so callers should check
            // CanTransform or TransformationRegistered first.
            CheckParameter.ForNull(transformation, null);

            return transformation.DoTransform(results, stepIndices);
        }
        /// <summary>
        /// Transforms the specified result(s) using the specified transform type via the results handler, this method does not
        /// alter any of the ranges, variables, etc.
        /// </summary>
        /// <param name="results">The results that will be transformed.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <returns>The transformed step, or null if fails.</returns>
        public TransformationResult Transform(List<IResultsFile> results, string type)
        {
            CheckParameter.ForNull(results, null);
            CheckParameter.ForNullOrEmpty(type, null);

            //pass to results handler
            IResultsTransformation transformation = GetTransformation(type);
            CheckParameter.ForNull(transformation, null);

            return transformation.DoTransform(results);
        }
        /// <summary>
        /// Transforms the specified step using the specified transform type via the results handler.
        /// </summary>
        /// <param name="step">The step that will be transformed.</param>
        /// <param name="type">The type of transformation to apply. E.G. "Oscillation"</param>
        /// <param name="ranges">The ranges that will be applied to the step.</param>
        /// <param name="xVariable">The x variable for transformation.</param>
        /// <param name="xFactor">Filter factor to apply for xVariable.</param>
        /// <param name="xLog">Specifies if the x variable is to be logarithmic.</param>
        /// <param name="limits">The limits that will be applied to the step.</param>
        /// <param name="yVariable">The y variable for transformation.</param>
        /// <returns>The transformed step, or null if fails.</returns>
        public TransformationResult Transform(IResultsZone step, string type, PointRangeCollection ranges, Guid xVariable, double xFactor, bool xLog, AnalysisLimits limits, Guid yVariable)
        {
            CheckParameter.ForNull(step, null);
            CheckParameter.ForNullOrEmpty(type, null);

            //pass to results handler
            IResultsTransformation transformation = GetTransformation(type);
            CheckParameter.ForNull(transformation, null);

            IResultsFile file = ((IResultsZoneMain)step).File;
            CheckParameter.ForNull(file, null);

            //create the info, apply ranges
            return transformation.DoTransform(file, step, ranges, xVariable, xFactor, xLog, limits, yVariable);
        }
        /// <summary>
        /// Gets the specified transform from the results handler by type.
        /// </summary>
        /// <param name="type">The type of transformation we would like to get.</param>
        /// <returns>The results transform, null if one could not be found of that type.</returns>
        public IResultsTransformation GetTransformation(string type)
        {
            CheckParameter.ForNullOrEmpty(type, null);

            //handle the parameter if there is one               
            string xmlStr = null;
            // A type string may carry a parameter after the marker, for example
            // "Oscillation#<xml>" gives type "Oscillation" and parameter "<xml>". Any text after a
            // second marker is dropped.
            if (type.IndexOf(AnalysisManager.TransformationParameterMarker) != -1)
            {
                string[] parts = type.Split(AnalysisManager.TransformationParameterMarker);
                type = parts[0];
                xmlStr = parts[1];
            }

            //resolve using results handler
            IResultsTransformation transformation = _transformations.ContainsKey(type) ? _transformations[type] : null;

            if (transformation != null)
            {
                // The registered instance is shared, so this overwrites the parameter left by the
                // previous caller. A type without a marker sets it back to null, and the caller
                // must use the instance before anyone else calls GetTransformation.
                transformation.Parameter = xmlStr;
            }
            return transformation;
        }

        /// <summary>
        /// Determines whether a transformation with specified type name has been registered.
        /// </summary>
        /// <param name="type">The name of the transformation we would like to know it has been registered.</param>
        /// <returns>
        /// 	<c>true</c> if the specified type has been registered; otherwise, <c>false</c>.
        /// </returns>
        public bool TransformationRegistered(string type)
        {
            // Same split as GetTransformation, so "Type#param" counts as registered when "Type"
            // is.
            if (type.IndexOf(AnalysisManager.TransformationParameterMarker) > -1)
            {
                string[] parts = type.Split(AnalysisManager.TransformationParameterMarker);
                type = parts[0];
            }

            return _transformations.ContainsKey(type);
        }

        /// <summary>
        /// Gets a collection representing the registered transformations by their type name.
        /// </summary>
        /// <returns>The collection of transformations.</returns>
        public List<string> RegisteredTransforms()
        {
            //clone collection, otherwise constantly causes exceptions while enumerating the dictionary/list.
            List<string> transforms = new List<string>(_transformations.Keys.ToList());
            return transforms;
        }

        /// <summary>
        /// Reloads the user defined models.
        /// </summary>
        public void ReloadUserDefinedModels()
        {
            _defaultFactory.ReloadUserDefinedModels();
            AnalysisLibraryManager.Instance.ReloadModels();
        }

        /// <summary>
        /// Check if all options are enabled ot use a kinetics model, false if model requires kinetics options
        /// and they are not enabled.  Order of operations for ensuring auto pilot capable models are still available
        /// is important here and thus has been left in for o a specific reason.
        /// </summary>
        /// <param name="modelId">The model Id selected</param>
        /// <returns>True if enabled, else false.</returns>
        public bool CheckKeyOptions(Guid modelId)
        {
            bool result = true;

            // Check for kinetics key option.
            if (this._kineticsModels.Contains(modelId))
                result = this.IsOptionEnabled((long)KeyedOption.KineticsFull) || this.IsOptionEnabled((long)KeyedOption.KineticsConv);
            else if (this._solliaModels.Contains(modelId))
                result = false;

            return result;
        }

        /// <summary>
        /// Raises the additional data added event
        /// </summary>
        /// <param name="e">The AdditionalDataAddedEventArgs</param>
        public void RaiseAdditionalDataAdded(AdditionalDataAddedEventArgs e)
        {
            this.AdditionalDataAdded?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the additional data removed event
        /// </summary>
        /// <param name="e">The AdditionalDataRemovedEventArgs</param>
        public void RaiseAdditionalDataRemoved(AdditionalDataRemovedEventArgs e)
        {
            this.AdditionalDataRemoved?.Invoke(this, e);
        }

        /// <summary>
        /// Is a flag enabled in the key options
        /// </summary>
        /// <param name="keyOpt">Key Option enum int value </param>
        /// <returns>True if flag is enabled</returns>
        public bool IsOptionEnabled(long keyOpt)
        {
            var app = MainApp.App as IKeyedOptionsApp;
            // When the app does not expose keyed options, only the Development level can enable an
            // option.
            bool value = (app != null) && app.IsOptionKeysEnabled(keyOpt);
            // The Development user level turns on every option, whether or not the key allows it.
            bool developmentLevel = MainApp.App.UserLevel == UserLevels.Development;
            return value || developmentLevel;
        }

        /// <summary>
        /// Adds the running model.
        /// </summary>
        /// <param name="model">The running model.</param>
        /// <param name="view">The model view.</param>
        public void AddRunningModel(AnalysisModel model, IAppView view)
        {
            //ensure the models can be protected from concurrency
            lock (_key)
            {
                //check params
                CheckParameter.ForNull(model, null);
                CheckParameter.ForNull(view, null);

                //add to collection
                _models.Add(model, view);

                //register to the completed event
                model.StateChanged += Model_StateChanged;

				//send the model to the macro manager if we are in record mode
				if ( MacroManager.MacroMgr is IAnalysisMacroMgr macroMgr && macroMgr.IsCapture )
					macroMgr.AddModel( model );
            }

            //sned start event
            if (ModelStarted != null)
            {
                ModelStarted(this, new ModelStartedEventArgs(model, view));
            }
        }

        /// <summary>
        /// Gets the running models.
        /// </summary>
        /// <returns>The collections of running models.</returns>
        public List<AnalysisModel> GetRunningModels()
        {
            //ensure the models can be protected from concurrency
            lock (_key)
            {
                // Returns a copy so callers can enumerate it while models are added or finish on
                // other threads.
                return new List<AnalysisModel>(_models.Keys);
            }
        }

        /// <summary>
        /// Removes the specified running model.
        /// </summary>
        private void Remove(AnalysisModel model)
        {
            //check params
            CheckParameter.ForNull(model, null);

            //ensure the models can be protected from concurrency
            bool result = false;
            IAppView view = null;
            // Only the dictionary change and the unsubscription happen under the lock. The
            // finished event fires afterwards, for the same reason as ModelStarted.
            lock (_key)
            {
                //make sure its in the collection
                if (_models.ContainsKey(model))
                {
                    //set result to true
                    result = true;

                    //get the view from collection
                    view = _models[model];

                    //remove from collection
                    _models.Remove(model);

                    //unregister to the completed event
                    model.StateChanged -= new EventHandler<AnalysisModelStateChangedEventArgs>(Model_StateChanged);
                }
            }//lock

            //if the result was still true, then fire the finished event
            if (result && ModelFinished != null)
            {
                ModelFinished(this, new ModelFinishedEventArgs(model, view));
            }
        }

        /// <summary>
        /// Handles the StateChanged event of the Model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Model_StateChanged(object sender, AnalysisModelStateChangedEventArgs e)
        {
            //check params
            CheckParameter.ForNull(e, null);

            //check if the args show completed
            if (AnalysisStepState.Finished == e.NewState)
            {
                //then remove it from our collection
                Remove(e.Model);
            }
        }

        public List<Guid> AvailableModels(int instrumentRange, int instrumentType, int procedureType, int rampType,
                                          bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot,
                                          out List<string> names)
        {
            lock (_key)
            {
                List<Guid> result = new List<Guid>();
                names = new List<string>();
                // Each factory returns ids and names as parallel lists of equal length. They are
                // appended in the same order so index i still pairs an id with its name.
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    List<string> itemNames;
                    result.AddRange(factory.AvailableModels(instrumentRange, instrumentType, procedureType, rampType,
                                            includeNormal, includeLibrary, includeUserDefined, includeAutoPilot, out itemNames));
                    names.AddRange(itemNames);
                }

                // Sorting by name
                int count = result.Count;
                Guid[] resultA = result.ToArray();
                string[] namesA = names.ToArray();
                // Sorts the names and moves the ids in step. For example, names ["b","a"] with ids
                // [G1,G2] become ["a","b"] with [G2,G1]. Array.Sort is not stable, so entries with
                // equal names may come out in any order.
                Array.Sort(namesA, resultA);
                result.Clear();
                names.Clear();
                // Refills the caller-visible lists in sorted order; count was taken before Clear.
                for (int i = 0; i < count; i++)
                {
                    result.Add(resultA[i]);
                    names.Add(namesA[i]);
                }
                return result;
            }
        }

        public List<Guid> AvailableModels(List<Guid> variableIds,
                                  bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot,
                                  out List<string> names)
        {
            lock (_key)
            {
                List<Guid> result = new List<Guid>();
                names = new List<string>();
                // Same merge-and-sort as the instrument overload, so ids and names stay
                // index-aligned.
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    List<string> itemNames;
                    result.AddRange(factory.AvailableModels(variableIds, includeNormal, includeLibrary,
                                                            includeUserDefined, includeAutoPilot, out itemNames));
                    names.AddRange(itemNames);
                }

                // Sorting 
                int count = result.Count;
                Guid[] resultA = result.ToArray();
                string[] namesA = names.ToArray();
                Array.Sort(namesA, resultA);
                result.Clear();
                names.Clear();
                for (int i = 0; i < count; i++)
                {
                    result.Add(resultA[i]);
                    names.Add(namesA[i]);
                }
                // The heat-flow equivalent among the supplied variables. The models below are
                // shown only when the data contains it.
                Guid tcu = VariablesManager.Instance.GetEquivalent(VariableConstants.HeatFlow, variableIds);

                if (result.Contains(AnalysisModels.GlassTransition) && !variableIds.Contains(tcu))
                {
                    // Ids and names are removed at the same index to keep the two lists aligned.
                    // Only the first occurrence is removed.
                    int i = result.IndexOf(AnalysisModels.GlassTransition);

                    result.RemoveAt(i);
                    names.RemoveAt(i);
                }

                // Remove oxidation analysis models if current result data does not include tcu equivalent variable.
                if (!variableIds.Contains(tcu))
                {
                    // Both oxidation models depend on the same variable as the glass transition
                    // model, so they are dropped under the same condition.
                    if (result.Contains(AnalysisModels.OxidationTemperature))
                    {
                        int i = result.IndexOf(AnalysisModels.OxidationTemperature);
                        result.RemoveAt(i);
                        names.RemoveAt(i);
                    }

                    if (result.Contains(AnalysisModels.OxidationTime))
                    {
                        int i = result.IndexOf(AnalysisModels.OxidationTime);
                        result.RemoveAt(i);
                        names.RemoveAt(i);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a list of Library models derived from the originalModelTypeId.
        /// </summary>
        /// <param name="originalModelTypeId"></param>
        /// <returns></returns>
        public List<Guid> GetLibraryModels(Guid originalModelTypeId)
        {
            List<Guid> result = new List<Guid>();

            lock (_key)
            {
                // Results from all factories are concatenated without removing duplicates.
                foreach (var factory in _factories)
                {
                    result.AddRange(factory.GetLibraryModels(originalModelTypeId));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the Name/Title of the analysis model.
        /// </summary>
        /// <param name="modelId">The model's Id.</param>
        /// <returns></returns>
        public string GetModelName(Guid modelId)
        {       
            string modelName = string.Empty;

            lock (_key)
            {
                // Takes the name from the first factory that returns something other than an empty
                // string, and stops asking once one has.
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    if (modelName == string.Empty)
                    {
                        modelName = factory.GetModelName(modelId);
                    }
                    else
                    {
                        return modelName;
                    }
                }
            }
            return modelName;
        }

        public List<Guid> AvailableGraphLayouts(int instrumentRange, int instrumentType, int procedureType,
                                      out List<string> names)
        {
            lock (_key)
            {
                List<Guid> result = new List<Guid>();
                names = new List<string>();
                // Same parallel id/name merge as AvailableModels, over layout factories only.
                foreach (IGraphLayoutFactory factory in _layoutFactories)
                {
                    List<string> itemNames;
                    result.AddRange(factory.AvailableGraphLayouts(instrumentRange, instrumentType, procedureType, out itemNames));
                    names.AddRange(itemNames);
                }
                // Sorting by name
                int count = result.Count;
                Guid[] idA = result.ToArray();
                string[] namesA = names.ToArray();
                Array.Sort(namesA, idA);
                result.Clear();
                names.Clear();
                for (int i = 0; i < count; i++)
                {
                    result.Add(idA[i]);
                    names.Add(namesA[i]);
                }
                return result;
            }
        }

        /// <summary>
        /// Registers the layout.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="fileName">The file name of the layout.</param>
        public void RegisterLayout(Stream stream, string fileName)
        {
            _defaultFactory.RegisterLayout(stream, fileName);
        }

        public List<Guid> AvailableGraphLayouts(List<Guid> variableIds, out List<string> names)
        {
            lock (_key)
            {
                List<Guid> result = new List<Guid>();
                names = new List<string>();
                foreach (IGraphLayoutFactory factory in _layoutFactories)
                {
                    List<string> itemNames;
                    result.AddRange(factory.AvailableGraphLayouts(variableIds, out itemNames));
                    names.AddRange(itemNames);
                }
                // Sorting 
                int count = result.Count;
                Guid[] idA = result.ToArray();
                string[] namesA = names.ToArray();
                Array.Sort(namesA, idA);
                result.Clear();
                names.Clear();
                for (int i = 0; i < count; i++)
                {
                    result.Add(idA[i]);
                    names.Add(namesA[i]);
                }
                return result;
            }
        }

        public List<AnalysisModelDefinition> GetDefinitions(List<Guid> definitionIds)
        {
            lock (_key)
            {
                List<AnalysisModelDefinition> analysisModels = new List<AnalysisModelDefinition>();
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    analysisModels.AddRange(factory.GetDefinitions(definitionIds));
                }
                // Sorted using AnalysisModelDefinition's own comparison.
                analysisModels.Sort();
                return analysisModels;
            }
        }

        public AnalysisModelDefinition GetDefinitionByTypeName(string definitionName)
        {
            lock (_key)
            {
                AnalysisModelDefinition definition = null;
                // The first factory returning a definition wins. Later factories are still
                // iterated but not called.
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    if (definition == null)
                    {
                        AnalysisModelDefinition d = factory.GetDefinitionByTypeName(definitionName);
                        if (d != null)
                            definition = d;
                    }
                }
                return definition;
            }
        }

        public AnalysisModelDefinition GetDefinitionByName(string definitionName, bool allowInvisible = false)
        {
            lock (_key)
            {
                AnalysisModelDefinition definition = null;
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    if (definition == null)
                    {
                        // allowInvisible is passed through, so each factory decides whether hidden
                        // definitions match.
                        AnalysisModelDefinition d = factory.GetDefinitionByName(definitionName, allowInvisible);
                        if (d != null)
                            definition = d;
                    }
                }
                return definition;
            }
        }

        ///<summary>
        ///Writes this instance to the binary writer using the fast serialization protocol.
        ///</summary>
        ///<param name="writer">The writer to which to output the serial data.</param>
        ///<param name="context">The write context that was returned when writing the containing object.</param>
        /// <param name="model">The analysis model to write.</param>
        /// <param name="entityId">The entity Id of the model</param>
        public void WriteModel(AnalysisModel model, IWriter writer,
                               EntityId entityId, object context)
        {
            CheckParameter.ForNull(model, null);
            CheckParameter.ForNull(writer, null);
            //this is the typeid of the analysis model as reported by factory.
            writer.WriteField(entityId, Fields.AnalysisModelOriginalTypeId, model.OriginalTypeId, TargetFormatFlags.Both);

            // The model writes itself first to obtain its entity id; the field below then refers
            // to that entity.
            EntityId? modelEntityId = model.Write(writer, context, null, null);
            writer.WriteField(entityId, Fields.AnalysisModel, modelEntityId);
        }

        ///<summary>
        ///Reads an instance of IWriteable with fast serial signature verification.
        ///</summary>
        ///<param name="reader">The reader from which to read the serial data.</param>
        ///<param name="log">The log to which to write any messages.</param>
        public AnalysisModel ReadModel(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            //this is the typeid of the analysis model as reported by factory.
            byte[] typerIdBytes = reader.ReadBytes(16);
            //convert away
            Guid id = new Guid(typerIdBytes);

            //ask the manager for an instance of the model from its id
            AnalysisModel model = this.Create(id);

            if (model != null)
                model.Read(reader, log, o);
            else
            {
                // Model Id not found, this happens in the case where the Analysis Model is 
                // from previous 6.0 version. In that case we need read the model as User Model
                // but do this is read-only mode.
                model = new UserDefinedModel();
                model.Read(reader, log, o);
                // Set after Read, so nothing in the read can turn editing back on.
                model.EditingDisabled = true;
            }

            return model;
        }

        /// <summary>
        /// Method to raise ModelFinished event. Should not be called from outside AnalysisManager class.
        /// </summary>
        /// <param name="model">The analysis model to be thrown back on the ModelFinished event.</param>
        internal void OnModelFinished(AnalysisModel model, AnalysisModel modelForView)
        {
            if (ModelFinished != null)
            {
                // modelForView must still be in the running set; the dictionary indexer throws if
                // it is not. The reported model may differ from the one whose view is sent.
                ModelFinished(this, new ModelFinishedEventArgs(model, _models[modelForView]));
            }
        }

        /// <summary>
        /// Checks if we can transform the given results/step from an already complete model 
        /// </summary>
        /// <param name="model">The finished analysis model to transform.</param>
        /// <returns>True if we can transform, else false.</returns>
        public bool CanTransform(AnalysisModel model)
        {
            // Only a finished model is offered for transformation.
            return model != null && model.State == AnalysisStepState.Finished && model.CanTransform();
        }
        /// <summary>
        /// Transforms the specified file/analysis model using the specified transform type via the results handler.
        /// </summary>
        /// <param name="file">The file that contains the result being transformed.</param>
        /// <param name="model">The analysis model performing the transformation.</param>
        /// <returns>The transformed step, or null if fails.</returns>
        public TransformationResult Transform(IResultsFile file, AnalysisModel model)
        {
            // When the model cannot transform, an empty result is returned, not null.
            TransformationResult result = new TransformationResult();
            if (model.CanTransform())
            {
                result = model.Transform(file);
            }

            return result;
        }



        /// <summary>
        /// Get all the model names from all analysis model factories managed in this manager
        /// </summary>
        /// <returns>List of all the model names</returns>
        public List<string> AllModelNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    names.AddRange(factory.AllModelNames);
                }

                return names;
            }
        }

        /// <summary>
        /// Get all the IA model names from all analysis model factories managed in this manager
        /// </summary>
        /// <returns></returns>
        public List<string> IAModelNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (IAnalysisModelFactory factory in _factories)
                {
                    names.AddRange(factory.IAModelNames);
                }

                return names;
            }
        }
        /// <summary>
        /// Determines whether the specified type can create default instance
        /// </summary>
        /// <param name="typeId">The specified Id of type</param>
        /// <returns>True if can, else false</returns>
        public bool CanCreate(Guid typeId)
        {
            // Same factory set and order as Create, so true here means Create returns a model for
            // this id.
            return _factories.Any(factory => factory.CanCreate(typeId));
        }

        /// <summary>
        /// Creates an analysis model of the specified type Id using the first factory that can create it.
        /// </summary>
        /// <param name="typeId">The type Id of the model we want to create</param>
        /// <returns>The model, null if it doesn't exist</returns>
        public AnalysisModel Create(Guid typeId)
        {
            foreach (var factory in _factories)
            {
                if (factory.CanCreate(typeId))
                {
                    return factory.Create(typeId);
                }
            }

            return null;
        }

        #endregion

        #region IGraphLayoutFactory Implementation

        /// <summary>
        ///  Determines whether a graph layout of specified Id can be created.
        /// </summary>
        /// <param name="typeId">The specified Id of the type of graph layout we want to create </param>
        /// <returns>True if can, else false</returns>
        public bool CanCreateGraphLayout(Guid typeId)
        {
            // A layout id is creatable when any layout factory accepts it; CreateGraphLayout then
            // uses the first one that does.
            foreach (var factory in this._layoutFactories)
            {
                if (factory.CanCreateGraphLayout(typeId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the graph layout of a specified Id
        /// </summary>
        /// <param name="id">the specified Id of the type of graph layout we want to create </param>
        /// <returns>The graph layout, null if the layout from Id is not found</returns>
        public GraphLayoutDefinition CreateGraphLayout(Guid id)
        {
            foreach (var factory in this._layoutFactories)
            {
                if (factory.CanCreateGraphLayout(id))
                {
                    return factory.CreateGraphLayout(id);
                }
            }

            return null;
        }
        #endregion

    }

    #region Model Eventargs

    /// <summary>
    /// Event args for the AnalysisModelStarted event
    /// </summary>
    public class ModelStartedEventArgs : EventArgs
    {
        /// <summary>
        /// The Analysis Model;
        /// </summary>
        private readonly AnalysisModel _model;

        /// <summary>
        /// The View
        /// </summary>
        private readonly IAppView _view;

        /// <summary>
        /// Gets the Analysis Model
        /// </summary>
        /// <value>The Analysis Model</value>
        public AnalysisModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public IAppView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="view"></param>
        public ModelStartedEventArgs(AnalysisModel model, IAppView view)
        {
            _model = model;
            _view = view;
        }
    }

    /// <summary>
    /// Event args for when an Analysis Model is finished
    /// </summary>
    public class ModelFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// The Analysis Model;
        /// </summary>
        private readonly AnalysisModel _model;

        /// <summary>
        /// The View
        /// </summary>
        private readonly IAppView _view;

        /// <summary>
        /// Gets the Analysis Model
        /// </summary>
        /// <value>The Analysis Model</value>
        public AnalysisModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public IAppView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="view"></param>
        public ModelFinishedEventArgs(AnalysisModel model, IAppView view)
        {
            _model = model;
            _view = view;
        }
    }
    #endregion
    #region additionalDataChanged Eventargs
    /// <summary>
    /// Event args for when an Analysis Model has additional data added or removed
    /// </summary>
    public class AdditionalDataAddedEventArgs : EventArgs
    {
        public AnalysisModel Model { get; }
        public List<Guid> VariablesAdded { get; }

        public AdditionalDataAddedEventArgs(AnalysisModel model, List<Guid> variablesAdded)
        {
            this.Model = model;
            this.VariablesAdded = variablesAdded;
        }
    }
    public class AdditionalDataRemovedEventArgs : EventArgs
    {
        public AnalysisModel Model { get; }
        public List<Guid> VariablesRemoved { get; }

        public AdditionalDataRemovedEventArgs(AnalysisModel model, List<Guid> variablesRemoved)
        {
            this.Model = model;
            this.VariablesRemoved = variablesRemoved;
        }
    }

    /// <summary>
    /// Event args for when a queued analysis is to be executed
    /// </summary>
    public class ExecuteQueuedAnalysisEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Analysis Model
        /// </summary>
        /// <value>The Analysis Model</value>
        public AnalysisModel Model { get; }

        public ExecuteQueuedAnalysisEventArgs(AnalysisModel model)
        {
            this.Model = model;
        }
    }

    #endregion //additionalDataChanged Eventargs

    /// <summary>
    /// Represents Analysis result as matrix
    /// </summary>
    public class AnalysisMatrix : TAMatrix, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Default constructor, required by DirectCast in the transform
        /// </summary>
        internal AnalysisMatrix() { }

        /// <summary>
        /// Initializes a new instance of the AnalysisMatrix class.
        /// </summary>
        /// <param name="rows">The Vertical Length</param>
        /// <param name="columns">The Horizontal width</param>
        public AnalysisMatrix(int rows, int columns)
            : base(rows, columns) { }

        #region IWritable/IReadable Implementation
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // Wraps the matrix content in a versioned record tagged with this type id and version;
            // the reader checks both.
            FastSerializationWriteHelperV2.Write(writer, entityId, this.ObjectTypeId, this.Version,
                                                 this.FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        ///Reads this instance from the binary reader using the fast serialization protocol.
        /// </summary>
        /// <param name="reader">The reader from which to read the serial data.</param>
        /// <param name="log">The log to which to write any messages.</param>
        /// <returns>True if the read operation succeeded, false otherwise.</returns>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            var helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

            byte fileVersion;
            int start;

            // When the header does not match this type and version, the content is not read and
            // false is returned.
            bool result = helper.PreRead(out fileVersion, out start);
            if (result)
            {
                FastReadContent(reader, log, o);
                // Called only after a successful content read, to finish the record started by
                // PreRead.
                helper.PostRead();
            }
            return result;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The content is the base matrix's own serial form, written under this record's entity
            // id.
            base.Write(writer, context, entityId, null);
        }


        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            base.Read(reader, log, o);
        }

        /// <summary>
        /// Stored files carry this version and type id. Changing either stops existing files from
        /// reading back through Read.
        /// </summary>
        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return 12047; } }
        #endregion
    }
}
