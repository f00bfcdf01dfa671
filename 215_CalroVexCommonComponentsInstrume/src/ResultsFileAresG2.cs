using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.AliasService.Classes;
using CalroVex.AliasService.Interfaces;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.PublicInterfaces.Utils;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// File IO object for ARES RSA
    /// Reader/Writer methods are Fast Serializable.
    /// </summary>
    public class ResultsFileAresG2 : ResultsFile, IScalarsPrint, IExperimentSampleParameters, IExperimentGeometryParameters,
        IExperimentProcedureParameters
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResultsFileAresG2()
        {
            TartInstrDefinitions.Instance.EnsureLoaded();
            CreateDefault();
        }

        #endregion

        #region Abstract ResultsFile overrides

        /// <summary>
        /// Instrument Range
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.Standard; }
        }

        /// <summary>
        /// Overridden to allow "Save As" of UA files
        /// only for DMA instruments.
        /// </summary>
        public override bool CanSaveAsUA
        {
            get
            {
                return InstrumentType == InstrumentType.DMA;
            }
        }

        /// <summary>
        /// Overridden to show Parameters Report Printing menu item.
        /// </summary>
        public override bool HasParametersToShow
        {
            get { return true; }
        }

        #region Parameter Info

        /// <summary>
        /// Returns list of parameters for the doc info report.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override List<string[]> GetListOfParameters(IAppDoc doc)
        {
            List<string[]> info = new List<string[]>();

            List<IParameterInformation> parametersWithId = GetListOfParametersWithId(doc);
            if (parametersWithId != null)
            {
                // Each row is Name, Value, key, alias. The key is the Id when it is set and the
                // ResourceId otherwise. Section rows carry a fifth element, "H".
                info.AddRange(parametersWithId.Select(parameter =>
                    parameter.IsSection
                    ? new[] { parameter.Name, parameter.Value, parameter.Id != Guid.Empty ? parameter.Id.ToString() : parameter.ResourceId, "", "H" }
                    : new[] { parameter.Name, parameter.Value, parameter.Id != Guid.Empty ? parameter.Id.ToString() : parameter.ResourceId, "" }));
            }

            string nspace = "aresg2";
            IAliasService aliasService = Factory.Resolve<IAliasService>();

            // The first row's lookup key is always replaced with "FileParameters", so the first
            // entry resolves under that alias whatever its own id was.
            if (info.Count > 0) info[0][2] = "FileParameters";
            // Column 3 of each row gets the alias Guid found under the "aresg2" namespace, looked
            // up by the key in column 2. When the key is empty or the lookup throws, Guid.Empty is
            // written instead, so the column is always filled.
            info.ForEach(parameter =>
            {
                Guid id = Guid.Empty;
                if (!string.IsNullOrEmpty(nspace) && !string.IsNullOrEmpty(parameter[2]))
                {
                    try
                    {
                        id = aliasService.Get(nspace, parameter[2]);
                    }
                    catch
                    {
                        // do nothing
                    }
                }
                parameter[3] = id.ToString();
            });
            // Callers get null rather than an empty list when there are no parameters.
            return info.Count > 0 ? info : null;
        }

        /// <summary>
        /// Returns the list of parameters and values to print for parameters with id.
        /// </summary>
        /// <param name="doc">Supplies the doc for parameters.</param>
        /// <returns>The list of parameters or null if none.</returns>
        public override List<IParameterInformation> GetListOfParametersWithId(IAppDoc doc)
        {
            return GetListOfParametersWithId(doc, false);
        }

        /// <summary>
        /// Returns the list of parameters and values to print for parameters with id.
        /// </summary>
        /// <param name="doc">Supplies the doc for parameters.</param>
        /// <param name="standardUser">Indicates standard user.</param>
        /// <returns>The list of parameters or null if none.</returns>
        public override List<IParameterInformation> GetListOfParametersWithId(IAppDoc doc, bool standardUser)
        {
            // The base list is extended in place with the instrument-specific parameters. This
            // assumes the base call returns a non-null list.
            List<IParameterInformation> info = base.GetListOfParametersWithId(doc, standardUser);

            List<IParameterInformation> aresG2Parameters = new ResultsFileAresG2Parameters(InstrumentType).GetListOfParametersWithId(doc, standardUser);
            
            if (aresG2Parameters != null) 
            {
                info.AddRange(aresG2Parameters);  
            }

            // As with the other overload, an empty result comes back as null.
            return info.Count > 0 ? info : null;
        }

        #endregion

        /// <summary>
        /// Loads ResultsFile from TART
        /// </summary>
        /// <param name="superTart"></param>
        public void FromTart(ISuperTartDB superTart)
        {
            lock (Key)
            {
                // The label stored in the TART database becomes the file name. If it is empty, it
                // is replaced only when a new sample has to be created here.
                string name = (string)superTart.GetObject(TOCDATA.TOCD_LABEL_1);
                Name = name;

                // Sample, procedure, options and geometry are created from the database only while
                // they are still missing, so anything already loaded is kept.
                if (Sample == null)
                {
                    if (Name.Length == 0) Name = "Previous Test";
                    Sample = new SampleAresG2();
                    Sample.Name = Name;
                }
                if (Procedure == null) Procedure = AresG2ProcedureFactory.Create(superTart);

                if (Options == null)
                {
                    Options = new OptionsAresG2();
                    IHasInstrument hasInst = MainApp.App as IHasInstrument;
                    // Options are handed to a connected AresG2 instrument. While a run is in
                    // progress, the FTP scalars are refreshed against this file as well.
                    if (null != hasInst.Instrument && hasInst.Instrument is AresG2Instrument)
                    {
                        AresG2Instrument instr = hasInst.Instrument as AresG2Instrument;
                        instr.SetOptions(Options);
                        if (instr.RunState == RunState.Running)
                        {
                            ((AresCalScalars)instr.CalScalars).UpdateFTPScalars(this, true);
                        }
                    }
                }

                if (Geometry == null)
                {
                    Geometry = GeometryAresG2Factory.Create(superTart, InstrumentType);
                }
            }
        }

        /// <summary>
        /// Creates default
        /// </summary>
        public void CreateDefault()
        {
            lock (Key)
            {
                InstrumentType = InstrumentType.AresG2;
            }
        }

        /// <summary>
        /// Overriden to create defaults.
        /// </summary>
        public override void SetDefaults()
        {
            lock (Key)
            {
                base.SetDefaults();
                CreateDefault();
            }
        }

        /// <summary>
        /// Gets the default sample.
        /// </summary>
        /// <returns></returns>
        public override Sample GetDefaultSample()
        {
            return new SampleAresG2();
        }

        /// <summary>
        /// Overridden to create the correct default file procedure.
        /// </summary>
        public override void CreateDefaultProcedure()
        {
            lock (Key)
            {
                Procedure = new Procedure();
            }
        }

        /// <summary>
        /// Overridden to create the correct default Options.
        /// </summary>
        public override void CreateDefaultOptions()
        {
            lock (Key)
            {
                Options = new OptionsAresG2();
            }
        }

        /// <summary>
        /// Should view be added?.
        /// </summary>
        /// <param name="zone">Supplies the zone.</param>
        /// <returns>true if add, otherwiswe false.</returns>
        public override bool ShouldAddView(ResultsZone zone)
        {
            lock (Key)
            {
                CheckParameter.ForNull(zone, "zone");

                ProcedureType procType = zone.ProcedureType;
                // SweepTime zones with a log or linear ramp get no added view, the same as Sweep,
                // Ramp, MultiWave and Time zones. Every other procedure type gets one.
                if (procType == ProcedureType.SweepTime)
                {
                    if (zone.RampType == (int)SweepTimeRampType.Log || zone.RampType == (int)SweepTimeRampType.Lin)
                    {
                        return false;
                    }
                }

                return !(procType == ProcedureType.Sweep ||
                        procType == ProcedureType.Ramp ||
                        procType == ProcedureType.MultiWave ||
                        procType == ProcedureType.Time);
            }
        }

        /// <summary>
        /// Override to implement specific loading of geometries
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The factory picks the geometry class from the stored type id. Anything it returns
            // that cannot fast-read fails the null check instead of being read half-way.
            IGeometry geometry = new GeometryAresG2Factory().Create(objectTypeId);
            IVeryFastSerializable vfGeometry = geometry as IVeryFastSerializable;
            CheckParameter.ForNull(vfGeometry, "vfGeometry");
            vfGeometry.FastRead(reader, log, o);
            return geometry;
        }

        /// <summary>
        /// Loads sample
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        protected override Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only the AresG2 sample type id is accepted. Any other id throws, and the reader is
            // not advanced.
            if (objectTypeId != 11009)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong sample object id");
            }

            Sample sample = GetDefaultSample();
            sample.FastRead(reader, log, o);
            
            return sample;
        }

        /// <summary>
        /// Loads procedure.  Currently only supports simple procedures.
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        protected override void LoadProcedure(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The procedure is always rebuilt as a fresh Procedure before reading, so content left
            // from a previous load never mixes into the new one.
            CreateDefaultProcedure();
            Procedure.FastRead(reader, log, o);

            //Remove commands with invalid procs, notify user that steps were removed and disable proc
            bool invalidProcsDetected = false;
            // Walk the steps from last to first so that RemoveStep(i) never shifts an index still
            // to be visited; a forward loop would skip the step after each removed one.
            for (int i = Procedure.StepCount - 1; i >= 0; i--)
            {
                Procedure stepProc = Procedure.GetStep(i);
                if (!(AresG2ProcedureFactory.isValidProc(stepProc)))
                {
                    Procedure.RemoveStep(i);
                    invalidProcsDetected = true;
                }
            }
            // When any step was dropped, the rest of the procedure no longer matches what was
            // saved. Every remaining step and the procedure itself are disabled so it cannot be
            // run as is, and the warning is raised without a dialog.
            if (invalidProcsDetected)
            {
                for (int i = 0; i < Procedure.StepCount; i++) Procedure.GetStep(i).Disabled = true;
                Procedure.Disabled = true;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 29210, Resources.ResultsFileAresG2_LoadProcedure_Removed_invalid_procedure, null, false);
            }

            // This runs after invalid steps are removed, so updateStep only ever sees steps the
            // factory accepts.
            updateProcedure(Procedure);
        }

        /// <summary>
        /// Loads options
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        protected override void LoadOptions(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only the AresG2 options type id is accepted. Any other id throws before any options
            // are created.
            if (objectTypeId != 11011)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong options object id");
            }

            CreateDefaultOptions();
            Options.FastRead(reader, log, o);
        }
        #endregion

        #region Graph Header/Footer methods

        /// <summary>
        /// Gets the default header items
        /// </summary>
        /// <returns></returns>
        public override List<GraphTextItem> GetDefaultHeaderItems()
        {
            // DMA files get their own header and footer layout with sample size and instrument
            // type. All other instrument types share the rheometer layout.
            if (InstrumentType != InstrumentType.DMA)
            {
                List<GraphTextItem> rfHeaderItems = new List<GraphTextItem>
                {
                    //Location of Left header items
                    new GraphTextItem(GraphTextPosition.HeaderLeft1, ScalarIds.GraphLegendSampleName, GraphTextShow.CheckMarkOnSelector),

                    //Location of Right header items
                    new GraphTextItem(GraphTextPosition.HeaderRight1, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.CheckMarkOnSelector),

                    //Location of Left footer items
                    new GraphTextItem(GraphTextPosition.FooterLeft1, ScalarIds.GraphLegendSampleNotes, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterLeft2, ScalarIds.GraphLegendOperator, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterRightOverlayTextParam2, ScalarIds.GraphLegendGeometryName, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterLeft4, ScalarIds.GraphTextFullFileName, GraphTextShow.CheckMarkOnSelector),
                };
                return rfHeaderItems;
            }
            else
            {
                List<GraphTextItem> rfHeaderItems = new List<GraphTextItem>
                {
                    //Location of Left header items
                    new GraphTextItem(GraphTextPosition.HeaderLeft1, ScalarIds.GraphLegendSampleName, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.HeaderLeft3, ScalarIds.GraphLegendFileName, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.HeaderLeft4, TartScalarIds.GraphLegendDMASampleSize, GraphTextShow.CheckMarkOnSelector),

                    //Location of Middle header items
                    new GraphTextItem(GraphTextPosition.HeaderMiddle2, ScalarIds.GraphLegendInstrumentType, GraphTextShow.CheckMarkOnSelector | GraphTextShow.GraphTextAttribute),

                    //Location of Left footer items
                    new GraphTextItem(GraphTextPosition.FooterLeft3, ScalarIds.GraphLegendOperator, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterLeft1, ScalarIds.GraphLegendProcedureName, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterLeft2, ScalarIds.GraphLegendRunDate, GraphTextShow.CheckMarkOnSelector),
                    new GraphTextItem(GraphTextPosition.FooterLeft4, ScalarIds.GraphLegendInstrumentName, GraphTextShow.CheckMarkOnSelector),
                };
                return rfHeaderItems;
            }
        }

        /// <summary>
        /// Gets the value for the specified item.
        /// </summary>
        /// <param name="scalarId">Supplies scalar id.</param>
        /// <returns>The scalar value of the item or null.</returns>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar textScalar;

            if (scalarId == ScalarIds.GraphLegendProcedureName)
            {
                textScalar = new Scalar(ScalarIds.GenericString);
                // The procedure name is read directly from Procedure, so this branch expects a
                // procedure to exist.
                textScalar.SetValue(Procedure.Name);
            }

            else if (scalarId == TartScalarIds.GraphLegendDMASampleSize)
            {
                textScalar = new Scalar(ScalarIds.GenericString);
                DMAClampGeometry geometry = Geometry as DMAClampGeometry;

                // When the geometry is not a DMA clamp, the scalar is returned with no value set.
                if (geometry != null)
                {
                    textScalar.SetValue(geometry.GetClampSize());
                }
            }

            else
            {
                textScalar = base.GetGraphTextItem(scalarId);
            }

            return textScalar;
        }

        /// <summary>
        /// Gets scalar ids.
        /// </summary>
        /// <param name="scalarId">Supplies scalar id.</param>
        /// <param name="scalarPool">Supplies scalar pool.</param>
        /// <returns></returns>
        public override List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            List<Guid> scalarIds = new List<Guid>();

            // A mapping is returned only when the pool given is this file's own procedure pool. In
            // that case the procedure's Name scalar maps to the procedure-name legend item. Any
            // other input gives an empty list, never null.
            if ((scalarPool != null) && (Procedure != null) && (Procedure.ScalarPool != null) &&
                (Procedure.ScalarPool.Id == scalarPool.Id))
            {
                if (scalarId == ScalarIds.Name)
                {
                    scalarIds.Add(ScalarIds.GraphLegendProcedureName);
                }
            }

            return scalarIds;
        }
        #endregion

        /// <summary>
        /// Returns a Results Matrix Calculator for the file.
        /// </summary>
        /// <param name="matrix">Results matrix.</param>
        /// <returns></returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, "matrix");
                return new ResultsMatrixCalculatorAresG2(matrix);
            }
        }

        #region Serialization

        /// <summary>
        /// Implements IVeryFastSerializable.
        /// Called by fast readers to read the object content into
        /// an already created object, then reads metadata, then content.
        /// </summary>
        /// <param name="reader">Supplies the reader (in a using)</param>
        /// <param name="log">Supplies the log or null</param>
        /// <param name="o">Supplies optional object or null</param>
        /// <returns>true if read</returns>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                // The helper checks and reads the type id and version header. Content is read only
                // when that check succeeds, and PostRead is skipped on failure.
                FastSerializationReadHelper2 hHelper =
                    new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool ok = hHelper.PreRead(out thisVersion, out thisByteCount);

                if (ok)
                {
                    // The version and byte count are passed through but not used yet; the content
                    // is whatever the base class reads.
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    hHelper.PostRead();
                }

                return ok;
            }
        }

        /// <summary>
        /// Implements IVeryFastSerializable.
        /// Metadata is written, then content.
        /// </summary>
        /// <param name="writer">Supplies the writer (in a using)</param>
        /// <param name="o">Supplies optional object or null</param>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            lock (Key)
            {
                // The header goes first, then the base content, then the trailer. FastRead expects
                // the same order.
                FastSerializationWriteHelper2 hHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
                hHelper.PreWrite();
                FastWriteContent(writer, o);
                hHelper.PostWrite();
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.FastRead(reader, log, o);
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            base.FastWrite(writer, o);
        }

        /// <summary>
        /// This id marks this class in the stream and must never change, or files saved earlier can
        /// no longer be read.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 11008;
            }
        }

        /// <summary>
        /// Raise this number only together with a change to the content layout.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }
        #endregion

        /// <summary>
        /// Gets objects from the Baseclass
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            lock (Key)
            {
                // Unlike CloneOverrideCheck, Clone also runs the copy's steps through the current
                // instrument's simple-step matching and step validation.
                ResultsFile rfNew = new ResultsFileAresG2();
                rfNew.CopyFrom(this);
                checkDmaSteps(rfNew);
                return rfNew;
            }
        }

        /// <summary>
        /// A plain copy with no instrument-based step checks.
        /// </summary>
        public override object CloneOverrideCheck()
        {
            lock (Key)
            {
                ResultsFile rfNew = new ResultsFileAresG2();
                rfNew.CopyFrom(this);
                
                return rfNew;
            }
        }

        private void checkDmaSteps(ResultsFile rfNew)
        {
            // Each check runs only when the current instrument supports that interface. With no
            // matching instrument, the copy is left unchanged.
            ISimpleStepInstrument simp = (MainApp.App as IHasInstrument).Instrument as ISimpleStepInstrument;
            if (null != simp) simp.MatchSimpleStep(rfNew);
            IInstrumentProcedure inProc = (MainApp.App as IHasInstrument).Instrument as IInstrumentProcedure;
            if (null != inProc)
            {
                IProcedureFactoryEx procEx = inProc.ProcedureFactory as IProcedureFactoryEx;
                if (null != procEx) procEx.InsureValidProcedureSteps(rfNew.Procedure);
            }
        }

        #region IScalarsPrint Members

        /// <summary>
        /// Gets scalars must print
        /// </summary>
        public List<Guid> ScalarsMustPrint
        {
            get { return ResultsDMAProcedurePrintHelper.ScalarsMustPrint; }
        }

        /// <summary>
        /// Gets scalars must not print
        /// </summary>
        public List<Guid> ScalarsMustNotPrint
        {
            get { return ResultsDMAProcedurePrintHelper.ScalarsMustNotPrint; }
        }

        /// <summary>
        /// Gets scalar name replacements
        /// </summary>
        public List<ScalarNameReplacement> ScalarNameReplacements
        {
            // A new replacement list is built from the current procedure on every read.
            get { return ResultsDMAProcedurePrintHelper.GetScalarNameReplacements(Procedure); }
        }
        #endregion

        private void updateProcedure(Procedure proc)
        {
            // When the application has no AresG2 instrument, loaded steps are left exactly as
            // read, with no conversion or added scalars.
            AresG2Instrument instr = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
            if (null != instr)
            {
                int cnt = proc.StepCount;
                for (int i = 0; i < cnt; i++) updateStep(proc.GetStep(i), instr);
            }
        }

        private void updateStep(Procedure step, AresG2Instrument instr)
        {
            // An old-style Ramp step with the DMA_Static_Gap ramp type is turned into a StaticGap
            // step with ramp type 0. This must happen before the reference lookup below, which is
            // keyed on procedure type and ramp type.
            if ((step.ProcedureType == ProcedureType.Ramp) && (step.RampType == (int)RampType.DMA_Static_Gap))
            {
                step.ProcedureType = ProcedureType.StaticGap;
                step.RampType = 0;
            }
            Procedure stepProcedure = instr.ProcedureFactory.GetProcedureRef(instr.InstrumentType, step.ProcedureType, step.RampType);
            if (null != stepProcedure)
            {
                // Scalars present in the reference procedure but absent from the step are added,
                // and existing values are left as they are. A step read from an older file
                // therefore gains newer parameters without losing its stored settings.
                foreach (Scalar scl in stepProcedure.ScalarPool.MainBucket)
                {
                    if (!step.ScalarPool.MainBucket.Contains(scl.Id)) step.ScalarPool.MainBucket.Add(scl);
                }
                ScalarFormTweaker.TweakProc(step, step.InstrumentType); //update to the latest format for any step that came from an old file
            }
        }

        #region IExperimentSampleParameters Members

        /// <summary>
        /// Gets whether sample exists or not.
        /// </summary>
        public virtual bool HasSample
        {
            get { return Sample != null; }
        }

        /// <summary>
        /// Gets sample parameters
        /// </summary>
        public virtual List<IParameterInformation> SampleParameters
        {
            //Use a reduced list of sample parameters available for DMA Specimen, based off interface value instead of UI grid
            get
            {
                // DMA files use a reduced sample parameter set.
                if (InstrumentType == InstrumentType.DMA)
                {
                    return new DMASampleParameters().GetSampleParameters(Sample as RheologySample);
                }
                var sampleParams = new RheologyFileSampleParameters().GetSampleParameters(Sample as RheologySample);

                return sampleParams;
            }
        }

        /// <summary>
        /// Gets a monitor for parameters change
        /// </summary>
        /// <returns></returns>
        public virtual IParametersChange GetSampleMonitor()
        {
            // The cast throws if a sample is set but does not expose scalars.
            return GetScalarPoolMonitor((IHasScalars)Sample);
        }
        #endregion

        #region IExperimentProcedureParameters Members

        /// <summary>
        /// Gets whether Procedure exists or not.
        /// </summary>
        public virtual bool HasProcedure
        {
            get { return Procedure != null; }
        }

        /// <summary>
        /// Gets procedure parameters
        /// </summary>
        public virtual List<IParameterInformation> ProcedureParameters
        {
            get
            {
                //Remove FTP from parameters list for DMA Instrument
                bool hasFTP = InstrumentType != InstrumentType.DMA;

                return RheologyFileProcedureParameters.GetProcedureParameters(Procedure, hasFTP);
            }   
        }

        /// <summary>
        /// Gets a monitor for parameters change
        /// </summary>
        /// <returns></returns>
        public virtual IParametersChange GetProcedureMonitor()
        {
            // The cast throws if a procedure is set but does not expose scalars.
            return GetScalarPoolMonitor((IHasScalars)Procedure);
        }
        #endregion

        #region IExperimentGeometryParameters Members

        /// <summary>
        /// Whether geometry exists or not.
        /// </summary>
        public virtual bool HasGeometry
        {
            get { return Geometry != null; }
        }

        /// <summary>
        /// Geometry title
        /// </summary>
        public virtual string GeometryTitle
        {
            //Change DMA geometry title to Clamp
            get { return (InstrumentType == InstrumentType.DMA) ? Resources.ClampTitle : Resources.GeometryTitle; }
        }

        /// <summary>
        /// Get geometry type
        /// </summary>
        public virtual string GeometryTypeLabel
        {
            get { return "Unknown"; }
        }

        /// <summary>
        /// Gets geometry parameters
        /// </summary>
        public virtual List<IParameterInformation> GeometryParameters
        {
            //Change geometry parameters if geometry is DMA
            get
            {
                if (HasGeometry)
                {
                    // A geometry that cannot supply parameters gives an empty list, the same as
                    // having no geometry.
                    IGeometryParameters geometry = Geometry as IGeometryParameters;
                    if (geometry != null)
                    {
                        if (InstrumentType == InstrumentType.DMA)
                        {
                            return geometry.GetGeometryParameters(new DmaGeometryParametersHelper());
                        }
                        else
                        {
                            return geometry.GetGeometryParameters(new AresG2GeometryParametersHelper());
                        }
                    }
                }
                return new List<IParameterInformation>();
            }
        }

        /// <summary>
        /// Gets geometry params monitor
        /// </summary>
        /// <returns></returns>
        public virtual IParametersChange GetGeometryMonitor()
        {
            // Unlike the sample and procedure monitors, this uses "as", so a geometry without
            // scalars is passed on as null instead of throwing.
            return GetScalarPoolMonitor(Geometry as IHasScalars);
        }
        #endregion
    }
}
