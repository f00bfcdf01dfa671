/*
 * Keeps a method as a bucket of scalars together with a procedure, and stores them on disk as an
 * indented JSON method file plus a procedure file with the same base name in the same folder. On
 * load, TryReadBqrMethodModel reads the JSON into a BqrMethodModel and CreateMethodScalars
 * flattens it into scalars. On save, CreateBqrMethodModel rebuilds the model from those scalars
 * through CreateGeometry and CreateWorkflow. ScalarChanged listens to both the method scalars and
 * the procedure's scalar pool: it marks the document dirty and refills the workflow screen scalars
 * from the default templates when a geometry setting changes. CopyMethodsFromSource copies
 * readable method and procedure pairs into another folder, copying the referenced template files
 * along with them.
 */
namespace Trios.Bqr
{
    using ActiproSoftware.UIStudio;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
    using CalroVex.CommonComponents.ApplicationSupport.Results;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using Trios.Properties;
    using CTGeometryTypeEnum = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CTGeometryTypeEnum;
    using Newtonsoft.Json;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
    using CalroVex.Utils;
    using Immutable2;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
    using CalroVex.CommonComponents.InstrumentAR;
    using static CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.GeometryValidationItem;

    /// <summary>
    /// Document for one method. The identity, name, enabled flag, geometry and workflow all live in
    /// _methodScalars, and the steps live in _procedure. Each constructor subscribes ScalarChanged
    /// to both of them, and Dispose unsubscribes it again.
    /// </summary>
    public sealed class BqrMethodDocument : AppDocBase, IBqrMethodDocument
    {
        /// <summary>
        /// Extension of the JSON method file. It is used for the save path, for the FileName built
        /// on load, and for the search pattern in CopyMethodsFromSource.
        /// </summary>
        public const string FileExtension = ".tmth";

        private readonly IProcedure _procedure;
        /// <summary>
        /// The only store of the method settings. Id, DisplayName and Enabled read and write
        /// straight through it, and CreateBqrMethodModel turns it back into the saved model.
        /// </summary>
        private readonly ScalarBucket _methodScalars;
        public IProcedure Procedure => _procedure;

        /// <summary>
        /// Not readonly, because ToBeSavedToNewLocation replaces it. ScalarChanged reads it to
        /// rebuild the full results path whenever SampleTemplate changes.
        /// </summary>
        private string _resultsDirectory;

        public IEnumerable<Scalar> MethodScalars => _methodScalars;

        public bool Enabled => _methodScalars[ARScalarIds.BqrMethodEnabled].GetBool();

        /// <summary>
        /// The file name comes from DisplayName, not from the current FileName. If FileName is
        /// C:\M\a.tmth and DisplayName is b, the result is C:\M\b.tmth, and Save then moves the
        /// file.
        /// </summary>
        public string GetMethodModelFileSavePath() => Path.Combine(Path.GetDirectoryName(FileName), DisplayName + FileExtension);

        /// <summary>
        /// Built the same way as the method save path, so after a rename both files share the
        /// DisplayName base name.
        /// </summary>
        private string GetProcedureFileSavePath() => Path.Combine(Path.GetDirectoryName(FileName), DisplayName + "." + ProcedureDocBase.DefaultExtension);

        /// <summary>
        /// Uses the base name of the current FileName. Before Save reassigns FileName, this names
        /// the procedure file that is still on disk under the old name.
        /// </summary>
        private string GetProcedureFileLoadPath()
        {
            var fileName = FileName;
            return Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "." + ProcedureDocBase.DefaultExtension);
        }

        /// <summary>
        /// Creates a new, unsaved method. The default model takes the file's base name as its
        /// method name, and the document starts dirty because nothing has been written yet.
        /// </summary>
        public BqrMethodDocument(string methodFilePath, string resultsDirectory)
        {
            var initialMethodModel = CreateDefaultMethodModel(Path.GetFileNameWithoutExtension(methodFilePath));
            _methodScalars = CreateMethodScalars(initialMethodModel, resultsDirectory);

            var instrument = ApplicationHelper.Instrument;
            // If the instrument implements IInstrumentProcedure, its factory supplies the default
            // procedure. Otherwise a bare Procedure tagged with the instrument type is used.
            _procedure = instrument is IInstrumentProcedure instrumentProcedure
                                     ? instrumentProcedure.ProcedureFactory.CreateDefaultProcedure()
                                     : new Procedure
                                       {
                                           InstrumentType = instrument.InstrumentType
                                       };

            AddView(new BqrMethodAppViewFactory().CreateViewSettings(AppViewType.BqrMethod));
            FileName = methodFilePath;
            Dirty = true;

            // The handlers are attached only after the initial scalar values are written, so
            // building the bucket does not run ScalarChanged.
            _methodScalars.Events.OnChanged += ScalarChanged;
            _procedure.ScalarPool.Events.OnChanged += ScalarChanged;

            _resultsDirectory = resultsDirectory;
        }

        /// <summary>
        /// Builds a document from scalars and a procedure that already exist. It sets a new Id and
        /// renames the method after the target file.
        /// </summary>
        public BqrMethodDocument(IEnumerable<Scalar> methodScalars, IProcedure procedure, string methodFilePath, string resultsDirectory)
        {
            _resultsDirectory = resultsDirectory;

            // Collects each given scalar into a newly created bucket, starting from an empty one.
            _methodScalars = methodScalars.Aggregate(new ScalarBucket(), (sb, x) =>
            {
                sb.Add(x);
                return sb;
            });
            // The full results template depends on the results directory passed in here. It is
            // rebuilt from the stored SampleTemplate so it points at this document's directory.
            _methodScalars[ARScalarIds.BqrMethodResultsFullFileNameTemplate].SetValue(GetResultsFileFullPathTemplate(_resultsDirectory, _methodScalars[ScalarIds.SampleTemplate].GetString()));

            // The procedure is cloned through ICloneable. A procedure that does not implement
            // ICloneable makes this cast throw InvalidCastException.
            _procedure = (IProcedure) ((ICloneable) procedure).Clone();

            FileName = methodFilePath;
            // The method name follows the target file: a path ending in x.tmth names the method x.
            _methodScalars[ARScalarIds.BqrMethodName].SetValue(Path.GetFileNameWithoutExtension(methodFilePath));
            // The Id setter writes into the scalar bucket, so this new Guid becomes part of the
            // saved model.
            Id = Guid.NewGuid();
            AddView(new BqrMethodAppViewFactory().CreateViewSettings(AppViewType.BqrMethod));

            _methodScalars.Events.OnChanged += ScalarChanged;
            _procedure.ScalarPool.Events.OnChanged += ScalarChanged;
        }

        /// <summary>
        /// Used by TryLoadDocument for a method read from disk. The document starts clean because
        /// its contents match the files.
        /// </summary>
        private BqrMethodDocument(BqrMethodModel methodModel, IProcedure procedure,
                                  string methodDirectory, string resultsDirectory)
        {
            _methodScalars = CreateMethodScalars(methodModel, resultsDirectory);

            _procedure = procedure;

            // FileName is rebuilt from the model's Name rather than taken from the path that was
            // read. A file x.tmth whose JSON Name is y therefore gets FileName <dir>\y.tmth.
            FileName = Path.Combine(methodDirectory, methodModel.Name + FileExtension);
            AddView(new BqrMethodAppViewFactory().CreateViewSettings(AppViewType.BqrMethod));
            Dirty = false;

            _methodScalars.Events.OnChanged += ScalarChanged;
            _procedure.ScalarPool.Events.OnChanged += ScalarChanged;

            _resultsDirectory = resultsDirectory;
        }

        /// <summary>
        /// Returns false with doc set to null only when the JSON cannot be read. A missing or
        /// unloadable procedure file still gives true, with an empty Procedure in its place.
        /// </summary>
        public static bool TryLoadDocument(string methodFilePath, string resultsDirectory, out IBqrMethodDocument doc)
        {
            if (TryReadBqrMethodModel(methodFilePath, out var methodModel))
            {
                var procedureFilePath = Path.Combine(Path.GetDirectoryName(methodFilePath),
                                                     Path.GetFileNameWithoutExtension(methodFilePath) + "."
                                                     + ProcedureDocBase.DefaultExtension);
                ProcedureDoc procedureDoc;
                // Because && short-circuits, procedureDoc is created and loaded only when the file
                // exists. Load returning false sends control to the fallback branch.
                if (File.Exists(procedureFilePath) && (procedureDoc = new ProcedureDoc()).Load(procedureFilePath, new FastSerializationLog()))
                {
                    doc = new BqrMethodDocument(methodModel, procedureDoc.Procedure, Path.GetDirectoryName(methodFilePath), resultsDirectory);
                }
                else
                {
                    doc = new BqrMethodDocument(methodModel, new Procedure{}, Path.GetDirectoryName(methodFilePath), resultsDirectory);
                }
                
                return true;
            }

            doc = null;
            return false;
        }

        /// <summary>
        /// The Id is kept in the scalar bucket and not in a field. Any change to it therefore
        /// reaches the JSON through CreateBqrMethodModel.
        /// </summary>
        public override Guid Id
        {
            get => _methodScalars[ScalarIds.Id].GetGuid();
            protected set => _methodScalars[ScalarIds.Id].SetValue(value);
        }

        /// <summary>
        /// Setting the name changes the path the next Save writes to, because
        /// GetMethodModelFileSavePath is built from DisplayName.
        /// </summary>
        public override string DisplayName
        {
            get => _methodScalars[ARScalarIds.BqrMethodName].GetString();
            set => _methodScalars[ARScalarIds.BqrMethodName].SetValue(value);
        }

        /// <summary>
        /// FullPath returns FileName. Every other type returns the name, with a trailing * while
        /// the document is dirty.
        /// </summary>
        public override string DisplayFileName(DisplayFileNameType type)
        {
            return type == DisplayFileNameType.FullPath ? FileName : Dirty ? DisplayName + "*" : DisplayName;
        }

        public override int Type => 12;
        public override string Context => "BqrMethod";
        public override Image Image16 => Resources.notebook_edit16;

        #region Loading and Saving

        /// <summary>
        /// The accessors store nothing, so subscribers are dropped and no load progress is ever
        /// reported.
        /// </summary>
        public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Writes the JSON method file and then the procedure file. It returns true once the JSON
        /// is written, even if the procedure save fails. Dirty is cleared only when both writes
        /// succeed.
        /// </summary>
        public override bool Save(Object o = null)
        {
            // An empty name would produce a file called just the extension, so the save stops
            // before any file is touched.
            if (DisplayName == "") return false;

            try
            {
                var oldFilename = FileName;
                // The old procedure path must be captured here, because the method reads FileName,
                // which is reassigned a few lines below.
                var oldProcedureFileLoadPath = GetProcedureFileLoadPath();
                var newFilename = GetMethodModelFileSavePath();
                var newProcedureFileSavePath = GetProcedureFileSavePath();

                // This branch runs after a rename. For example, with FileName a.tmth and
                // DisplayName b, a.tmth is moved to b.tmth and the old procedure file to b with
                // the procedure extension, before anything is written.
                if (newFilename != oldFilename)
                {
                    if (File.Exists(oldFilename))
                    {
                        // File.Move throws IOException when the destination already exists. That
                        // exception is caught below and the save returns false.
                        File.Move(oldFilename, newFilename);
                    }
                    // FileName moves to the new name even if no old file existed, so a new method
                    // is written straight to its DisplayName path.
                    FileName = newFilename;

                    if (File.Exists(oldProcedureFileLoadPath))
                    {
                        File.Move(oldProcedureFileLoadPath, newProcedureFileSavePath);
                    }
                }

                // The model is rebuilt from the current scalars, so geometry and workflow are
                // written in the same form CreateMethodScalars reads back.
                var newModel = CreateBqrMethodModel(_methodScalars);

                // StreamWriter overwrites any existing file at this path.
                using (var file = new StreamWriter(newFilename))
                {
                    var serializer = new JsonSerializer();
                    // The same immutable-dictionary converter is registered in
                    // TryReadBqrMethodModel, so the Geometry and Workflow dictionaries round-trip
                    // in a matching format.
                    serializer.Converters.Add(new ImmutableDictionaryJsonConverter());
                    serializer.Formatting = Newtonsoft.Json.Formatting.Indented;
                    serializer.Serialize(file, newModel);
                }

                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10323, string.Format(Resources.NotifySuccessMethodSaved, newFilename), null, false);
                // The ProcedureDoc wraps the document's live procedure and is pointed at the save
                // path derived from DisplayName.
                var procedureDoc = new ProcedureDoc(ApplicationHelper.Instrument, _procedure)
                                    {
                                        FileName = newProcedureFileSavePath
                                    };
                // If the procedure save fails, Dirty stays set, the * stays in the display name,
                // and the next Save tries again.
                if (procedureDoc.Save())
                {
                    Dirty = false;
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, 10001, string.Format(Resources.NotifySaveSucceededSteps, newProcedureFileSavePath), null, false);
                }

                // Raised on every successful save, so views pick up a new name, path or cleared
                // asterisk.
                Events.Changed(new AppDocDisplayFileNameChangedEventArgs(Id, DisplayFileName(), FileName));
                return true;
            }
            catch (DirectoryNotFoundException)
            {
                // Only these four exception types become a false result. Any other exception, from
                // serialization for example, propagates to the caller.
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares the document for saving somewhere else without writing anything. The following
        /// Save writes under the folder of newFileName, using DisplayName as the base name.
        /// </summary>
        public void ToBeSavedToNewLocation(string newFileName, string newResultsDirectory, bool saveAsNewMethodFile)
        {
            if (saveAsNewMethodFile)
            {
                // A new Guid is assigned only for a save as a new method. Otherwise the copy keeps
                // the existing identity.
                Id = Guid.NewGuid();
            }

            _resultsDirectory = newResultsDirectory;
            // The full results template is rebuilt with the new directory, because it was built
            // from the old one.
            _methodScalars[ARScalarIds.BqrMethodResultsFullFileNameTemplate].SetValue(GetResultsFileFullPathTemplate(_resultsDirectory, _methodScalars[ScalarIds.SampleTemplate].GetString()));

            FileName = newFileName;
        }

        /// <summary>
        /// Always fails. Saving to another place goes through ToBeSavedToNewLocation followed by
        /// Save.
        /// </summary>
        public override bool SaveAs(string saveAsFilename, Object o = null)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Same as the non-FullPath branch of the overload that takes a type.
        /// </summary>
        public override string DisplayFileName() { return Dirty ? DisplayName + "*" : DisplayName; }

        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return new BqrMethodAppViewFactory();
        }
        /// <summary>
        /// Attempt to parse the bqr method model from the json file.
        /// </summary>
        /// <param name="fullFileName">The full path to the method file.</param>
        /// <param name="method">The result of the parsing if it was a success, else the default.</param>
        /// <returns>True if the parse was a success, else false.</returns>
        public static bool TryReadBqrMethodModel(string fullFileName, out BqrMethodModel method)
        {
            try
            {
                // Any exception here or in deserialization, such as a missing file or malformed
                // JSON, goes to the catch below, which warns and returns false.
                var text = File.ReadAllText(fullFileName);
                var settings = new JsonSerializerSettings();
                settings.Converters.Add(new ImmutableDictionaryJsonConverter());
                method = JsonConvert.DeserializeObject<BqrMethodModel>(text, settings);
                // JSON that deserializes to null returns false without a warning, leaving method
                // null.
                return method != null;
            }
            catch
            {
                method = null;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10314, string.Format(Resources.NotifyFailedCompleteFileLoad, fullFileName), null, false);
                return false;
            }

        }

        /// <summary>
        /// Generates a default method model.
        /// </summary>
        /// <returns>Returns the default method model.</returns>
        public static BqrMethodModel CreateDefaultMethodModel(string methodName)
        {
            // Geometry values are stored as strings. The default is a plate with DimensionA "40",
            // and CreateMethodScalars later parses these back into numbers.
            var defaultGeometry = ImmutableDictionary<GeometryValidationItem, string>.Create
            (
                GeometryValidationItem.GeometryType, nameof(CTGeometryTypeEnum.gtPLATE),
                GeometryValidationItem.DimensionA, "40"
            );

            // The arguments are name, enabled false, empty description, results template
            // "<SAMPLENAME>", geometry, a workflow derived from that geometry, and a new Guid. The
            // workflow screens therefore match the default plate.
            return new BqrMethodModel(methodName,
                                      false,
                                      String.Empty,
                                      "<SAMPLENAME>",
                                      defaultGeometry,
                                      BqrMethodWorkflowTemplates.GetDefaultWorkflow(defaultGeometry),
                                      Guid.NewGuid());
        }

        /// <summary>
        /// Parses the scalar from an internal method model.
        /// </summary>
        /// <param name="methodModel">The method model.</param>
        /// <param name="resultsDirectory">The results directory.</param>
        /// <returns>Returns the collection of scalars for the method model.</returns>
        public static ScalarBucket CreateMethodScalars(BqrMethodModel methodModel, string resultsDirectory)
        {
            var scalars = new ScalarBucket();

            // The scalars are written in an order where SampleTemplate comes before the full
            // template that is built from it.
            scalars[ScalarIds.Id].SetValue(methodModel.Id);
            scalars[ARScalarIds.BqrMethodEnabled].SetValue(methodModel.Enabled);
            scalars[ARScalarIds.BqrMethodName].SetValue(methodModel.Name);
            var template = methodModel.ResultsFileNameTemplate;
            scalars[ScalarIds.SampleTemplate].SetValue(template);
            // With directory C:\R and template <SAMPLENAME>, the value is C:\R\<SAMPLENAME>
            // followed by the results file extension.
            scalars[ARScalarIds.BqrMethodResultsFullFileNameTemplate].SetValue(GetResultsFileFullPathTemplate(resultsDirectory, scalars[ScalarIds.SampleTemplate].GetString()));
            scalars[ScalarIds.Notes].SetValue(methodModel.Description);

            // Enum.Parse and double.Parse below throw on a name or number they cannot read. This
            // method does not catch those exceptions.
            var geometry = methodModel.Geometry;
            // A missing material or surface finish key falls back to the NOTSPECIFIED member's name, so
            // the parse still succeeds.
            scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].SetValue((int) Enum.Parse(typeof(CTMaterialEnum),
                    geometry.Get(GeometryValidationItem.Material, CTMaterialEnum.mNOTSPECIFIED.ToString())));
            scalars[ARScalarIds.BqrMethodGeometryValidationSurfaceFinish].SetValue((int) Enum.Parse(typeof(CTSurfaceFinish),
                    geometry.Get(GeometryValidationItem.SurfaceFinish, CTSurfaceFinish.sfNOTSPECIFIED.ToString())));

            // Only the presence of the key matters. Its stored value is discarded, so any value
            // under RequireDisposable reads as true.
            scalars[ARScalarIds.BqrMethodGeometryValidationRequireDisposable].SetValue(
                    geometry.TryGet(RequireDisposable, out _));

            // InstallSolventTrap follows the same rule: a present key means true and an absent key
            // means false.
            scalars[ARScalarIds.BqrMethodGeometryValidationRequireSolventTrap].SetValue(geometry.TryGet(GeometryValidationItem.InstallSolventTrap, out _));

            // Set the default values in case geometry validation is turned off. These scalars will not be linked until
            // geometry validation is turned back on.
            scalars[ARScalarIds.BqrMethodGeometryValidationPlateDiameter].SetValue(40);
            scalars[ARScalarIds.BqrMethodGeometryValidationConeDiameter].SetValue(40);
            scalars[ARScalarIds.BqrMethodGeometryValidationConeAngle].SetValue(2);
            scalars[ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter].SetValue(28);
            scalars[ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter].SetValue(35);
            scalars[ARScalarIds.BqrMethodGeometryValidationCylinderType].SetValue((int) CTGeometryTypeEnum.gtDWALLOUTER);

            // A geometry type name that is not a member of CTGeometryTypeEnum makes Enum.Parse
            // throw ArgumentException.
            var geometryType = (CTGeometryTypeEnum) Enum.Parse(typeof(CTGeometryTypeEnum),
                     geometry.Get(GeometryValidationItem.GeometryType));

            // Plate, cone and inner double wall keep their own geometry type. Any other stored
            // type is shown as gtCC_GROUP, with the specific kind kept in CylinderType. For
            // example, a file holding "gtDWALLOUTER" loads as GeometryType gtCC_GROUP with
            // CylinderType gtDWALLOUTER. CreateGeometry reverses this mapping.
            if (geometryType is CTGeometryTypeEnum.gtPLATE)
            {
                scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].SetValue((int) geometryType);
                // Invariant culture matches the "0.##" invariant formatting used in
                // CreateGeometry, so a value such as 12.5 reads the same on any system locale.
                scalars[ARScalarIds.BqrMethodGeometryValidationPlateDiameter].SetValue(double.Parse(geometry.Get(GeometryValidationItem.DimensionA), CultureInfo.InvariantCulture));
            }
            else if (geometryType is CTGeometryTypeEnum.gtCONE)
            {
                scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].SetValue((int) geometryType);
                scalars[ARScalarIds.BqrMethodGeometryValidationConeDiameter].SetValue(double.Parse(geometry.Get(GeometryValidationItem.DimensionA), CultureInfo.InvariantCulture));
                // A cone needs two dimensions: DimensionA is read into the cone diameter and
                // DimensionB into the cone angle.
                scalars[ARScalarIds.BqrMethodGeometryValidationConeAngle].SetValue(double.Parse(geometry.Get(GeometryValidationItem.DimensionB), CultureInfo.InvariantCulture));
            }
            else if (geometryType is CTGeometryTypeEnum.gtDWCC)
            {
                // gtDWCC keeps its own type. Its DimensionA is the outside bob diameter, not the
                // cylinder bob diameter.
                scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].SetValue((int) geometryType);
                scalars[ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter].SetValue(
                        double.Parse(geometry.Get(GeometryValidationItem.DimensionA), CultureInfo.InvariantCulture));
            }
            else
            {
                scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].SetValue((int) CTGeometryTypeEnum.gtCC_GROUP);
                scalars[ARScalarIds.BqrMethodGeometryValidationCylinderType].SetValue((int) geometryType);
                // For every cylinder kind, DimensionA goes into the shared cylinder bob diameter.
                scalars[ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter].SetValue(double.Parse(geometry.Get(GeometryValidationItem.DimensionA), CultureInfo.InvariantCulture));
            }

            // Every screen scalar is added before the workflow values are applied. Screens absent
            // from the workflow still have an entry in the bucket.
            scalars.Add(ARScalarIds.BqrMethodLoadingScreenGap);
            scalars.Add(ARScalarIds.BqrMethodLoadingScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodLoadingScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodLoadingScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodLoadingScreenAction);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenSkip);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenGap);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodTrimScreenAction);
            scalars.Add(ARScalarIds.BqrMethodVerifyLoadingScreenGap);
            scalars.Add(ARScalarIds.BqrMethodVerifyLoadingScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodVerifyLoadingScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodVerifyLoadingScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodVerifyLoadingScreenAction);
            scalars.Add(ARScalarIds.BqrMethodClean1ScreenGap);
            scalars.Add(ARScalarIds.BqrMethodClean1ScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodClean1ScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodClean1ScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodClean1ScreenAction);
            scalars.Add(ARScalarIds.BqrMethodClean2ScreenGap);
            scalars.Add(ARScalarIds.BqrMethodClean2ScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodClean2ScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodClean2ScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodClean2ScreenAction);
            scalars.Add(ARScalarIds.BqrMethodClean3ScreenGap);
            scalars.Add(ARScalarIds.BqrMethodClean3ScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodClean3ScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodClean3ScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodClean3ScreenAction);
            scalars.Add(ARScalarIds.BqrMethodClean4ScreenGap);
            scalars.Add(ARScalarIds.BqrMethodClean4ScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodClean4ScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodClean4ScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodClean4ScreenAction);
            scalars.Add(ARScalarIds.BqrMethodReinstallScreenGap);
            scalars.Add(ARScalarIds.BqrMethodReinstallScreenTitle);
            scalars.Add(ARScalarIds.BqrMethodReinstallScreenInstructions);
            scalars.Add(ARScalarIds.BqrMethodReinstallScreenImageName);
            scalars.Add(ARScalarIds.BqrMethodReinstallScreenAction);

            var workflow = methodModel.Workflow;
            // Applied last, after the geometry scalars are set, so the screen values come from the
            // model as stored.
            SetWorkflowScalarValues(scalars, workflow);

            return scalars;
        }

        /// <summary>
        /// Copies each screen present in the workflow into its five scalars. Screens that are
        /// absent leave their scalars unchanged, except TrimSample, whose absence sets the skip
        /// flag.
        /// </summary>
        private static void SetWorkflowScalarValues(ScalarBucket scalars, IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> workflow)
        {
            if (workflow.TryGet(WorkflowScreen.LoadSample, out var screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodLoadingScreenGap,
                    ARScalarIds.BqrMethodLoadingScreenTitle,
                    ARScalarIds.BqrMethodLoadingScreenInstructions,
                    ARScalarIds.BqrMethodLoadingScreenImageName,
                    ARScalarIds.BqrMethodLoadingScreenAction);
            }

            // A missing TrimSample entry means the trim step is skipped. CreateWorkflow reads this
            // flag and leaves the screen out on the next save.
            if (workflow.TryGet(WorkflowScreen.TrimSample, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodTrimScreenGap,
                    ARScalarIds.BqrMethodTrimScreenTitle,
                    ARScalarIds.BqrMethodTrimScreenInstructions,
                    ARScalarIds.BqrMethodTrimScreenImageName,
                    ARScalarIds.BqrMethodTrimScreenAction);
                // Resetting the flag when the screen exists matters when ScalarChanged reapplies a
                // template that brings the trim screen back.
                scalars[ARScalarIds.BqrMethodTrimScreenSkip].SetValue(false);
            }
            else
            {
                scalars[ARScalarIds.BqrMethodTrimScreenSkip].SetValue(true);
            }

            if (workflow.TryGet(WorkflowScreen.VerifyLoad, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodVerifyLoadingScreenGap,
                    ARScalarIds.BqrMethodVerifyLoadingScreenTitle,
                    ARScalarIds.BqrMethodVerifyLoadingScreenInstructions,
                    ARScalarIds.BqrMethodVerifyLoadingScreenImageName,
                    ARScalarIds.BqrMethodVerifyLoadingScreenAction);
            }

            if (workflow.TryGet(WorkflowScreen.Clean1, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodClean1ScreenGap,
                    ARScalarIds.BqrMethodClean1ScreenTitle,
                    ARScalarIds.BqrMethodClean1ScreenInstructions,
                    ARScalarIds.BqrMethodClean1ScreenImageName,
                    ARScalarIds.BqrMethodClean1ScreenAction);
            }

            if (workflow.TryGet(WorkflowScreen.Clean2, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodClean2ScreenGap,
                    ARScalarIds.BqrMethodClean2ScreenTitle,
                    ARScalarIds.BqrMethodClean2ScreenInstructions,
                    ARScalarIds.BqrMethodClean2ScreenImageName,
                    ARScalarIds.BqrMethodClean2ScreenAction);
            }

            if (workflow.TryGet(WorkflowScreen.Clean3, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodClean3ScreenGap,
                    ARScalarIds.BqrMethodClean3ScreenTitle,
                    ARScalarIds.BqrMethodClean3ScreenInstructions,
                    ARScalarIds.BqrMethodClean3ScreenImageName,
                    ARScalarIds.BqrMethodClean3ScreenAction);
            }

            if (workflow.TryGet(WorkflowScreen.Clean4, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodClean4ScreenGap,
                    ARScalarIds.BqrMethodClean4ScreenTitle,
                    ARScalarIds.BqrMethodClean4ScreenInstructions,
                    ARScalarIds.BqrMethodClean4ScreenImageName,
                    ARScalarIds.BqrMethodClean4ScreenAction);
            }

            if (workflow.TryGet(WorkflowScreen.Reinstall, out screen))
            {
                SetScreenScalars(screen, scalars,
                    ARScalarIds.BqrMethodReinstallScreenGap,
                    ARScalarIds.BqrMethodReinstallScreenTitle,
                    ARScalarIds.BqrMethodReinstallScreenInstructions,
                    ARScalarIds.BqrMethodReinstallScreenImageName,
                    ARScalarIds.BqrMethodReinstallScreenAction);
            }
        }

        /// <summary>
        /// Writes the five stored screen fields. The gap action, the model's second constructor
        /// argument, has no scalar; CreateWorkflow recomputes it from the geometry type.
        /// </summary>
        private static void SetScreenScalars(BqrWorkFlowScreenModel screen, ScalarBucket scalars, Guid gapId, Guid titleId, Guid instructionId, Guid imageId, Guid actionId)
        {
            scalars[gapId].SetValue(screen.Gap);
            scalars[titleId].SetValue(screen.Title);
            scalars[instructionId].SetValue(screen.Instructions);
            scalars[imageId].SetValue(screen.Image);
            scalars[actionId].SetValue(screen.Action);
        }

        /// <summary>
        /// Inverse of CreateMethodScalars. The full results template is not stored, because it is
        /// rebuilt from SampleTemplate and the results directory when a method is loaded.
        /// </summary>
        public static BqrMethodModel CreateBqrMethodModel(ScalarBucket scalars)
        {
            return new BqrMethodModel(scalars[ARScalarIds.BqrMethodName].GetString(),
                                      scalars[ARScalarIds.BqrMethodEnabled].GetBool(),
                                      scalars[ScalarIds.Notes].GetString(),
                                      scalars[ScalarIds.SampleTemplate].GetString(),
                                      CreateGeometry(scalars),
                                      CreateWorkflow(scalars),
                                      scalars[ScalarIds.Id].GetGuid());
        }

        /// <summary>
        /// The screens produced depend on the geometry type. Plate and cone get LoadSample,
        /// VerifyLoad, an optional TrimSample, Clean1 to Clean4 and Reinstall. Every other type
        /// gets LoadSample, VerifyLoad, Clean1, Clean2 and Reinstall.
        /// </summary>
        private static IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> CreateWorkflow(ScalarBucket scalars)
        {
            var type = (CTGeometryTypeEnum) scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].GetInt();

            // The gap action for VerifyLoad and TrimSample is Home for a plate and Expand for
            // every other type. A cone, for example, gets Expand.
            var gap = type is CTGeometryTypeEnum.gtPLATE ? BqrWorkFlowGapAction.Home : BqrWorkFlowGapAction.Expand;

            // Only plate and cone take the longer branch with trim and four cleaning screens.
            var calibrateToSpecificGap = type is CTGeometryTypeEnum.gtPLATE or CTGeometryTypeEnum.gtCONE;

            // The dictionary is filled as a transient collection and turned into a persistent one
            // at the end.
            var workflow = ImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel>.Empty
                                           .CreateTransientCollection();

            // LoadSample always uses Home, whatever the geometry type.
            workflow.Associate(
                    WorkflowScreen.LoadSample,
                    new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodLoadingScreenGap].GetDouble(),
                                               BqrWorkFlowGapAction.Home,
                                               scalars[ARScalarIds.BqrMethodLoadingScreenTitle].GetString(),
                                               scalars[ARScalarIds.BqrMethodLoadingScreenInstructions].GetString(),
                                               scalars[ARScalarIds.BqrMethodLoadingScreenImageName].GetString(),
                                               scalars[ARScalarIds.BqrMethodLoadingScreenAction].GetString()));
            workflow.Associate(
                    WorkflowScreen.VerifyLoad,
                    new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodVerifyLoadingScreenGap].GetDouble(),
                                               gap,
                                               scalars[ARScalarIds.BqrMethodVerifyLoadingScreenTitle].GetString(),
                                               scalars[ARScalarIds.BqrMethodVerifyLoadingScreenInstructions].GetString(),
                                               scalars[ARScalarIds.BqrMethodVerifyLoadingScreenImageName].GetString(),
                                               scalars[ARScalarIds.BqrMethodVerifyLoadingScreenAction].GetString()));

            if (calibrateToSpecificGap)
            {
                // The trim screen is left out when the skip flag is set, which is also what a load
                // without a TrimSample entry produces.
                if (!scalars[ARScalarIds.BqrMethodTrimScreenSkip].GetBool())
                {
                    workflow.Associate(
                            WorkflowScreen.TrimSample,
                            new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodTrimScreenGap].GetDouble(),
                                                       gap,
                                                       scalars[ARScalarIds.BqrMethodTrimScreenTitle].GetString(),
                                                       scalars[ARScalarIds.BqrMethodTrimScreenInstructions].GetString(),
                                                       scalars[ARScalarIds.BqrMethodTrimScreenImageName].GetString(),
                                                       scalars[ARScalarIds.BqrMethodTrimScreenAction].GetString()));
                }
                    

                // In this branch every cleaning screen and the reinstall screen take their gap
                // from the Clean3 gap scalar. Only Clean3 uses Home; the rest use None.
                workflow.Associate(
                        WorkflowScreen.Clean1,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean3ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenAction].GetString()));
                workflow.Associate(
                        WorkflowScreen.Clean2,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean3ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenAction].GetString()));
                workflow.Associate(
                        WorkflowScreen.Clean3,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean3ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.Home,
                                                   scalars[ARScalarIds.BqrMethodClean3ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean3ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean3ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean3ScreenAction].GetString()));
                workflow.Associate(
                        WorkflowScreen.Clean4,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean3ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodClean4ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean4ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean4ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean4ScreenAction].GetString()));
                workflow.Associate(
                        WorkflowScreen.Reinstall,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean3ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenAction].GetString()));
            }
            else
            {
                workflow.Associate(
                        WorkflowScreen.Clean1,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean2ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean1ScreenAction].GetString()));

                // In this shorter sequence, Clean2 is the only cleaning screen with the Home
                // action.
                workflow.Associate(
                        WorkflowScreen.Clean2,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean2ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.Home,
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodClean2ScreenAction].GetString()));
                workflow.Associate(
                        WorkflowScreen.Reinstall,
                        new BqrWorkFlowScreenModel(scalars[ARScalarIds.BqrMethodClean2ScreenGap].GetDouble(),
                                                   BqrWorkFlowGapAction.None,
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenTitle].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenInstructions].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenImageName].GetString(),
                                                   scalars[ARScalarIds.BqrMethodReinstallScreenAction].GetString()));
            }

            return workflow.CreatePersistentCollection();
        }

        /// <summary>
        /// Builds the string dictionary that is saved as the model's Geometry. Which keys are
        /// written depends on the geometry type. A type that none of the four cases matches yields
        /// an empty dictionary.
        /// </summary>
        private static IImmutableDictionary<GeometryValidationItem, string> CreateGeometry(ScalarBucket scalars)
        {
            var geometry = ImmutableDictionary<GeometryValidationItem, string>.Empty.CreateTransientCollection();

            var geometryType = (CTGeometryTypeEnum) scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].GetInt();
            switch (geometryType)
            {
                case CTGeometryTypeEnum.gtPLATE:
                    geometry.Associate(GeometryValidationItem.GeometryType, CTGeometryTypeEnum.gtPLATE.ToString());
                    // "0.##" keeps up to two decimals without trailing zeros: 40 becomes "40" and
                    // 12.3456 becomes "12.35".
                    geometry.Associate(GeometryValidationItem.DimensionA, scalars[ARScalarIds.BqrMethodGeometryValidationPlateDiameter].GetDouble().ToString("0.##", CultureInfo.InvariantCulture));

                    // The disposable requirement is written only for plates, and the solvent trap
                    // only for plates and cones. On load, the absence of either key reads as
                    // false.
                    if (scalars[ARScalarIds.BqrMethodGeometryValidationRequireDisposable].GetBool())
                    {
                        geometry.Associate(RequireDisposable, "true");
                    }

                    if (scalars[ARScalarIds.BqrMethodGeometryValidationRequireSolventTrap].GetBool())
                    {
                        geometry.Associate(GeometryValidationItem.InstallSolventTrap, "true");
                    }

                    var material = (CTMaterialEnum) scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].GetInt();
                    // Zero means no material was chosen, and the key is then left out. On the next
                    // load the missing key parses as the NOTSPECIFIED member.
                    if (material != 0)
                    {
                        geometry.Associate(GeometryValidationItem.Material, material.ToString());
                    }

                    // Surface finish is written only for plates and for the gtDWALLOUTER cylinder
                    // kind.
                    var surfaceFinish = (CTSurfaceFinish) scalars[ARScalarIds.BqrMethodGeometryValidationSurfaceFinish].GetInt();
                    if (surfaceFinish != 0)
                    {
                        geometry.Associate(GeometryValidationItem.SurfaceFinish, surfaceFinish.ToString());
                    }

                    break;
                case CTGeometryTypeEnum.gtCONE:
                    // Cones store the diameter in DimensionA and the angle in DimensionB, the keys
                    // CreateMethodScalars reads back for gtCONE.
                    geometry.Associate(GeometryValidationItem.GeometryType, CTGeometryTypeEnum.gtCONE.ToString());
                    geometry.Associate(GeometryValidationItem.DimensionA, scalars[ARScalarIds.BqrMethodGeometryValidationConeDiameter].GetDouble().ToString("0.##", CultureInfo.InvariantCulture));
                    geometry.Associate(GeometryValidationItem.DimensionB, scalars[ARScalarIds.BqrMethodGeometryValidationConeAngle].GetDouble().ToString("0.##", CultureInfo.InvariantCulture));

                    if (scalars[ARScalarIds.BqrMethodGeometryValidationRequireSolventTrap].GetBool())
                    {
                        geometry.Associate(GeometryValidationItem.InstallSolventTrap, "true");
                    }

                    material = (CTMaterialEnum) scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].GetInt();
                    if (material != 0)
                    {
                        geometry.Associate(GeometryValidationItem.Material, material.ToString());
                    }

                    break;
                case CTGeometryTypeEnum.gtDWCC:
                    // gtDWCC stores only the outside bob diameter and the material.
                    geometry.Associate(GeometryValidationItem.GeometryType, CTGeometryTypeEnum.gtDWCC.ToString());
                    geometry.Associate(GeometryValidationItem.DimensionA, scalars[ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter].GetDouble().ToString("0.##", CultureInfo.InvariantCulture));

                    material = (CTMaterialEnum) scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].GetInt();
                    if (material != 0)
                    {
                        geometry.Associate(GeometryValidationItem.Material, material.ToString());
                    }

                    break;
                // For cylinders the stored geometry name is the specific CylinderType, not
                // gtCC_GROUP. This mirrors the mapping applied on load.
                case CTGeometryTypeEnum.gtCC_GROUP:
                    geometry.Associate(GeometryValidationItem.DimensionA, scalars[ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter].GetDouble().ToString("0.##", CultureInfo.InvariantCulture));
                    var cylinderType = (CTGeometryTypeEnum) scalars[ARScalarIds.BqrMethodGeometryValidationCylinderType].GetInt();
                    geometry.Associate(GeometryValidationItem.GeometryType, cylinderType.ToString());
                    // Of the cylinder kinds, only gtDWALLOUTER keeps both material and surface
                    // finish, and gtSTAINLESS_PLATE_TO_PLATE keeps only material. Other kinds save
                    // neither key.
                    if (cylinderType == CTGeometryTypeEnum.gtDWALLOUTER)
                    {
                        material = (CTMaterialEnum) scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].GetInt();
                        if (material != 0)
                        {
                            geometry.Associate(GeometryValidationItem.Material, material.ToString());
                        }

                        surfaceFinish = (CTSurfaceFinish) scalars[ARScalarIds.BqrMethodGeometryValidationSurfaceFinish].GetInt();
                        if (surfaceFinish != 0)
                        {
                            geometry.Associate(GeometryValidationItem.SurfaceFinish, surfaceFinish.ToString());
                        }
                    }
                    else if (cylinderType == CTGeometryTypeEnum.gtSTAINLESS_PLATE_TO_PLATE)
                    {
                        material = (CTMaterialEnum) scalars[ARScalarIds.BqrMethodGeometryValidationMaterial].GetInt();
                        if (material != 0)
                        {
                            geometry.Associate(GeometryValidationItem.Material, material.ToString());
                        }
                    }
                    break;
            }

            return geometry.CreatePersistentCollection();
        }

        /// <summary>
        /// Plain concatenation with a backslash, not Path.Combine. Directory C:\Results and
        /// template S give C:\Results\S followed by the results file extension.
        /// </summary>
        private static string GetResultsFileFullPathTemplate(string directory, string template)
        {
            return directory + "\\" + template + ResultsDocBase.FileExtension;
        }

        /// <summary>
        /// Handles a batch of change events from the method scalars or from the procedure's scalar
        /// pool. Any change marks the document dirty, and geometry-related changes refill the
        /// workflow screen scalars.
        /// </summary>
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            // Changed is raised when the document was clean before this batch, so the display name
            // gains its asterisk once.
            var sendChangeEvent = !Dirty;
            Dirty = true;

            bool updateMethodLink = false;
            bool updateGeometryLink = false;
            // Read once before the loop, so every event in the batch is judged against the
            // geometry type as it stands after the changes.
            var geometryType = (CTGeometryTypeEnum) _methodScalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].GetInt();

            using (Transaction.On(_methodScalars))
            {
                foreach (var single in e)
                {
                    // Event args of any other type are not examined. They only mark the document
                    // dirty above.
                    if (single is ScalarChangedInBucketEventArgs s)
                    {
                        var id = s.Id;

                        // Toggling Enabled posts a notification naming the method and its file,
                        // with different text for on and off.
                        if (id == ARScalarIds.BqrMethodEnabled)
                        {
                            var value = _methodScalars[id].GetBool();
                            if (value)
                            {
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10134, string.Format(Resources.MethodPublishedToTouchScreen, DisplayName, FileName), null, false);
                            }
                            else
                            {
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10134, string.Format(Resources.MethodNotPublishedToTouchScreen, DisplayName, FileName), null, false);
                            }
                        }

                        // Name and enabled changes always raise Changed, even when the document
                        // was already dirty, because both are shown to the user.
                        if (id == ARScalarIds.BqrMethodName || id == ARScalarIds.BqrMethodEnabled)
                        {
                            sendChangeEvent = true;
                            continue;
                        }

                        if (id == ScalarIds.SampleTemplate)
                        {
                            // Keeps the full results template in step with SampleTemplate, using
                            // the current results directory.
                            _methodScalars[ARScalarIds.BqrMethodResultsFullFileNameTemplate].SetValue(GetResultsFileFullPathTemplate(_resultsDirectory, _methodScalars[ScalarIds.SampleTemplate].GetString()));
                            continue;
                        }

                        // After a geometry type change, any stored material or surface finish no
                        // longer applies. Both are reset to 0, which CreateGeometry leaves out of
                        // the saved geometry.
                        if (id == ARScalarIds.BqrMethodGeometryValidationGeometryType)
                        {
                            // Set material and surface to none
                            _methodScalars[ARScalarIds.BqrMethodGeometryValidationMaterial].SetValue(0);
                            _methodScalars[ARScalarIds.BqrMethodGeometryValidationSurfaceFinish].SetValue(0);

                            updateMethodLink = true;
                            continue;
                        }

                        // Check which links we need to reset
                        if (id == ARScalarIds.BqrMethodGeometryValidationRequireSolventTrap
                            && (geometryType is CTGeometryTypeEnum.gtCONE or CTGeometryTypeEnum.gtPLATE))
                        {
                            updateMethodLink = true;
                            continue;
                        }
                        if (id == ARScalarIds.BqrMethodGeometryValidationRequireDisposable
                            && geometryType is CTGeometryTypeEnum.gtPLATE)
                        {
                            updateMethodLink = true;
                            continue;
                        }
                        // A dimension change counts only for the active geometry. Changing the
                        // cone diameter while the type is gtPLATE, for example, leaves the
                        // workflow untouched.
                        if ((id == ARScalarIds.BqrMethodGeometryValidationConeDiameter
                            && geometryType is CTGeometryTypeEnum.gtCONE)
                            || (id == ARScalarIds.BqrMethodGeometryValidationPlateDiameter
                            && geometryType is CTGeometryTypeEnum.gtPLATE)
                            || (id == ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter
                            && geometryType is CTGeometryTypeEnum.gtCC_GROUP)
                            || (id == ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter
                            && geometryType is CTGeometryTypeEnum.gtDWCC)
                            || id == ARScalarIds.BqrMethodGeometryValidationCylinderType
                            && geometryType is CTGeometryTypeEnum.gtCC_GROUP
                            || id == ARScalarIds.BqrMethodGeometryValidationSurfaceFinish
                            && geometryType is CTGeometryTypeEnum.gtPLATE)
                        {
                            updateGeometryLink = true;
                            continue;
                        }
                    }
                }

                // Set the workflow template values if we made a 
                // change to the geometry resulting in reset workflow values
                if (updateMethodLink)
                {
                    var geometry = CreateGeometry(_methodScalars);
                    var workflow = BqrMethodWorkflowTemplates.GetDefaultWorkflow(geometry);
                    SetWorkflowScalarValues(_methodScalars, workflow);
                }
                else if (updateGeometryLink)
                {
                    var geometry = CreateGeometry(_methodScalars);
                    var workflow = BqrMethodWorkflowTemplates.GetDefaultWorkflow(geometry);
                    SetWorkflowScalarValues(_methodScalars, workflow);
                }
            }

            // Raised after the transaction block has ended, with the current name and dirty state.
            if (sendChangeEvent)
            {
                Events.Changed(new AppDocDisplayFileNameChangedEventArgs(Id, DisplayFileName(), FileName));
            }
        }

        /// <summary>
        /// Copies all method models from <paramref name="sourceMethodFolder"/> to <paramref name="destinationMethodFolder"/>.
        /// </summary>
        /// <param name="sourceMethodFolder">The folder in which the method models are stored.</param>
        /// <param name="sourceTemplateFolder">The folder in which the associated files for the method models are stored.
        /// This **MUST** be consistent for all <paramref name="sourceMethodFolder"/>.
        /// </param>
        /// <param name="destinationMethodFolder">The destination folder to store the method models.</param>
        /// <param name="destinationTemplateFolder">The destination folder to store the associated files for the method models.
        /// This **MUST** be consistent for all <paramref name="sourceMethodFolder"/>.
        /// </param>
        public static void CopyMethodsFromSource(string sourceMethodFolder, string sourceTemplateFolder, string destinationMethodFolder, string destinationTemplateFolder)
        {
            // One try block covers the whole loop. An exception stops all remaining files and
            // produces a single error notification, while files already copied stay in place.
            try
            {
                foreach (var file in Directory.EnumerateFiles(sourceMethodFolder, "*" + FileExtension))
                {
                    // An unreadable method file is skipped after the warning that
                    // TryReadBqrMethodModel posts.
                    if (!TryReadBqrMethodModel(file, out var methodModel))
                        continue;

                    var procedureFile = Path.GetFileNameWithoutExtension(file) + "." + ProcedureDocBase.DefaultExtension;
                    var procedureFileFullPath = Path.Combine(Path.GetDirectoryName(file), procedureFile);
                    ProcedureDoc procedureDoc;
                    // A method whose procedure file is missing or fails to load is skipped without
                    // copying anything.
                    if (!File.Exists(procedureFileFullPath) || !(procedureDoc = new ProcedureDoc()).Load(procedureFileFullPath, new FastSerializationLog()))
                    {
                        continue;
                    }

                    // Copy any templates, this method will take care of ensuring the templates don't already exist.
                    // If any fail to copy then we skip this method model.
                    var procedure = procedureDoc.Procedure;
                    // The analysis template, report template and control chart are handled in that
                    // order. Because || short-circuits, the first failure stops the rest and the
                    // method is skipped. Paths already updated on the loaded procedure are never
                    // saved.
                    if (!TryUpdateProcedureTemplate(
                            procedure,
                            p => p.ApplyAnalysisTemplate,
                            p => p.AnalysisTemplatePath,
                            (p, s) => p.AnalysisTemplatePath = s,
                            destinationTemplateFolder,
                            sourceTemplateFolder)
                        || !TryUpdateProcedureTemplate(
                            procedure,
                            p => p.ApplyReportTemplate,
                            p => p.ReportTemplatePath,
                            (p, s) => p.ReportTemplatePath = s,
                            destinationTemplateFolder,
                            sourceTemplateFolder)
                        || !TryUpdateProcedureTemplate(
                            procedure,
                            p => p.SendResultsToControlChart,
                            p => p.ControlChartPath,
                            (p, s) => p.ControlChartPath = s,
                            destinationTemplateFolder,
                            sourceTemplateFolder))
                    {
                        continue;
                    }

                    // The JSON is written only after the procedure file is saved, so a failed
                    // procedure save leaves no method file without its procedure.
                    if (procedureDoc.SaveAs(Path.Combine(destinationMethodFolder, procedureFile)))
                    {
                        // The method file keeps its original file name in the destination folder,
                        // next to the procedure file with the same base name.
                        using var stream = new StreamWriter(Path.Combine(destinationMethodFolder,
                                                                         Path.GetFileName(file)!));
                        var serializer = new JsonSerializer();
                        serializer.Converters.Add(new ImmutableDictionaryJsonConverter());
                        serializer.Formatting = Newtonsoft.Json.Formatting.Indented;
                        // The copy gets a new Guid, so it never shares an Id with its source.
                        serializer.Serialize(stream,
                                             new BqrMethodModel(methodModel.Name,
                                                                methodModel.Enabled,
                                                                methodModel.Description,
                                                                methodModel.ResultsFileNameTemplate,
                                                                methodModel.Geometry,
                                                                methodModel.Workflow,
                                                                Guid.NewGuid()));
                    }
                }
            }
            catch (Exception exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10407, Resources.FailedToCopyRheoGuideMethods, exception, false);
            }
        }

        /// <summary>
        /// Updates the template file in <paramref name="procedure"/> with a copy of the template located in <paramref name="sourceTemplateFolder"/>
        /// into <paramref name="destinationTemplateFolder"/>. Copy will not occur if a file already exists at the specified location.
        /// </summary>
        /// <param name="procedure">The procedure to update.</param>
        /// <param name="getApplyTemplate">Function to retrieve if the procedure has the template template applied.</param>
        /// <param name="getOldTemplate">Function to retrieve the old template.</param>
        /// <param name="updateTemplate">Action to update the template on the procedure.</param>
        /// <param name="destinationTemplateFolder">The destination folder for the template.</param>
        /// <param name="sourceTemplateFolder">The source folder the containing the template to copy.</param>
        private static bool TryUpdateProcedureTemplate(
            IProcedure procedure,
            Func<IProcedure, bool> getApplyTemplate,
            Func<IProcedure, string> getOldTemplate,
            Action<IProcedure, string> updateTemplate,
            string destinationTemplateFolder,
            string sourceTemplateFolder = null)
        {
            try
            {
                // A template that is not applied counts as success and leaves the procedure
                // unchanged.
                if (!getApplyTemplate(procedure))
                {
                    return true;
                }

                var templatePath = getOldTemplate(procedure);
                // Only the file name of the stored path is kept, and the folder is replaced by
                // sourceTemplateFolder. A stored path X\a.t with folders S and T copies S\a.t to
                // T\a.t and points the procedure at T\a.t.
                var templateName = Path.GetFileName(templatePath);
                templatePath = Path.Combine(sourceTemplateFolder, templateName);
                // If the procedure has a procedure report template, update it and copy it if it doesn't
                // already exist.
                var destinationPath = Path.Combine(destinationTemplateFolder, templateName);
                // An existing destination file is not overwritten, and the procedure is still
                // pointed at it.
                if (!File.Exists(destinationPath))
                {
                    File.Copy(templatePath, destinationPath);
                }
                // Runs only after a successful copy, or when the file already exists. A failure
                // before this line therefore leaves the procedure path unchanged.
                updateTemplate(procedure, destinationPath);
            }
            catch (Exception)
            {
                // Any failure returns false, including a missing source file or a null folder
                // passed to Path.Combine.
                return false;
            }

            return true;
        }

        #region Not Supported - Undo/Redo

        /// <summary>
        /// Undo and redo are not offered. Every query returns empty or false, and Do runs nothing.
        /// </summary>
        public override string UndoDescription => String.Empty;
        public override string RedoDescription => String.Empty;
        public override bool CanRedo() => false;
        public override bool CanUndo() => false;
        public override bool Do(IUndoRedoCommand cmd) => false;
        public override void Flush() { }
        public override void Flush(List<object> toRemove) { }
        public override bool Redo() => false;
        public override bool Undo() => false;

        /// <summary>
        /// Without detaching, a change to either scalar bucket after disposal would still run
        /// ScalarChanged and raise Changed on this document.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // The handler is removed from the method scalars and the procedure scalars when the document is disposed.
                _methodScalars.Events.OnChanged -= ScalarChanged;
                _procedure.ScalarPool.Events.OnChanged -= ScalarChanged;
                base.Dispose(isDisposing);
            }
        }

        #endregion

        /// <summary>
        /// Views cannot be removed, so the single BqrMethod view added by each constructor stays
        /// attached.
        /// </summary>
        public override bool CanRemoveView(IAppViewSettings view) => false;

        public override bool CanRemoveAllViewsButOne(IAppViewSettings view) => false;
    }
}
