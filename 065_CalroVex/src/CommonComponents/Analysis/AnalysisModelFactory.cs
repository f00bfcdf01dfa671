/*
 * Builds an in-memory registry of analysis model definitions and graph layout definitions, then
 * turns definition ids into ready model instances. The constructor fills the registry in a fixed
 * order. Embedded XML resources come first; they also feed the variable and scalar managers and
 * resolve definitions that extend a parent. Then the per-user directory is created, then the
 * user-defined models file is read, so a user model that reuses a built-in id is reported and
 * skipped. Create picks the concrete model class for an id and builds its steps. The query methods
 * filter the registry by visibility, instrument settings or available variables.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Creep;
using CalroVex.CommonComponents.Analysis.Models.Flow;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;
using CalroVex.CommonComponents.Analysis.Models.LS1;
using CalroVex.CommonComponents.Analysis.Models.Mercury;
using CalroVex.CommonComponents.Analysis.Models.Oscillation;
using CalroVex.CommonComponents.Analysis.Models.Powder;
using CalroVex.CommonComponents.Analysis.Models.SA;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.Analysis.Models.TGA;
using CalroVex.CommonComponents.Analysis.Models.TMA;
using CalroVex.CommonComponents.Analysis.Models.TTS;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.Common.Analysis.Models.LS1;
using CalroVex.Common.Analysis.Models.Powder;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{

    /// <summary>
    /// One instance serves both model and layout lookups. Every query reads the two dictionaries
    /// filled by the constructor, and only RegisterLayout and ReloadUserDefinedModels change them
    /// afterwards.
    /// </summary>
    public class AnalysisModelFactory : IAnalysisModelFactory, IGraphLayoutFactory
    {
        /// <summary>
        /// Full path of the per-user models file, rebuilt on every access from the application
        /// preferences. It is null while MainApp.App is null. In that case
        /// CreateUserModelsDirectory gets a null directory and does nothing, and
        /// LoadUserDefinedModels sees File.Exists(null) as false and loads nothing.
        /// </summary>
        public string UserModelsFileName
        {
            get
            {
                if (MainApp.App != null)
                {
                    // The file sits in the current user's application data under an "Analysis"
                    // subfolder, so each user has a separate set of user models.
                    return Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, new string[] { "Analysis" }), "UserDefinedAnalysisModels.UDAM.xml");
                }
                return null;
            }
        }

        /// <summary>
        /// Holds all loaded analysis model definitions keyed by TypeId, built-in and user-defined
        /// together. The IsUserDefined flag on each value lets ReloadUserDefinedModels remove only
        /// the user entries. A TypeId can appear only once, so the loaders reject later duplicates.
        /// </summary>
        private readonly Dictionary<Guid, AnalysisModelDefinition> _definitions = new Dictionary<Guid, AnalysisModelDefinition>();

        /// <summary>
        /// Graph layout definitions keyed by TypeId, filled from embedded resources and by
        /// RegisterLayout. CreateGraphLayout hands out these stored objects directly.
        /// </summary>
        private readonly Dictionary<Guid, GraphLayoutDefinition> _layoutDefinitions = new Dictionary<Guid, GraphLayoutDefinition>();

        public AnalysisModelFactory()
        {
            // Built-in resources must load first. User models are added only under ids not yet
            // present, so this order keeps a user file from replacing a built-in definition, and
            // extension resolution inside LoadFromResources sees only built-in parents.
            LoadFromResources();
            // The directory is created before the user file is read. A failure here is only
            // reported, so construction continues.
            CreateUserModelsDirectory();
            LoadUserDefinedModels();
        }

        /// <summary>
        /// Serializes reads of the user models file and the additions to _definitions made while
        /// reading. Only LoadUserDefinedModels takes this lock, so no other member waits on it.
        /// </summary>
        private readonly object _fileLock = new object();

        /// <summary>
        /// Create the user model directory if it doesn't already exist.
        /// </summary>
        private void CreateUserModelsDirectory()
        {
            try
            {
                // Path.GetDirectoryName returns null for a null path, which is the case when no
                // application instance exists, so nothing is created then.
                string modelsDirectory = Path.GetDirectoryName(UserModelsFileName);

                if (modelsDirectory != null)
                {
                    if (!Directory.Exists(modelsDirectory))
                    {
                        Directory.CreateDirectory(modelsDirectory);
                    }
                }

            }
            catch (Exception exc)
            {
                // Any I/O or permission error is reported without a dialog under code 40007,
                // together with the target path, and is swallowed. If the folder is missing, a
                // later LoadUserDefinedModels simply finds no file.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40007, string.Format(Properties.Resources.AnalysisUserModelsFailedToCreateDirectory, UserModelsFileName), exc);
            }
        }

        /// <summary>
        /// Refreshes user models after the file changes. Built-in entries stay untouched, every
        /// entry flagged IsUserDefined is dropped, and the file is read again. If the file has
        /// since been deleted, no user models remain.
        /// </summary>
        public void ReloadUserDefinedModels()
        {
            // Remove all already loaded user definitions.
            List<Guid> keysToRemove = new List<Guid>();
            // Keys are gathered in a separate list first because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            foreach (var definition in _definitions)
            {
                if (definition.Value.IsUserDefined)
                {
                    keysToRemove.Add(definition.Key);
                }
            }

            foreach (Guid key in keysToRemove)
            {
                _definitions.Remove(key);
            }

            // Load the user defined definitions.
            LoadUserDefinedModels();
        }

        /// <summary>
        /// Reads the UserModel elements under AnalysisUserModelRepresentationList/UserModels and
        /// adds each one as a user-defined definition. Nothing happens when the file is absent.
        /// Entries already in _definitions take precedence: a repeated TypeId is not added but is
        /// collected into a single error report.
        /// </summary>
        private void LoadUserDefinedModels()
        {
            if (!File.Exists(UserModelsFileName))
            {
                return;
            }

            lock (_fileLock)
            {
                // The file is opened outside the try block, so an I/O error when opening it
                // propagates to the caller. Malformed XML is reported and the stream is closed.
                Stream userModelsStream = File.OpenRead(UserModelsFileName);
                var doc = new XmlDocument();
                // Clearing XmlResolver stops the document from fetching external DTDs or entities
                // referenced in the user-edited file while it loads.
                doc.XmlResolver = null;

                // Duplicate messages are accumulated, one line per repeated TypeId, so a file with
                // several clashes produces one notification rather than one per clash.
                string duplicateKeyErrors = "";
                try
                {
                    // An exception from Load, or from LoadUserModel on any node, ends the whole
                    // loop. Definitions added before the failing node stay registered.
                    doc.Load(userModelsStream);
                    // Each level is optional. A missing root, a missing UserModels element or no
                    // UserModel children leaves the registry unchanged and sends no notification.
                    var node = doc.SelectSingleNode("AnalysisUserModelRepresentationList");
                    if (node != null)
                    {
                        node = node.SelectSingleNode("UserModels");
                        if (node != null)
                        {
                            XmlNodeList modelNodes = node.SelectNodes("UserModel");
                            if (modelNodes != null)
                            {
                                if (modelNodes.Count > 0)
                                {
                                    foreach (XmlNode modelDefinitionNode in modelNodes)
                                    {
                                        var definition = new AnalysisModelDefinition();
                                        // The flag marks the entry for removal by
                                        // ReloadUserDefinedModels. It also makes Create build a
                                        // UserDefinedModel and lets the includeUserDefined filters
                                        // in AvailableModels recognize it.
                                        definition.IsUserDefined = true;
                                        definition.LoadUserModel(modelDefinitionNode);

                                        // A definition whose TypeId is still Guid.Empty after
                                        // loading is dropped silently; it is not counted as a
                                        // duplicate or an error.
                                        if (definition.TypeId != Guid.Empty)
                                        {
                                            // Because built-ins were loaded first, a user model
                                            // with a built-in's id fails this test. Example: if
                                            // the file holds two models with the same id, the
                                            // first is added and the second adds one duplicate
                                            // line naming it.
                                            if (!_definitions.ContainsKey(definition.TypeId))
                                            {
                                                _definitions.Add(definition.TypeId, definition);
                                            }
                                            else
                                            {
                                                duplicateKeyErrors += $"Duplicate AnalysisModel ID {definition.TypeId} in \"{definition.Name}\"{Environment.NewLine}";
                                            }

                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Malformed XML or a failing node is reported under code 40008 with the file
                    // path, without a dialog. The exception is not rethrown, so construction or
                    // reload continues.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40008, string.Format(
                        Properties.Resources.AnalysisUserModelsFailedToLoadAll,
                        UserModelsFileName), ex);
                }
                finally
                {
                    // Closing in finally releases the file handle even after a parse error, so the
                    // file can be edited and reloaded.
                    userModelsStream.Close();

                    // The duplicate report (code 40009) is sent after the stream is closed. It is
                    // also sent when a parse error cut the loop short, listing the clashes found
                    // before the failure.
                    if (!string.IsNullOrEmpty(duplicateKeyErrors))
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40009, duplicateKeyErrors);
                    }
                }
            }
        }

        /// <summary>
        /// Load information about all the known model definitions.
        /// </summary>
        private void LoadFromResources()
        {
            // Reads every embedded resource of this assembly: model definition XML, graph layout
            // XML, variables and scalars. During the scan, definitions that extend a parent are
            // only noted. Their parent's parameters are merged afterwards, once all parents are
            // registered.
            var assembly = Assembly.GetExecutingAssembly();

            // Ensure torque is already loaded in the variables manager since we
            // like very much to evaluate analysis models relative to it for expressions
            // of variables.
            VariablesManager.Instance.FindVariable(VariableConstants.Torque);

            // Load the analysis variables.
            VariablesManager.Instance.LoadVariables("AnalysisVariables.xml", "Analysis", assembly, "CalroVex.Common.Analysis");

            // Load scalars
            var scalarsStream = assembly.GetManifestResourceStream("CalroVex.Common.Analysis.Scalars.xml");
            // A missing Scalars.xml resource is skipped without error.
            if (scalarsStream != null)
            {
                ScalarManager2.Instance.LoadFromResources(scalarsStream);
            }

            // Load the analysis model definitions.
            var toLoad = new Dictionary<AnalysisModelDefinition, string>();

            // Ensure all the known models are created (removes magic strings from the core auto thermal analysis works)
            AnalysisThermalDefinitions.Instance.EnsureLoaded();

            // Iterate over each of the embedded resources and attempt to load them.
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                // Model files are chosen by name. The resource name must contain "Models", must
                // not contain "UserModels", and must end in "xml" in any letter case. Example:
                // "X.Models.Flow.A.xml" passes, while "X.Models.Flow.A.Text_en.xml" also passes
                // this test but is skipped by the next check. A name containing both "Models" and
                // "GraphLayouts" is treated as a model, because this branch is tested first.
                if (resourceName.Contains("Models") && !resourceName.Contains("UserModels") && resourceName.ToLower().EndsWith("xml"))
                {
                    // Do NOT load localized versions (since AvailableModels filters on a predetermined language at the moment)
                    if (!resourceName.ToLower().EndsWith("text_en.xml"))
                    {
                        Stream modelStream = assembly.GetManifestResourceStream(resourceName);
                        if (modelStream != null)
                        {
                            var modelDefinition = new AnalysisModelDefinition();
                            try
                            {
                                // The returned value is the type name of the parent this
                                // definition extends. It is empty or null when the definition
                                // stands alone.
                                string extendName = modelDefinition.LoadFromResources(modelStream, resourceName, assembly, false);
                                // Only a definition that loaded without an exception is registered.
                                _definitions.Add(modelDefinition.TypeId, modelDefinition);
                                // Reaching this point means Add succeeded. A TypeId already in
                                // _definitions makes Add throw into the catch below, so a
                                // duplicate is neither registered nor queued.
                                if (!string.IsNullOrEmpty(extendName))
                                {
                                    // Only extensions are queued in toLoad, keyed by the child
                                    // definition with the parent type name as the value. The merge
                                    // waits until the scan ends because the parent may come from a
                                    // resource that has not been read yet.
                                    toLoad.Add(modelDefinition, extendName);
                                }
                            }
                            catch (Exception e)
                            {
                                // The error is shown in a dialog that has MainApp.App.MainForm as
                                // its owner, so it is shown only when MainApp.App is available.
                                if (MainApp.App != null)
                                {
                                    // Otherwise the failure is silent: without an application
                                    // instance no dialog appears, and the scan moves on to the
                                    // next resource.
                                    TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.AnalysisModelFactory_LoadFromResources_Exception,
                                        e.Message, MessageBoxIcon.Error);
                                }
                            }

                            if (modelStream != null)
                            {
                                // Parsing the definition has consumed the stream, so it is rewound
                                // before the same XML is read again for variable definitions. This
                                // happens even when the definition failed to load.
                                modelStream.Seek(0, SeekOrigin.Begin);
                                VariablesManager.Instance.LoadFromResources(modelStream);
                            }
                        }
                    }
                }
                else if (resourceName.Contains("GraphLayouts") && !resourceName.ToLower().EndsWith("text_en.xml") && resourceName.ToLower().EndsWith("xml"))
                {
                    // This is a graph layout, load it
                    Stream layoutStream = assembly.GetManifestResourceStream(resourceName);

                    // Layouts are read without a try block. A parse exception, or a TypeId already
                    // present (which makes Dictionary.Add throw), leaves LoadFromResources and the
                    // constructor. Names containing "Models" never reach this branch.
                    if (layoutStream != null)
                    {
                        var layoutDef = new GraphLayoutDefinition();
                        layoutDef.LoadFromResources(layoutStream, resourceName);
                        _layoutDefinitions.Add(layoutDef.TypeId, layoutDef);
                    }
                }
            }

            // Evaluate pending extensions.
            bool evaluatedAnalysisModels;
            // Resolves extensions in passes. A child whose parent is itself still pending is
            // skipped and retried in the next pass, so every parent is processed before its
            // children. The loop repeats only while some child was skipped in the pass just run.
            do
            {
                evaluatedAnalysisModels = false;

                var removed = new List<AnalysisModelDefinition>();
                // Example: toLoad holds C extending B and B extending A, where A is a plain
                // definition, and C is visited first. In pass 1, B is still pending and not yet in
                // removed, so C is skipped. B merges A's parameters and goes into removed, and
                // because the pass had a skip, B is dropped from toLoad. In pass 2, C merges B,
                // which now carries A's parameters too, and with no skip the loop ends.
                foreach (var key in toLoad.Keys)
                {
                    bool skipBecauseInProgress = false;
                    // Only step 0 of each definition takes part: the child's initial step receives
                    // the parameter lists of the parent's initial step. Later steps are not merged
                    // here.
                    var childInitialSteps = key.GetDefinition(0);
                    string parentDefinitionName = toLoad[key];
                    // The lookup is by TypeName, ignores case, and includes invisible definitions.
                    // When no definition has that name, the child is marked processed with its own
                    // parameters unchanged.
                    var parentDefinition = GetDefinitionByTypeName(parentDefinitionName);
                    if (parentDefinition != null)
                    {
                        // removed holds the children already handled in this pass, so a parent
                        // visited earlier in the same pass counts as finished and can be merged
                        // from right away.
                        if (toLoad.ContainsKey(parentDefinition) && !removed.Contains(parentDefinition))
                        {
                            skipBecauseInProgress = true;
                        }
                        else
                        {
                            // A parent without an initial step leaves the child as it is, although
                            // the child still counts as processed.
                            var parentInitialSteps = parentDefinition.GetDefinition(0);

                            if (parentInitialSteps != null)
                            {
                                // The child's own entries are cloned before CopyFrom fills the
                                // same lists from the parent. They are then appended after
                                // whatever CopyFrom left there, so parent entries come ahead of
                                // the child's. If Clone returns another type, the as-cast yields
                                // null and that list is not re-added.
                                var childInParams = childInitialSteps.InputParameterDefinitions.Clone() as List<AnalysisParameterDefinition>;
                                var childLimitParams = childInitialSteps.LimitParameterDefinitions.Clone() as List<AnalysisParameterDefinition>;
                                var childOutParams = childInitialSteps.OutputParameterDefinitions.Clone() as List<AnalysisParameterDefinition>;
                                var childCalculatedParams = childInitialSteps.CalculatedParameterDefinitions.Clone() as List<AnalysisCalculatedParameterDefinition>;

                                childInitialSteps.InputParameterDefinitions.CopyFrom(parentInitialSteps.InputParameterDefinitions);
                                childInitialSteps.LimitParameterDefinitions.CopyFrom(parentInitialSteps.LimitParameterDefinitions);
                                childInitialSteps.OutputParameterDefinitions.CopyFrom(parentInitialSteps.OutputParameterDefinitions);
                                childInitialSteps.CalculatedParameterDefinitions.CopyFrom(parentInitialSteps.CalculatedParameterDefinitions);

                                if (childInParams != null)
                                {
                                    childInitialSteps.InputParameterDefinitions.AddRange(childInParams);
                                }
                                if (childLimitParams != null)
                                {
                                    childInitialSteps.LimitParameterDefinitions.AddRange(childLimitParams);
                                }
                                if (childOutParams != null)
                                {
                                    childInitialSteps.OutputParameterDefinitions.AddRange(childOutParams);
                                }
                                if (childCalculatedParams != null)
                                {
                                    childInitialSteps.CalculatedParameterDefinitions.AddRange(childCalculatedParams);
                                }
                            }
                        }
                    }

                    // A skip only requests another pass. The skipped child stays in toLoad because
                    // it never enters removed.
                    if (skipBecauseInProgress)
                    {
                        evaluatedAnalysisModels = true;
                    }
                    else
                    {
                        removed.Add(key);
                    }
                }

                // Processed children are removed only between passes, never inside the foreach,
                // because changing toLoad during enumeration would throw. When no child was
                // skipped, the loop ends and the leftover entries are discarded with the local
                // dictionary.
                if (evaluatedAnalysisModels)
                {
                    foreach (var remove in removed)
                    {
                        toLoad.Remove(remove);
                    }
                }

            }
            while (evaluatedAnalysisModels);
        }

        /// <summary>
        /// Register the layout definition to the equivalent collection of this class
        /// </summary>
        /// <param name="stream"> the type layout info</param>
        /// <param name="fileName"> name of the layout file</param>
        public void RegisterLayout(Stream stream, string fileName)
        {
            // Adds a layout supplied at run time. A null stream is ignored. A layout whose TypeId
            // is already registered is parsed but silently dropped, so the first registration of
            // an id is kept. Parse exceptions from LoadFromResources reach the caller.
            if (stream != null)
            {
                var layoutDef = new GraphLayoutDefinition();
                layoutDef.LoadFromResources(stream, fileName);

                if (!_layoutDefinitions.ContainsKey(layoutDef.TypeId))
                {
                    _layoutDefinitions.Add(layoutDef.TypeId, layoutDef);
                }
            }
        }

        #region IAnalysisModelFactory Members

        /// <summary>
        /// Create an analysis model for the specified model definition id.
        /// </summary>
        /// <param name="analysisModelId">
        /// Id of the analysis model to create.
        /// </param>
        /// <returns>
        /// Analysis model instance.
        /// </returns>
        public AnalysisModel Create(Guid analysisModelId)
        {
            // Returns null for an id with no loaded definition. Otherwise the id picks the
            // concrete model class, which receives the definition object stored in _definitions.
            AnalysisModel result = null;
            if (_definitions.ContainsKey(analysisModelId))
            {
                AnalysisModelDefinition definition = _definitions[analysisModelId];
                // User definitions are checked before any built-in id, so every user-defined entry
                // becomes a UserDefinedModel whatever its id.
                if (definition.IsUserDefined)
                {
                    result = new UserDefinedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Polynomial)
                {
                    result = new PolynomialModel(definition);
                }
                else if (analysisModelId == AnalysisModels.StraightLine)
                {
                    result = new StraightLineModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Exponential)
                {
                    result = new ExponentialModel(definition);
                }
                else if (analysisModelId == AnalysisModels.NewtonianFlow)
                {
                    result = new NewtonianFlowModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Bingham)
                {
                    result = new BinghamModel(definition);
                }
                else if (analysisModelId == AnalysisModels.HerschelBulkley)
                {
                    result = new HerschelBulkleyModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PowerLawFlow)
                {
                    result = new PowerLawFlowModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PowerLawFlowViscosity)
                {
                    result = new PowerLawFlowViscosityModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PowerLaw)
                {
                    result = new PowerLawModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Casson)
                {
                    result = new CassonModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Sisko)
                {
                    result = new SiskoModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Williamson)
                {
                    result = new WilliamsonModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Cross)
                {
                    result = new CrossModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Ellis)
                {
                    result = new EllisModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Carreau)
                {
                    result = new CarreauModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CarreauYasuda)
                {
                    result = new CarreauYasudaModel(definition);
                }
                else if (analysisModelId == AnalysisModels.ArrheniusFlow)
                {
                    result = new ArrheniusFlowModel(definition);
                }
                else if (analysisModelId == AnalysisModels.NewtonianOscillation)
                {
                    result = new NewtonianOscillationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PowerLawOscillation)
                {
                    result = new PowerLawOscillationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.GCrossover)
                {
                    result = new GCrossoverModel(definition);
                }
                else if (analysisModelId == AnalysisModels.WilliamsonOscillation)
                {
                    result = new WilliamsonOscillationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.ArrheniusTTS)
                {
                    result = new ArrheniusTTSModel(definition);
                }
                else if (analysisModelId == AnalysisModels.WLFTTS)
                {
                    result = new WLFTTSModel(definition);
                }
                else if (analysisModelId == AnalysisModels.DriftSubtraction)
                {
                    result = new DriftSubtractionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepToDiscreteRetardationSpectrum)
                {
                    result = new CreepToDiscreteRetardationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRecoveryToDiscreteRetardationSpectrum)
                {
                    result = new CreepRecoveryToDiscreteRetardationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.StressRelaxationToDiscreteRelaxationSpectrum)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.StressRelax.StressRelaxationToDiscreteRelaxationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.OscToDiscreteRelaxationSpectrum)
                {
                    result = new OscToDiscreteRelaxationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepToContinuousRetardationSpectrum)
                {
                    result = new CreepToContinuousRetardationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRecoveryToContinuousRetardationSpectrum)
                {
                    result = new CreepRecoveryToContinuousRetardationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.StressRelaxationToContinuousRelaxationSpectrum)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.StressRelax.StressRelaxationToContinuousRelaxationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.OscToContinuousRelaxationSpectrum)
                {
                    result = new OscToContinuousRelaxationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Smoothing)
                {
                    result = new SmoothingModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BaselineSubtraction)
                {
                    result = new BaselineSubtractionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.LinearTransform)
                {
                    result = new LinearTransformModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Derivative)
                {
                    result = new DerivativeModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MWD)
                {
                    result = new MWDModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PeakIntegration)
                {
                    result = new PeakIntegrationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.GlassTransition)
                {
                    result = new GlassTransitionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.StepTransition)
                {
                    result = new StepTransitionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Onset2)
                {
                    result = new Onset2Model(definition);
                }
                else if (analysisModelId == AnalysisModels.Endset2)
                {
                    result = new Endset2Model(definition);
                }
                else if (analysisModelId == AnalysisModels.SignalMax)
                {
                    result = new SignalMaxModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SignalMin)
                {
                    result = new SignalMinModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PeakMax)
                {
                    result = new PeakMaxModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SignalChange)
                {
                    result = new SignalChangeModel(definition);
                }
                else if (analysisModelId == AnalysisModels.OxidationTemperature)
                {
                    result = new OxidationTemperatureModel(definition);
                }
                else if (analysisModelId == AnalysisModels.OxidationTime)
                {
                    result = new OxidationTimeModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Purity)
                {
                    result = new PurityModel(definition);
                }
                else if (analysisModelId == AnalysisModels.KineticsConversion)
                {
                    result = new KineticsConversionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.KineticsConversionTGA)
                {
                    result = new KineticsConversionTGAModel(definition);
                }
                else if (analysisModelId == AnalysisModels.KineticsCrystallization)
                {
                    result = new KineticsCrystallizationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.IsoKinetics)
                {
                    result = new IsoKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.IsoArrhenius)
                {
                    result = new IsoArrheniusModel(definition);
                }
                else if (analysisModelId == AnalysisModels.AvramiKinetics)
                {
                    result = new AvramiKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MalkinKinetics)
                {
                    result = new MalkinKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.KamalKinetics)
                {
                    result = new KamalKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.ASTMKinetics)
                {
                    result = new ASTMKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.FlynnWallKinetics)
                {
                    result = new FlynnWallModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BDKinetics)
                {
                    result = new BDKineticModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CurveYatX)
                {
                    result = new CurveYatXModel(definition);
                }
                else if (analysisModelId == AnalysisModels.GeneralPeakIntegration)
                {
                    result = new GeneralPeakIntegrationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BestFitFlowStressVsRate)
                {
                    result = new BestFitStressVsRateModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BestFitFlowViscosityVsRate)
                {
                    result = new BestFitViscosityVsRateModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Thixotropy)
                {
                    result = new ThixotropyModel(definition);
                }

                else if (analysisModelId == AnalysisModels.AreaUnderCurve)
                {
                    result = new AreaUnderCurveModel(definition);
                }

                else if (analysisModelId == AnalysisModels.Oldroyd)
                {
                    result = new OldroydModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Spriggs)
                {
                    result = new SpriggsModel(definition);
                }

                else if (analysisModelId == AnalysisModels.RunningIntegral)
                {
                    result = new RunningIntegralModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TGASignalChange || analysisModelId == AnalysisModels.SAWeightChangeGain)
                {
                    result = new TGASignalChangeModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TGAReset)
                {
                    result = new TGAResetModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TGAResidue || analysisModelId == AnalysisModels.TGAWeight || analysisModelId == AnalysisModels.TGAWeightLoss)
                {
                    result = new TGAResidueModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BaselineVerification)
                {
                    result = new BaselineVerificationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BaselineMultiVerification)
                {
                    result = new BaselineMultiVerificationModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Desmear)
                {
                    result = new DesmearModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingKelvinUnderdamped)
                {
                    result = new CreepRingingKelvinUnderdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingKelvinOverdamped)
                {
                    result = new CreepRingingKelvinOverdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingKelvinRecoilUnderdamped)
                {
                    result = new CreepRingingKelvinRecoilUnderdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingKelvinRecoilOverdamped)
                {
                    result = new CreepRingingKelvinRecoilOverdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingMaxwellUnderdamped)
                {
                    result = new CreepRingingMaxwellUnderdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingMaxwellOverdamped)
                {
                    result = new CreepRingingMaxwellOverdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingJeffreysUnderdamped)
                {
                    result = new CreepRingingJeffreysUnderdampedModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CreepRingingJeffreysOverdamped)
                {
                    result = new CreepRingingJeffreysOverdampedModel(definition);
                }

                else if (analysisModelId == AnalysisModels.TGAAuto)
                {
                    result = new TGAAutoModel(definition);
                }
                else if (analysisModelId == AnalysisModels.DSCAuto)
                {
                    result = new DSCAutoModel(definition);
                }
                else if (analysisModelId == AnalysisModels.DSCHeatFlowPhase)
                {
                    result = new DSCHeatFlowPhaseModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TMAAlphaX1ToX2)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.TMA.AlphaX1ToX2Model(definition);
                }
                else if (analysisModelId == AnalysisModels.TMAAlphaFitX1ToX2)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.TMA.AlphaFitX1ToX2Model(definition);
                }
                else if (analysisModelId == AnalysisModels.TMAAlphaX1)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.TMA.AlphaX1Model(definition);
                }
                else if (analysisModelId == AnalysisModels.Statistics)
                {
                    result = new StatisticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.WaxContentHeavy)
                {
                    result = new WaxContentHeavyModel(definition);
                }
                else if (analysisModelId == AnalysisModels.WaxContentLight)
                {
                    result = new WaxContentLightModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TMACTESignal)
                {
                    result = new CalroVex.CommonComponents.Analysis.Models.TMA.CTESignalModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CurveYatXaxisTma)
                {
                    result = new CurveYatXaxisTmaModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SignalChangeConditionTma)
                {
                    result = new SignalChangeConditionTmaModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SignalChangeOverMagnitude)
                {
                    result = new SignalChangeOverMagnitudeModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SALangmuir)
                {
                    result = new SaLangmuirModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SAHenry)
                {
                    result = new SaHenryModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SAGAB)
                {
                    result = new SaGABModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SABET)
                {
                    result = new SaBETModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SASorptionKinetics)
                {
                    result = new SaSorptionKineticsModel(definition);
                }
                else if (analysisModelId == AnalysisModels.SADLP)
                {
                    result = new SaDLPModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Arrhenius)
                {
                    result = new ArrheniusModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TGAKineticsConversionLevel)
                {
                    result = new TGAKineticsConversionLevelModel(definition);
                }
                else if (analysisModelId == AnalysisModels.ModulusConversion)
                {
                    result = new ModulusConversionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.CurveXatY)
                {
                    result = new CurveXatYModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TmaRHChe)
                {
                    result = new CHEModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TMAReset)
                {
                    result = new TMAResetModel(definition);
                }
                else if (analysisModelId == AnalysisModels.ShearPeakStress)
                {
                    result = new ShearPeakStressModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PreshearSteadyStateStress)
                {
                    result = new PreshearSteadyStateStressModel(definition);
                }
                else if (analysisModelId == AnalysisModels.YieldLocus)
                {
                    result = new YieldLocusModel(definition);
                }
                else if (analysisModelId == AnalysisModels.FindMultiplePeaks)
                {
                    result = new FindMultiplePeaksModel(definition);
                }
                else if (analysisModelId == AnalysisModels.FlowEnergy)
                {
                    result = new FlowEnergyModel(definition);
                }
                else if (analysisModelId == AnalysisModels.FlowStabilityIndex)
                {
                    result = new FlowStabilityIndexModel(definition);
                }
                else if (analysisModelId == AnalysisModels.FlowRateIndex)
                {
                    result = new FlowRateIndexModel(definition);
                }
                else if (analysisModelId == AnalysisModels.WallFriction)
                {
                    result = new WallFrictionModel(definition);
                }
                else if (analysisModelId == AnalysisModels.Compressibility)
                {
                    result = new CompressibilityModel(definition);
                }
                else if (analysisModelId == AnalysisModels.RheologyTgAuto)
                {
                    result = new RheologyTgAutoModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PullTestAuto)
                {
                    // PullTestAuto is served by MonotonicAutoModel, so the id and the class name
                    // differ here.
                    result = new MonotonicAutoModel(definition);
                }
                else if (analysisModelId == AnalysisModels.UltimateStrength)
                {
                    result = new UltimateStrengthModel(definition);
                }
                else if (analysisModelId == AnalysisModels.BreakPoint)
                {
                    result = new BreakPointModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MonotonicModulusWithOffsetYield)
                {
                    result = new MonotonicModulusWithOffsetYieldModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MonotonicModulus)
                {
                    result = new MonotonicModulusModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MonotonicExtensionUnderLoadYield)
                {
                    result = new MonotonicExtensionUnderLoadYieldModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MonotonicFirstMaximumYield)
                {
                    result = new MonotonicFirstMaximumYieldModel(definition);
                }
                else if (analysisModelId == AnalysisModels.MonotonicDiscontinuousYield)
                {
                    result = new MonotonicDiscontinuousYieldModel(definition);
                }
                else if (analysisModelId == AnalysisModels.TRxx)
                {
                    result = new TRxxModel(definition);
                }
                else if (analysisModelId == AnalysisModels.PeakDeconvolution)
                {
                    result = new PeakDeconvolutionModel(definition);
                }
                else
                {
                    // Any loaded id not matched above gets the base AnalysisModel class, built
                    // from its definition.
                    result = new AnalysisModel(definition);
                }

                // CreateSteps runs on every model created here, after the constructor, so callers
                // receive a model whose steps are already built.
                result.CreateSteps();
            }
            return result;
        }

        /// <summary>
        /// Determine if an analysis model exists for the specified id.
        /// </summary>
        /// <param name="typeId">Id of the analysis model to determine existence of.</param>
        /// <returns>
        /// True if a definition with the id is loaded.
        /// </returns>
        public bool CanCreate(Guid typeId)
        {
            // True for any loaded id, including invisible and user-defined definitions, even
            // though the AvailableModels lists can leave those out.
            return _definitions.ContainsKey(typeId);
        }

        /// <summary>
        /// Lists visible definitions usable for the given instrument range, instrument type,
        /// procedure type and ramp type. With includeNormal false, both lists come back empty. User
        /// definitions appear only when includeUserDefined is true, and CheckKeyOptions must accept
        /// the id. names is filled in step with the result, so names[i] is the display name of
        /// result[i]. The order follows the dictionary's enumeration.
        /// </summary>
        public List<Guid> AvailableModels(int instrumentRange, int instrumentType, int procedureType, int rampType, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names)
        {
            var result = new List<Guid>();
            names = new List<string>();
            foreach (AnalysisModelDefinition loadedDefinition in _definitions.Values)
            {
                if (loadedDefinition.Visible && includeNormal &&
                    (!loadedDefinition.IsUserDefined || includeUserDefined) && AnalysisManager.Instance.CheckKeyOptions(loadedDefinition.TypeId))
                {
                    if (loadedDefinition.IsApplicableTo(instrumentRange, instrumentType, procedureType, rampType))
                    {
                        result.Add(loadedDefinition.TypeId);
                        names.Add(loadedDefinition.Name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same visibility, user and key-option filters as the other overload, but decides
        /// applicability by variables. A definition qualifies when each id in its required input
        /// variable groups, or the equivalent that VariablesManager finds for it, is in
        /// variableIds.
        /// </summary>
        public List<Guid> AvailableModels(List<Guid> variableIds, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names)
        {
            var result = new List<Guid>();
            names = new List<string>();
            foreach (AnalysisModelDefinition loadedDefinition in _definitions.Values)
            {
                if (loadedDefinition.Visible && includeNormal &&
                    (!loadedDefinition.IsUserDefined || includeUserDefined) && AnalysisManager.Instance.CheckKeyOptions(loadedDefinition.TypeId))
                {
                    List<AnalysisVariables> requiredVariables = loadedDefinition.RequiredInputVariables();
                    bool hasAll = true;
                    foreach (AnalysisVariables variables in requiredVariables)
                    {
                        foreach (Guid id in variables.Items)
                        {
                            // Guid.Empty entries in a group are ignored. Example: the required ids
                            // are X and Y, variableIds holds X and Z, and GetEquivalent maps X to
                            // X and Y to Z, so both checks pass and the model is listed. If
                            // GetEquivalent returned Y for Y, Y would be missing and the model
                            // would be left out.
                            if (id != Guid.Empty && !variableIds.Contains(VariablesManager.Instance.GetEquivalent(id, variableIds)))
                            {
                                hasAll = false;
                            }
                        }
                    }
                    if (hasAll)
                    {
                        result.Add(loadedDefinition.TypeId);
                        names.Add(loadedDefinition.Name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the visible definitions whose ids are in definitionIds, in the registry's
        /// enumeration order rather than the argument's order. Unknown or invisible ids are left
        /// out without error, so the result can be shorter than the input.
        /// </summary>
        public List<AnalysisModelDefinition> GetDefinitions(List<Guid> definitionIds)
        {
            var result = new List<AnalysisModelDefinition>();
            foreach (AnalysisModelDefinition loadedDefinition in _definitions.Values)
            {
                if (loadedDefinition.Visible)
                {
                    if (definitionIds.Contains(loadedDefinition.TypeId))
                    {
                        result.Add(loadedDefinition);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matches TypeName case-insensitively and culture-invariantly over all definitions,
        /// visible or not. The loop does not stop at a hit, so with several matches the last one
        /// enumerated is returned; it returns null when none match. Extension resolution in
        /// LoadFromResources relies on this lookup.
        /// </summary>
        public AnalysisModelDefinition GetDefinitionByTypeName(string definitionName)
        {
            AnalysisModelDefinition definition = null;

            foreach (AnalysisModelDefinition loadedDefinition in _definitions.Values)
            {
                if (string.Compare(definitionName, loadedDefinition.TypeName, true, CultureInfo.InvariantCulture) == 0)
                {
                    definition = loadedDefinition;
                }
            }

            return definition;
        }

        /// <summary>
        /// Works like GetDefinitionByTypeName but matches the display Name and skips invisible
        /// definitions unless allowInvisible is true. The last match enumerated wins, and the
        /// result is null if nothing matches.
        /// </summary>
        public AnalysisModelDefinition GetDefinitionByName(string definitionName, bool allowInvisible = false)
        {
            AnalysisModelDefinition definition = null;

            foreach (var loadedDefinition in _definitions.Values)
            {
                if (loadedDefinition.Visible || allowInvisible)
                {
                    if (string.Compare(definitionName, loadedDefinition.Name, true, CultureInfo.InvariantCulture) == 0)
                    definition = loadedDefinition;
                }
            }

            return definition;
        }

        /// <summary>
        /// Lists the layouts whose axes can all be plotted from variableIds. Each axis variable
        /// must be in the list or have an equivalent that differs from itself. A layout with no
        /// axes, or with no axis variables, is always included. names[i] matches result[i].
        /// </summary>
        public List<Guid> AvailableGraphLayouts(List<Guid> variableIds, out List<string> names)
        {
            var result = new List<Guid>();
            names = new List<string>();
            foreach (GraphLayoutDefinition loadedDefinition in _layoutDefinitions.Values)
            {
                List<GraphLayoutAxisDefinition> axes = loadedDefinition.Axes;
                bool hasAll = true;
                foreach (GraphLayoutAxisDefinition axis in axes)
                {
                    foreach (Guid id in axis.VariableIds)
                    {
                        // When id is absent, only a GetEquivalent result different from id counts
                        // as found, and that result is not itself checked against variableIds.
                        // Example: Y is absent and GetEquivalent(Y, list) returns Z, so Y passes;
                        // if it returned Y, the layout would be unavailable.
                        if (!variableIds.Contains(id))
                            if (VariablesManager.Instance.GetEquivalent(id, variableIds) == id)
                                hasAll = false;
                    }
                }
                if (hasAll)
                {
                    result.Add(loadedDefinition.TypeId);
                    names.Add(loadedDefinition.Name);
                }
            }

            return result;
        }

        /// <summary>
        /// Filters layouts only by instrument range, instrument type and procedure type through
        /// IsApplicableTo. names[i] is the display name of result[i].
        /// </summary>
        public List<Guid> AvailableGraphLayouts(int instrumentRange, int instrumentType, int procedureType, out List<string> names)
        {
            List<Guid> result = new List<Guid>();
            names = new List<string>();
            foreach (GraphLayoutDefinition loadedDefinition in _layoutDefinitions.Values)
            {
                if (loadedDefinition.IsApplicableTo(instrumentRange, instrumentType, procedureType))
                {
                    result.Add(loadedDefinition.TypeId);
                    names.Add(loadedDefinition.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same membership test as CreateGraphLayout, so a true result means
        /// CreateGraphLayout returns a non-null definition for that id.
        /// </summary>
        public bool CanCreateGraphLayout(Guid id)
        {
            return _layoutDefinitions.ContainsKey(id);
        }

        /// <summary>
        /// Returns the stored definition object itself, not a copy. Every caller for the same id
        /// shares one instance, so changes made by one caller are seen by the others. Returns null
        /// for an unknown id.
        /// </summary>
        public GraphLayoutDefinition CreateGraphLayout(Guid id)
        {
            GraphLayoutDefinition result = null;
            if (_layoutDefinitions.ContainsKey(id))
            {
                result = _layoutDefinitions[id];
            }

            return result;
        }

        /// <summary>
        /// Returns the display names of every loaded definition, including invisible and
        /// user-defined ones, in a new list on each access. Duplicate names are kept.
        /// </summary>
        public List<string> AllModelNames
        {
            get
            {
                var result = new List<string>();
                foreach (AnalysisModelDefinition loadedDefinition in _definitions.Values)
                {
                    result.Add(loadedDefinition.Name);
                }
                return result;
            }
        }

        public List<string> IAModelNames
        {
            get
            {
                // Both auto analysis definitions must be loaded, because the indexer throws
                // KeyNotFoundException if either id is absent. The DSCAuto name comes first, then
                // the TGAAuto name.
                var result = new List<string>()
                {
                    _definitions[AnalysisModels.DSCAuto].Name,
                    _definitions[AnalysisModels.TGAAuto].Name
                };
                return result;
            }
        }

        /// <summary>
        /// Get ids of all library only models which could be used in place of the model with the specified original type id.
        /// This should ONLY be used when LOADING an analysis model.  All other cases should use the saved definition id.
        /// </summary>
        /// <param name="modelOriginalTypeId"></param>
        /// <returns></returns>
        public List<Guid> GetLibraryModels(Guid modelOriginalTypeId)
        {
            var models = new List<Guid>();
            return models;
        }

        /// <summary>
        /// Get the name of a specific model id.
        /// </summary>
        /// <param name="modelId">Id of the model</param>
        /// <returns></returns>
        public string GetModelName(Guid modelId)
        {
            // An unknown id yields an empty string rather than null or an exception.
            if (_definitions.ContainsKey(modelId))
            {
                return _definitions[modelId].Name;
            }

            return string.Empty;
        }

        #endregion


    }
}
