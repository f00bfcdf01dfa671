/*
 * Represents an LS1 results file. It reads and writes its own serialized record around the base
 * results-file content. From the loaded clamp geometry it rebuilds a specimen, and from the loaded
 * procedure it rebuilds either a cyclic waveform or a monotonic test. After the base content is
 * read, a sibling file with the .tdf extension, if present, is parsed on a background task, and
 * each data item is raised through the file's event hub. The same hub works both ways: incoming
 * events (dimension edits, zero adjustments, signal type, document activation, provider requests)
 * write into the clamp geometry or get answered, and SyncData replays the current test, specimen
 * values and counters onto it.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using CalroVex.Common.CachedDataGraph.GraphDataProvider;

using CalroVex.Common.General.DataExport;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using CommonComponents.Analysis;
using CommonComponents.ElectroForceData.Blocks;
using CommonComponents.General;
using CommonComponents.General.FastSerialization;
using CommonComponents.InstrumentElectroForce;
using CommonComponents.InstrumentElectroForce.Geometry;
using CommonComponents.ResultsHandler;
using CommonComponents.ResultsHandler.InstrumentGeneral;
using CommonComponents.RheologyGeneral;
using CommonComponents.RheologyGeneral.Geometries;

using ElectroForceData;
using ElectroForceData.Data;
using ElectroForceData.Data.Readers.Files;
using ElectroForceData.Ls1Events;
using ElectroForceData.Readers;

using Immutable2;

using CalroVex.AliasService.Classes;
using CalroVex.AliasService.Interfaces;
using CalroVex.Common.ApplicationSupport;

using Utils;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using Ls1EventArgs = CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;

/// <summary>
/// Zone enumeration, geometry, procedure, sample, Doc and Key come from ResultsFile. This class
/// adds the LS1 test state and the hub wiring, which the constructor sets up and Dispose tears
/// down.
/// </summary>
public class ResultsFileLS1 : ResultsFile, ILs1DataRouterSource, IExperimentSampleParameters, IExperimentGeometryParameters, IExperimentProcedureParameters, IResultsFileLS1
{
    /// <summary>
    /// Set only in FastReadContent, and only when a test setup is read from the .tdf. Otherwise it
    /// stays null, and null is what the provider-changed events publish. Dispose releases it.
    /// </summary>
    private ILs1GraphDataProvider _ls1GraphDataProvider;
    /// <summary>
    /// Required, because the constructor throws on null. FindPlottingSourceForZone hands it to each
    /// plotting source it builds.
    /// </summary>
    private readonly INotifyable2 _logger;

    public ResultsFileLS1(INotifyable2 logger)
    {
        // Set before anything is loaded. FixInstrumentType may later rewrite a legacy value that
        // was read from disk.
        this.InstrumentType = InstrumentType.MachineOnlyLs1;
        this._logger = logger ?? throw new ArgumentNullException(nameof(logger));

        // Subscribing here works because C# runs field initializers before the constructor body,
        // so dataRouter already holds a hub.
        this.Subscribe();
    }

    /// <summary>Instrument range</summary>
    public override InstrumentRange InstrumentRange
        => InstrumentRange.ElectroForce;

    /// <summary>
    /// Gets the object type ID.
    /// </summary>
    /// <value>
    /// The object type ID.
    /// </value>
    private short ObjectTypeId
        => 13824; //0x3600

    // This looks at the zone and source matrix to find a matching
    // data provider
    public override IPlottingDataSource FindPlottingSourceForZone(IResultsZone zone)
    {
        // The lambda compares interface references, so only the very zone object held by this file
        // matches. A foreign zone, or any ramp type other than RampCycleToEventLogged, falls back
        // to the base lookup.
        var foundZone = this.FirstOrDefault(z => z == zone);

        if (foundZone is null || foundZone.RampType != (int)Ls1MonotonicType.RampCycleToEventLogged)
            return base.FindPlottingSourceForZone(zone);

        // The source gets the matrix through a delegate, so it reads whatever matrix the zone
        // holds when it is asked, not the one present when the source was built.
        IPlottingDataSource source = new ApexPlottingDataSource(
            () => foundZone.Matrix, this._logger);
        return source;
    }

    /// <summary>
    /// Writes the specified writer.
    /// </summary>
    /// <param name="writer">           The writer. </param>
    /// <param name="context">          The context. </param>
    /// <param name="entityIdToUse">    An optional parameter to use the given entity ID. If this is
    ///     left to null, a random one will be strung together. </param>
    /// <param name="elementKeyword">   </param>
    /// <returns>
    /// The element id it was written as.
    /// </returns>
    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
        // Write and Read both lock on Key, so a serialization can't run at the same time as other
        // code on this file that takes the same lock.
        lock (this.Key)
        {
            // ObjectTypeId, Version and FastWriteContent go to the shared WriteObject helper, and
            // the entity id it returns is passed back unchanged.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(
                writer, context, entityIdToUse, this.ObjectTypeId, this.Version,
                this.FastWriteContent);
        }
    }

    /// <summary>
    /// Fasts the write content.
    /// </summary>
    /// <param name="writer">       The writer. </param>
    /// <param name="entityId">     Identifier for the entity. </param>
    /// <param name="context">      The context. </param>
    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
        // Only the base content is written as the body. Specimen, waveform and monotonic state are
        // not stored here; on read they are rebuilt by the LoadGeometry and LoadProcedure
        // overrides.
        base.Write(writer, context, entityId);
    }

    /// <summary>
    /// Reads the specified reader.
    /// </summary>
    /// <param name="reader">   The reader. </param>
    /// <param name="log">      The log. </param>
    /// <param name="o">        An object to process. </param>
    /// <returns>
    /// True if it succeeds, false if it fails.
    /// </returns>
    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
        lock (this.Key)
        {
            // The read helper receives the same type id and version that Write passes, and
            // PreRead's two out values are discarded.
            var fastSerializationReadHelper =
                new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            if (fastSerializationReadHelper.PreRead(out _, out _))
            {
                // Content is read only after PreRead succeeds. When PreRead fails, nothing further
                // is read and the method returns false.
                var result = this.FastReadContent(reader, log, o);
                // PostRead runs after every content read that doesn't throw, even when
                // FastReadContent returned false.
                fastSerializationReadHelper.PostRead();
                return result;
            }

            return false;
        }
    }

    /// <summary>
    /// Fasts the read content.
    /// </summary>
    /// <param name="reader">   The reader. </param>
    /// <param name="log">      The log. </param>
    /// <param name="o">        An object to process. </param>
    /// <returns>
    /// True if it succeeds, false if it fails.
    /// </returns>
    private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
    {
        // Base content is read first, and its result is returned on every path below. A missing or
        // unusable .tdf therefore never turns a successful read into a failure.
        var ret = base.Read(reader, log, o);

        // The .tdf path comes from the stream's file name, so only a FileStream can find it. Any
        // other stream type takes the error branch.
        if (reader.BaseStream is FileStream fileStream)
        {
            // For example, a stream opened on run.tri gives run.tdf in the same folder.
            var tdfPath = Path.ChangeExtension(fileStream.Name, ".tdf") ?? string.Empty;

            if (File.Exists(tdfPath))
            {
                // When no test setup can be read, no provider is created, no background load
                // starts and no message is shown, but the base result is still returned.
                if (DataLoggingExperimentContext.TryGetTestSetup(new FileInfoWrapper(new FileInfo(tdfPath)),
                        out var testSetup))
                {
                    // The provider is given DataRouter, the same hub that ReadTdfFile raises data
                    // on, and it is created before that task starts.
                    this._ls1GraphDataProvider = ApexDataProcessor.CreateGraphDataProvider(testSetup, this.Name, this.DataRouter, InstrumentLS1UI.Ls1GraphDataProvider.Create);
                    // The task is not awaited, so Read returns while the .tdf is still being
                    // parsed. ReadTdfFile catches and reports its own exceptions.
                    _ = Task.Run(() => this.ReadTdfFile(tdfPath));
                }

                // Returns here whether or not a setup was found. The warning below is only for a
                // .tdf that doesn't exist.
                return ret;
            }

            // A missing .tdf only raises a warning, without a dialog, and the results file itself
            // still loads.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)Notifications.Ids.RheologyFileFormatFileNotFound,
                string.Format(CultureInfo.InvariantCulture, "Cannot find backing file {0}, unreduced toolwindow graph will not be available.", tdfPath));
        }
        else
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)Notifications.Ids.RheologyFileFormatInvalidFile,
                string.Format(CultureInfo.InvariantCulture, "Invalid stream type when attempting to load TDF"));
        }

        return ret;
    }

    /// <summary>
    /// Only LS1GreenLine is remapped here, and true reports that a change was made. Every other
    /// type defers to the base rule.
    /// </summary>
    protected override bool FixInstrumentType()
    {
        // Old data had this as LS1GreenLine instead of the current machine only LS1
        if (this.InstrumentType == InstrumentType.LS1GreenLine)
        {
            this.InstrumentType = InstrumentType.MachineOnlyLs1;
            return true;
        }

        return base.FixInstrumentType();
    }

    /// <summary>
    /// Runs on a thread-pool thread started from FastReadContent. Every DataReceived event and the
    /// completion event are therefore raised off the UI thread, and handlers that touch UI have to
    /// marshal their work.
    /// </summary>
    private void ReadTdfFile(string tdfPath)
    {
        try
        {
            using (var tdfStream = File.OpenRead(tdfPath))
            {
                var ls1StreamReader = new Ls1StreamReader();
                // Blocks are read from offset 0 of the whole file. The stream stays open until
                // every item has been raised.
                var blocks = ls1StreamReader.ReadBlocks(tdfStream, 0);
                var dataReader = new Ls1DataDeserializer();

                var data = dataReader.ReadData(blocks);

                foreach (var item in data)
                {
                    // Items are raised one at a time, in the order the deserializer yields them.
                    this.DataRouter.RaiseDataReceived(item);
                }
            }

            // Completion is raised only after every item went out without an exception. On any
            // failure the catch reports an error instead, and completion is never raised.
            this.DataRouter.RaiseLs1GraphDataLoadCompleted();
        }
        catch (Exception ex)
        {
            // The exception is passed along with the message.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)Notifications.Ids.RheologyFileFormatInvalidFile,
                "Unable to load TDF file with same name as TRI file", ex);
        }
    }

    /// <summary>
    /// Created with the object and never reassigned in this class. It is the one channel for all
    /// LS1 events this file sends and receives.
    /// </summary>
    private ILs1EventHub dataRouter = new Ls1EventHub();
    public ILs1EventHub DataRouter => this.dataRouter;

    /// <summary>
    /// Gets the specimen.
    /// </summary>
    public Specimen Specimen
    {
        get;
        // Only SetSpecimen assigns this, so the hub subscriptions always match whether a specimen
        // exists.
        private set;
    }

    /// <summary>
    /// Gets the clamp geometry.
    /// </summary>
    public ElectroForceClampGeometry ClampGeometry
        => (ElectroForceClampGeometry)this.Geometry;

    /// <summary>
    /// Block-wave mode follows only from BlockWaveSettings being non-null, even when the list is
    /// empty. SyncData also requires the list to be non-empty.
    /// </summary>
    public bool IsBlockWaveTest => this.BlockWaveSettings != null;

    /// <summary>
    /// Set for monotonic procedures by RepopulateTestInfo. While it is non-null, SyncData publishes
    /// it ahead of any waveform state.
    /// </summary>
    public MonotonicTest MonotonicTest { get; private set; }

    /// <summary>
    /// Holds the non-block cyclic waveform. Block setups go to BlockWaveSettings and leave this
    /// value as it was.
    /// </summary>
    public WaveformData WaveformData { get; private set; }

    /// <summary>
    /// Detaches the old handlers first and then attaches them again for the new state, so each
    /// handler is attached at most once. Passing null, as Dispose does, removes the specimen
    /// handlers, but the geometry handler is attached again whenever ClampGeometry is non-null.
    /// </summary>
    public void SetSpecimen(Specimen specimen)
    {
        // The hub handlers are attached only while a specimen exists, so they are removed only in
        // that case.
        if (this.Specimen is not null)
            this.UnmonitorSpecimenChanges();

        // The geometry handler is reset along with the specimen so that the Monitor call below
        // doesn't add it a second time.
        if (this.ClampGeometry is not null)
            this.UnmonitorGeometryChanges();

        this.Specimen = specimen;

        if (this.Specimen is not null)
            this.MonitorSpecimenChanges();

        if (this.ClampGeometry is not null)
            this.MonitorGeometryChanges();
    }

    /// <summary>
    /// Reads the clamp geometry in the legacy format, then calls UpdateFactors(0) so the derived
    /// stress and strain constants are refreshed before a specimen is built from it.
    /// </summary>
    protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
    {
        ElectroForceClampGeometry clampGeometry = new();
        ((ILegacyFormatReadable)clampGeometry).Read(reader, log, o);
        clampGeometry.UpdateFactors(0);
        var shapeType = clampGeometry.ShapeType;

        // Only shape types that RepopulateSpecimen knows produce a specimen. For any other type,
        // Specimen is left as it was instead of reaching the throwing default case.
        if (this.IsValidSpecimenShapeType(shapeType))
        {
            this.SetSpecimen(ResultsFileLS1.RepopulateSpecimen(clampGeometry));
        }

        return clampGeometry;
    }

    /// <summary>
    /// Accepts exactly the types that RepopulateSpecimen dispatches: both rectangular variants,
    /// both cylindrical variants, dual cantilever, three- and four-point bending, shear sandwich,
    /// Special and None. Every other value returns false.
    /// </summary>
    private bool IsValidSpecimenShapeType(ShapeTypeEnum clampGeometryShapeType)
    {
        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.Rectangular:
            case ShapeTypeEnum.RectangularConstrainedAll:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.Cylindrical:
            case ShapeTypeEnum.CylindricalConstrainedAll:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.DualCantileverBending:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.ThreePointBending:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.ShearSandwich:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.FourPointBending:
                return true;
        }

        switch (clampGeometryShapeType)
        {
            case ShapeTypeEnum.Special:
                return true;
        }

        if (clampGeometryShapeType == ShapeTypeEnum.None)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Dispatches on shape type to one builder per family, and None maps to Specimen.None. Unknown
    /// types throw, which is why LoadGeometry filters with IsValidSpecimenShapeType first.
    /// </summary>
    public static Specimen RepopulateSpecimen(ElectroForceClampGeometry clampGeometry)
    {
        var shapeType = clampGeometry.ShapeType;
        switch (shapeType)
        {
            case ShapeTypeEnum.Rectangular:
            case ShapeTypeEnum.RectangularConstrainedAll:
                return ResultsFileLS1.RepopulateRectangular(clampGeometry);

            case ShapeTypeEnum.Cylindrical:
            case ShapeTypeEnum.CylindricalConstrainedAll:
                return ResultsFileLS1.RepopulateCylindrical(clampGeometry);

            case ShapeTypeEnum.DualCantileverBending:
                return ResultsFileLS1.RepopulateClampedBendingDual(clampGeometry);

            case ShapeTypeEnum.ThreePointBending:
                return ResultsFileLS1.RepopulateThreePointBending(clampGeometry);

            case ShapeTypeEnum.ShearSandwich:
                return ResultsFileLS1.RepopulateShearSandwich(clampGeometry);

            case ShapeTypeEnum.FourPointBending:
                return ResultsFileLS1.RepopulateFourPointBending(clampGeometry);

            case ShapeTypeEnum.Special:
                return ResultsFileLS1.RepopulateSpecialGeometry(clampGeometry);

            case ShapeTypeEnum.None:
                return ResultsFileLS1.RepopulateNoneSpecimen();

            default:
                throw new InvalidOperationException(string.Format("Unhandled shape type: {0}",
                    clampGeometry.ShapeType));
        }
    }

    /// <summary>
    /// Special geometry passes its stored constants and direction through with no unit conversion,
    /// unlike the dimensional builders.
    /// </summary>
    private static SpecialGeometrySpecimen RepopulateSpecialGeometry(ElectroForceClampGeometry clampGeometry)
    {
        return new SpecialGeometrySpecimen(clampGeometry.LinearStressConstDim, clampGeometry.LinearStrainConstDim, clampGeometry.Direction);
    }

    private static ShearSandwichSpecimen RepopulateShearSandwich(ElectroForceClampGeometry clampGeometry)
    {
        // The geometry stores metres, and dividing by 0.001 gives millimetres, so a stored Length
        // of 0.025 becomes about 25. The Update methods below multiply by 0.001 to go back.
        return new ShearSandwichSpecimen(clampGeometry.Length / 0.001,
            clampGeometry.Width / 0.001, clampGeometry.Thickness / 0.001, clampGeometry.Direction);
    }

    private static FourPointBendingSpecimen RepopulateFourPointBending(ElectroForceClampGeometry clampGeometry)
    {
        // SpacerWidth is converted the same way. It is the one extra dimension among the bending
        // builders.
        return new FourPointBendingSpecimen(clampGeometry.Length / 0.001, clampGeometry.Width / 0.001,
            clampGeometry.Thickness / 0.001, clampGeometry.SpacerWidth / 0.001, clampGeometry.Direction);
    }

    private static ThreePointBendingSpecimen RepopulateThreePointBending(ElectroForceClampGeometry clampGeometry)
    {
        // PoissonsRatio has no unit, so it passes unconverted.
        return new ThreePointBendingSpecimen(clampGeometry.Length / 0.001,
            clampGeometry.Width / 0.001, clampGeometry.Thickness / 0.001, clampGeometry.PoissonsRatio, clampGeometry.Direction);
    }

    private static ClampedBendingDualSpecimen RepopulateClampedBendingDual(ElectroForceClampGeometry clampGeometry)
    {
        // Unlike the three-point builder, this one also passes ShapeType through.
        return new ClampedBendingDualSpecimen(clampGeometry.Length / 0.001, clampGeometry.Width / 0.001,
            clampGeometry.Thickness / 0.001, clampGeometry.PoissonsRatio, clampGeometry.ShapeType, clampGeometry.Direction);
    }

    private static CylindricalSpecimen RepopulateCylindrical(ElectroForceClampGeometry clampGeometry)
    {
        var shapeType = clampGeometry.ShapeType;
        // The plain shape gets Direct and the ConstrainedAll variant gets Represented. The
        // geometry's stored Direction is not used here.
        var direction = shapeType == ShapeTypeEnum.Cylindrical
            ? SpecimenDirection.Direct
            : SpecimenDirection.Represented;
        return new CylindricalSpecimen(clampGeometry.Diameter / 0.001, clampGeometry.Length / 0.001,
            shapeType, direction);
    }

    private static RectangularSpecimen RepopulateRectangular(ElectroForceClampGeometry clampGeometry)
    {
        var shapeType = clampGeometry.ShapeType;
        var direction = shapeType == ShapeTypeEnum.Rectangular
            ? SpecimenDirection.Direct
            : SpecimenDirection.Represented;
        // The arguments are in the order length, thickness, width, which differs from the other
        // builders' length, width, thickness.
        return new RectangularSpecimen(clampGeometry.Length / 0.001,
            clampGeometry.Thickness / 0.001, clampGeometry.Width / 0.001, shapeType, direction);
    }

    /// <summary>
    /// Reads nothing from the geometry.
    /// </summary>
    private static Specimen.NoneSpecimen RepopulateNoneSpecimen()
    {
        return Specimen.None;
    }

    /// <summary>
    /// Attaches the four hub events that carry user edits into the clamp geometry. It has to stay
    /// an exact mirror of UnmonitorSpecimenChanges, or handlers leak or fire twice.
    /// </summary>
    private void MonitorSpecimenChanges()
    {
        this.DataRouter.SpecimenParametersChanged += this.UpdateGeometryDimensions;
        this.DataRouter.ZeroDisplacementOffsetChanged += UpdateGeometryDisplacementZeroCorrection;
        this.DataRouter.ZeroStrainAdjustmentChanged += UpdateGeometryStrainZeroAdjustment;
        this.DataRouter.ZeroStressAdjustmentChanged += UpdateGeometryStressZeroAdjustment;
    }

    private void UnmonitorSpecimenChanges()
    {
        this.DataRouter.SpecimenParametersChanged -= this.UpdateGeometryDimensions;
        this.DataRouter.ZeroDisplacementOffsetChanged -= UpdateGeometryDisplacementZeroCorrection;
        this.DataRouter.ZeroStrainAdjustmentChanged -= UpdateGeometryStrainZeroAdjustment;
        this.DataRouter.ZeroStressAdjustmentChanged -= UpdateGeometryStressZeroAdjustment;
    }

    /// <summary>
    /// The hub value is written straight into the geometry with no change of scale.
    /// </summary>
    private void UpdateGeometryDisplacementZeroCorrection(object o, double value)
    {
        this.ClampGeometry.DisplacementZeroCorrection = value;
    }

    private void UpdateGeometryStrainZeroAdjustment(object o, double value)
    {
        this.ClampGeometry.ExtensionalStrainZeroAdjustment = value;
    }

    /// <summary>
    /// The hub carries this adjustment at 1e-9 of the geometry's scale. A hub value of 2 is stored
    /// as 2e9, and SyncData multiplies by 1e-9 to publish 2 again.
    /// </summary>
    private void UpdateGeometryStressZeroAdjustment(object o, double value)
    {
        this.ClampGeometry.ExtensionalStressZeroAdjustment = value * 1e9;
    }

    /// <summary>
    /// Any scalar change in the clamp geometry triggers a full SyncData, which republishes test,
    /// specimen and counters.
    /// </summary>
    private void MonitorGeometryChanges()
    {
        this.ClampGeometry.ScalarPool.Events.OnChanged += this.OnGeometryChanged;
    }

    private void UnmonitorGeometryChanges()
    {
        this.ClampGeometry.ScalarPool.Events.OnChanged -= this.OnGeometryChanged;
    }

    private void OnGeometryChanged(object sender, MultipleEventArgs e)
    {
        this.SyncData();
    }

    /// <summary>
    /// The geometry handler is detached while dimensions are written, so those scalar changes don't
    /// set off SyncData. The specimen is then rebuilt from the updated geometry, and SetSpecimen
    /// attaches the handlers again.
    /// </summary>
    private void UpdateGeometryDimensions(object o, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        this.UnmonitorGeometryChanges();
        // The static overload writes the new dimensions and raises the constants-changed event if
        // any of them differed.
        ResultsFileLS1.UpdateGeometryDimensions(o, args, this.ClampGeometry, this.DataRouter);
        this.MonitorGeometryChanges();

        // Rebuilding the specimen brings its millimetre values back in line with the geometry.
        this.SetSpecimen(ResultsFileLS1.RepopulateSpecimen(this.ClampGeometry));
    }

    private static void UpdateGeometryDimensions(object o, Ls1EventArgs.SpecimenParameterEventArgs args, ElectroForceClampGeometry geometry, ILs1EventHub dataRouter)
    {
        // One transaction on the geometry stays open for the whole method. The shape-specific
        // updaters open their own transactions inside it.
        using var dxaTransaction = Transaction.On(geometry);
        var changed = false;

        switch (geometry.ShapeType)
        {
            case ShapeTypeEnum.Rectangular:
            case ShapeTypeEnum.RectangularConstrainedAll:
                changed = ResultsFileLS1.UpdateRectangularGeometry(geometry, args);
                break;

            case ShapeTypeEnum.Cylindrical:
            case ShapeTypeEnum.CylindricalConstrainedAll:
                changed = ResultsFileLS1.UpdateCylindricalGeometry(geometry, args);
                break;

            case ShapeTypeEnum.ThreePointBending:
                changed = ResultsFileLS1.UpdateThreePtBend(geometry, args);
                break;

            case ShapeTypeEnum.DualCantileverBending:
                changed = ResultsFileLS1.UpdateDualCantilever(geometry, args);
                break;

            case ShapeTypeEnum.ShearSandwich:
                changed = ResultsFileLS1.UpdateShearSandwich(geometry, args);
                break;

            case ShapeTypeEnum.FourPointBending:
                changed = ResultsFileLS1.UpdateFourPtBend(geometry, args);
                break;

            // Special geometry has no editable dimensions, so nothing changes and no event is
            // raised.
            case ShapeTypeEnum.Special:
                break;

            // None is not listed, so a dimension edit arriving for a None-shaped geometry throws
            // here.
            default:
                throw new InvalidOperationException(string.Format("Geometry type {0} unrecognized.", geometry.ShapeType));
        }

        // UpdateFactors and the event run only when at least one dimension differed, so an edit
        // that repeats the current values publishes nothing.
        if (changed)
        {
            geometry.UpdateFactors(0);
            dataRouter.RaiseStressStrainConstantsChangedEvent(
                geometry.LinearStressConstant, geometry.LinearStrainConstant);
        }
    }

    /// <summary>
    /// Each value is converted from millimetres to metres and compared before it is written. For
    /// example, a Length of 25 becomes 0.025 and is stored only if it differs from the current
    /// Length. The result tells the caller whether to refresh factors.
    /// </summary>
    private static bool UpdateRectangularGeometry(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length * 0.001;
        var width = args.Width * 0.001;
        var thickness = args.Thickness * 0.001;

        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (width != geometry.Width)
            {
                geometry.Width = width;
                changed = true;
            }

            if (thickness != geometry.Thickness)
            {
                geometry.Thickness = thickness;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Only Length and Diameter are used; Width and Thickness in the args are ignored.
    /// </summary>
    private static bool UpdateCylindricalGeometry(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length * 0.001;
        var diameter = args.Diameter * 0.001;

        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (diameter != geometry.Diameter)
            {
                geometry.Diameter = diameter;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Same length, width and thickness update as in the rectangular case.
    /// </summary>
    private static bool UpdateThreePtBend(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length * 0.001;
        var width = args.Width * 0.001;
        var thickness = args.Thickness * 0.001;

        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (width != geometry.Width)
            {
                geometry.Width = width;
                changed = true;
            }

            if (thickness != geometry.Thickness)
            {
                geometry.Thickness = thickness;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Same length, width and thickness update as in the rectangular case. PoissonsRatio is not
    /// touched.
    /// </summary>
    private static bool UpdateDualCantilever(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length * 0.001;
        var width = args.Width * 0.001;
        var thickness = args.Thickness * 0.001;

        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (width != geometry.Width)
            {
                geometry.Width = width;
                changed = true;
            }

            if (thickness != geometry.Thickness)
            {
                geometry.Thickness = thickness;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Same length, width and thickness update as in the rectangular case.
    /// </summary>
    private static bool UpdateShearSandwich(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length* 0.001;
        var width = args.Width* 0.001;
        var thickness = args.Thickness* 0.001;
        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (width != geometry.Width)
            {
                geometry.Width = width;
                changed = true;
            }

            if (thickness != geometry.Thickness)
            {
                geometry.Thickness = thickness;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Only length, width and thickness are updated. SpacerWidth keeps its stored value.
    /// </summary>
    private static bool UpdateFourPtBend(ElectroForceClampGeometry geometry, Ls1EventArgs.SpecimenParameterEventArgs args)
    {
        var changed = false;
        // convert back to meters
        var length = args.Length * 0.001;
        var width = args.Width * 0.001;
        var thickness = args.Thickness * 0.001;
        using (Transaction.On(geometry))
        {
            if (length != geometry.Length)
            {
                geometry.Length = length;
                changed = true;
            }

            if (width != geometry.Width)
            {
                geometry.Width = width;
                changed = true;
            }

            if (thickness != geometry.Thickness)
            {
                geometry.Thickness = thickness;
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Gets the list of parameters.
    /// </summary>
    /// <param name="doc">              The document. </param>
    /// <param name="exportModes">      The export modes. </param>
    /// <param name="excludedSections"> Optional list of sections to exclude from the returned
    ///     parameters </param>
    /// <returns>
    /// The list of parameters.
    /// </returns>
    public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
    {
        // Starts from the list that carries ids. Entries are rewritten only for report exports;
        // any other mode returns the list as built.
        var result = this.GetListOfParametersWithId(doc, exportModes, excludedSections);

        // ForReports is tested as a bit, so the branch also runs when other mode flags are
        // combined with it.
        if (result?.Count > 0 && (exportModes & ParameterInformationExportMode.ForReports) == ParameterInformationExportMode.ForReports)
        {
            // The first entry is marked before the loop, and the loop then reads that updated
            // entry. If the entry has a non-empty Id, the loop overwrites its legacyUnits with the
            // Id.
            result.ReplaceAt(0, result[0].UpdateWith(
                legacyUnits: "FileParameters"));

            var translationService = (IAliasService)Factory.Resolve<IAliasService>();

            var count = result.Count;

            for (var index = 0; index < count; index++)
            {
                var parameter = result[index];
                var id = parameter.Id;

                if (id != Guid.Empty)
                {
                    // Entries with an id carry it as text in legacyUnits, in the Guid's default
                    // hyphenated format.
                    parameter = parameter.UpdateWith(legacyUnits: id.ToString());
                }

                var resourceId = parameter.ResourceId;

                if (!string.IsNullOrEmpty(resourceId))
                {
                    // Each non-empty resource id is looked up in the alias service under "apex",
                    // and the result is stored as referenceGuid.
                    var referenceGuid = translationService.Get("apex", resourceId);

                    parameter = parameter.UpdateWith(referenceGuid: referenceGuid);
                }

                result.ReplaceAt(index, parameter);
            }
        }

        // A null list and an empty list both come back as null, so callers get either a non-empty
        // list or null.
        return result is null || result.Count <= 0 ? null : result;
    }

    /// <summary>
    /// Gets the list of parameters with identifier.
    /// </summary>
    /// <param name="doc">              The document. </param>
    /// <param name="exportModes">      The export modes. </param>
    /// <param name="excludedSections"> Optional list of sections to exclude from the returned
    ///     parameters </param>
    /// <returns>
    /// The list of parameters with identifier.
    /// </returns>
    public override IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes,
        HashSet<ResultsParameterSection> excludedSections = null)
    {
        // The base list is extended in place with the geometry and procedure sections.
        IParameterInformationList result = base.GetListOfParametersWithId(doc, exportModes, excludedSections);

        // True only when no exclusion set was given. It protects the Contains call in the
        // procedure check from a null set.
        var all = excludedSections is null;
        if (excludedSections == null ||
            !excludedSections.Contains(ResultsParameterSection.Geometry))
        {
            ParameterHelper.AddGeometryParameters(
                doc,
                result,
                Properties.Resources.GeometrySectionTitleForParameterViewOrExport,
                Properties.Resources.GeometryExtendedSectionTitleForParameterViewOrExport);
        }

        if (all ||
            !excludedSections.Contains(ResultsParameterSection.Procedure))
        {
            // Here the procedure helper is called with forParameterViewOrTextExport set to false.
            LS1ProcedureParameterHelper.AddProcedureParameters(result, this.Procedure, forParameterViewOrTextExport: false);
        }

        // As in GetListOfParameters, an empty result becomes null.
        return result.Count <= 0 ? null : result;
    }

    /// <summary>
    /// Loads the procedure.
    /// </summary>
    /// <param name="objectTypeId"> Identifier for the object type. </param>
    /// <param name="reader">       The reader. </param>
    /// <param name="log">          The log. </param>
    /// <param name="o">            An object to process. </param>
    protected override void LoadProcedure(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
    {
        // The procedure is registered before it is read, so the read fills the instance the file
        // already holds.
        Procedure procedure = new();
        this.SetProcedure(procedure);
        ((ILegacyFormatReadable)this.Procedure).Read(reader, log, o);

        // Procedure types are shifted only in files whose instrument type was remapped on load:
        // StartMonotonicRampToLevel becomes MvOnlyMonotonic, and MvOnlyMonotonic becomes
        // MvOnlyCyclic. The else-if keeps a value from being shifted twice in one pass.
        if (this.InstrumentTypeFixedDuringLoad)
        {
            var rampType = this.Procedure.ProcedureType;

            if (rampType == ProcedureType.Ls1StartMonotonicRampToLevel)
            {
                this.Procedure.ProcedureType = ProcedureType.Ls1MvOnlyMonotonic;
            }
            else if (rampType == ProcedureType.Ls1MvOnlyMonotonic)
            {
                this.Procedure.ProcedureType = ProcedureType.Ls1MvOnlyCyclic;
            }
        }

        // Runs after the remap, so the test info is built from the corrected procedure type.
        this.RepopulateTestInfo(this.Procedure);
    }

    private void RepopulateTestInfo(IProcedure procedure)
    {
        var type = procedure.ProcedureType;

        // A cyclic test is rebuilt only when the procedure has exactly one step, and the waveform
        // comes from step 0. Any other type or step count leaves WaveformData, BlockWaveSettings
        // and MonotonicTest untouched.
        if (type == ProcedureType.Ls1MvOnlyCyclic && procedure.StepCount == ResultsFileLS1.ExpectedCyclicStepCount)
        {
            var waveform = this.RepopulateCyclicTest(procedure.GetStep(0));
            this.SetCyclicWaveform(waveform);
        }
        else if (type == ProcedureType.Ls1MvOnlyMonotonic)
        {
            var monotonic = this.RepopulateMonotonicTest(procedure);
            this.SetMonotonicSteps(monotonic);
        }
    }

    /// <summary>
    /// Gets the expected count of steps for a cyclic test.
    /// </summary>
    public const int ExpectedCyclicStepCount = 1;

    /// <summary>
    /// Gets the expected count of steps for monotonic tests.
    /// </summary>
    public const int ExpectedMonotonicStepCount = 4;

    /// <summary>
    /// Reads the header scalars shared by every waveform type, then picks a WaveformData
    /// constructor based on the wave type.
    /// </summary>
    private WaveformData RepopulateCyclicTest(IProcedure cyclicProcedure)
    {
        var scalars = cyclicProcedure.ScalarPool.MainBucket;
        var waveType = (WaveType)scalars[ElectroForceScalarIds.WaveformDataWaveType].GetInt();
        var displayPrecision = scalars[ElectroForceScalarIds.WaveformDataDisplayPrecision].GetInt();
        var displayDigits = scalars[ElectroForceScalarIds.WaveformDataDisplayDigits].GetInt();
        var moverId = scalars[ElectroForceScalarIds.WaveformDataMoverId].GetInt();
        var channel = scalars[ElectroForceScalarIds.ControlChannel].GetInt();
        var waveformDataOrientation = scalars[ElectroForceScalarIds.WaveformDataOrientation].GetInt();

        // Relies on the enum's order: every wave type whose value is not above Yield gets the full
        // level, frequency and cycles setup.
        if (waveType <= WaveType.Yield)
        {
            var waveformSetup = this.RepopulateWaveformSetup(scalars);

            // Constructor for stress, strain, force, displacement, yield waveforms
            return new WaveformData(waveType,
                displayPrecision, displayDigits, moverId, channel, waveformDataOrientation,
                waveformSetup);
        }
        else if (waveType == WaveType.Ramp)
        {
            var rampSetup = this.RepopulateRampSetup(scalars);

            // Constructor for ramp waveform
            return new WaveformData(displayPrecision, displayDigits, moverId, channel, waveformDataOrientation,
                rampSetup);
        }
        else if (waveType == WaveType.Block)
        {
            var blockWaveformSetup = this.RepopulateBlockSetup(scalars);

            // Constructor for block waveform
            return new WaveformData(displayPrecision, displayDigits, moverId, channel, waveformDataOrientation,
                blockWaveformSetup);
        }
        else if (waveType == WaveType.Ad)
        {
            var adSetup = this.RepopulateAdSetup(scalars);

            // Constructor for ad waveform
            return new WaveformData(displayPrecision, displayDigits, moverId, channel, waveformDataOrientation,
                adSetup);
        }

        // Constructor for the none waveform type 
        else
        {
            // Any other wave type is built with no setup object.
            return new WaveformData(waveType, displayPrecision, displayDigits, moverId, channel, waveformDataOrientation);
        }
    }

    private ADSetup RepopulateAdSetup(ScalarBucket scalars)
    {
        var adMoverInputChannel = scalars[ElectroForceScalarIds.AdMoverInputChannel].GetInt();

        return new ADSetup(adMoverInputChannel);
    }

    /// <summary>
    /// Same pattern as RepopulateCyclicTest one level down. Feedback and step are read for every
    /// block, then the block wave type chooses the setup reader.
    /// </summary>
    private BlockSetup RepopulateBlockSetup(ScalarBucket scalars)
    {
        var blockWaveType = (BlockWaveType)scalars[ElectroForceScalarIds.BlockWaveType].GetInt();
        var feedback = scalars[ElectroForceScalarIds.BlockWaveFeedback].GetInt();
        var step = scalars[ElectroForceScalarIds.BlockWaveStep].GetInt();

        // Relies on the enum's order in the same way as the top-level wave type: values not above
        // Yield take the general setup.
        if (blockWaveType <= BlockWaveType.Yield)
        {
            var waveformSetup = this.RepopulateBlockWaveformSetup(scalars);

            // Constructor for stress, strain, force, displacement, yield waveforms
            return new BlockSetup(blockWaveType, feedback, step,
                waveformSetup);
        }
        else if (blockWaveType == BlockWaveType.Ramp)
        {
            var rampSetup = this.RepopulateRampSetup(scalars);

            // Constructor for ramp waveform
            return new BlockSetup(feedback, step,
                rampSetup);
        }
        else if (blockWaveType == BlockWaveType.Dwell)
        {
            var dwellSetup = this.RepopulateDwellSetup(scalars);

            // Constructor for dwell waveform
            return new BlockSetup(feedback, step,
                dwellSetup);
        }
        else if (blockWaveType == BlockWaveType.Haversine || blockWaveType == BlockWaveType.Triangle)
        {
            // Haversine and Triangle share a level-and-frequency setup. The block type is passed
            // on so the two stay distinct.
            var triangleSetup = this.RepopulateHaversineSetup(scalars);
            return new BlockSetup(blockWaveType, feedback, step,
                triangleSetup);
        }
        else if (blockWaveType == BlockWaveType.RampToLevel)
        {
            var rampToLevelSetup = this.RepopulateRampToLevelSetup(scalars);

            // Constructor for the RampToLevel block type
            return new BlockSetup(feedback, step, rampToLevelSetup);
        }
        else if (blockWaveType == BlockWaveType.CycleIndirect)
        {
            var cycleIndirectSetup = this.RepopulateCycleIndirectSetup(scalars);

            // Constructor for the CycleIndirect block type
            return new BlockSetup(feedback, step, cycleIndirectSetup);
        }
        else if (blockWaveType == BlockWaveType.Sync)
        {
            var syncSetup = this.RepopulateSyncSetup(scalars);

            // Constructor for the Sync block type
            return new BlockSetup(feedback, step, syncSetup);
        }
        else if (blockWaveType == BlockWaveType.Repeat)
        {
            var repeatSetup = this.RepopulateRepeatSetup(scalars);

            // Constructor for the Repeat block type
            return new BlockSetup(feedback, step, repeatSetup);
        }
        else if (blockWaveType == BlockWaveType.DOut)
        {
            var dOutSetup = this.RepopulateDOutSetup(scalars);

            // Constructor for the DOut block type
            return new BlockSetup(feedback, step, dOutSetup);
        }

        // Constructor for the none waveform type 
        else
        {
            // Any block type not listed above gets a setup that carries only its type, feedback
            // and step.
            return new BlockSetup(blockWaveType, feedback, step);
        }
    }

    private DOutSetup RepopulateDOutSetup(ScalarBucket scalars)
    {
        var outLine = scalars[ElectroForceScalarIds.DOutLine].GetInt();
        var state = scalars[ElectroForceScalarIds.DOutState].GetInt();
        return new DOutSetup(outLine, state);
    }

    private RepeatSetup RepopulateRepeatSetup(ScalarBucket scalars)
    {
        var repeats = scalars[ElectroForceScalarIds.Repeats].GetInt();
        var blockTo = scalars[ElectroForceScalarIds.BlockTo].GetInt();
        return new RepeatSetup(repeats, blockTo);
    }

    private SyncSetup RepopulateSyncSetup(ScalarBucket scalars)
    {
        var blockMovers = scalars[ElectroForceScalarIds.BlockMovers].GetInt();
        return new SyncSetup(blockMovers);
    }

    /// <summary>
    /// Channel is read from BlockSetupChannel, not from the ControlChannel that the waveform header
    /// uses.
    /// </summary>
    private CycleIndirectSetup RepopulateCycleIndirectSetup(ScalarBucket scalars)
    {
        var directLevel1 = scalars[ElectroForceScalarIds.DirectLevel1].GetDouble();
        var directLevel2 = scalars[ElectroForceScalarIds.DirectLevel2].GetDouble();
        var indirectLevel1 = scalars[ElectroForceScalarIds.IndirectLevel1].GetDouble();
        var indirectLevel2 = scalars[ElectroForceScalarIds.IndirectLevel2].GetDouble();
        var apexFrequency = scalars[ElectroForceScalarIds.ApexFrequency].GetDouble();
        var apexCycles = scalars[ElectroForceScalarIds.ApexCycles].GetInt();
        var channel = scalars[ElectroForceScalarIds.BlockSetupChannel].GetInt();

        return new CycleIndirectSetup(directLevel1, directLevel2, indirectLevel1,
            indirectLevel2, apexFrequency, apexCycles, channel);
    }

    private RampToLevelSetup RepopulateRampToLevelSetup(ScalarBucket scalars)
    {
        var apexLevel = scalars[ElectroForceScalarIds.ApexLevel].GetDouble();
        var apexRate = scalars[ElectroForceScalarIds.ApexRate].GetDouble();
        var channel = scalars[ElectroForceScalarIds.BlockSetupChannel].GetInt();

        return new RampToLevelSetup(apexLevel, apexRate, channel);
    }

    private HaversineSetup RepopulateHaversineSetup(ScalarBucket scalars)
    {
        var apexLevel = scalars[ElectroForceScalarIds.ApexLevel].GetDouble();
        var apexFrequency = scalars[ElectroForceScalarIds.ApexFrequency].GetDouble();

        return new HaversineSetup(apexLevel, apexFrequency);
    }

    private DwellSetup RepopulateDwellSetup(ScalarBucket scalars)
    {
        var dwellTime = scalars[ElectroForceScalarIds.DwellSetupDwellTime].GetDouble();

        return new DwellSetup(dwellTime);
    }

    /// <summary>
    /// Uses the same apex level, cycle and frequency ids as RepopulateWaveformSetup, but has no
    /// start, end or done-level values.
    /// </summary>
    private BlockWaveformSetup RepopulateBlockWaveformSetup(ScalarBucket scalars)
    {
        var blockApexLevel1 = scalars[ElectroForceScalarIds.ApexLevel1].GetDouble();
        var blockApexLevel2 = scalars[ElectroForceScalarIds.ApexLevel2].GetDouble();
        var blockApexCycles = scalars[ElectroForceScalarIds.ApexCycles].GetInt();
        var blockApexFrequency = scalars[ElectroForceScalarIds.ApexFrequency].GetDouble();

        return new BlockWaveformSetup(blockApexLevel1, blockApexLevel2, blockApexCycles,
            blockApexFrequency);
    }

    /// <summary>
    /// The top-level ramp waveform and the ramp block both use this reader, so both read from the
    /// same two ids. The constructor takes the rate first, then the level.
    /// </summary>
    private RampSetup RepopulateRampSetup(ScalarBucket scalars)
    {
        var apexRate = scalars[ElectroForceScalarIds.ApexRate].GetDouble();
        var apexLevel = scalars[ElectroForceScalarIds.ApexLevel].GetDouble();

        return new RampSetup(apexRate, apexLevel);
    }

    private WaveformSetup RepopulateWaveformSetup(ScalarBucket scalars)
    {
        var apexLevel1 = scalars[ElectroForceScalarIds.ApexLevel1].GetDouble();
        var apexLevel2 = scalars[ElectroForceScalarIds.ApexLevel2].GetDouble();
        var apexFrequency = scalars[ElectroForceScalarIds.ApexFrequency].GetDouble();
        var apexCycles = scalars[ElectroForceScalarIds.ApexCycles].GetInt();
        var startFrequency = scalars[ElectroForceScalarIds.WaveformSetupStartFrequency].GetDouble();
        var endFrequency = scalars[ElectroForceScalarIds.WaveformSetupEndFrequency].GetDouble();
        var doneLevel = scalars[ElectroForceScalarIds.WaveformSetupDoneLevel].GetDouble();

        return new WaveformSetup(apexLevel1, apexLevel2, apexFrequency, apexCycles,
            startFrequency, endFrequency, doneLevel);
    }

    /// <summary>
    /// Each monotonic step reads from its own step procedure's main bucket, not from the parent
    /// procedure.
    /// </summary>
    private MonotonicTestStep RepopulateRampStep(IProcedure procedure)
    {
        var scalars = procedure.ScalarPool.MainBucket;
        var channel = scalars[ElectroForceScalarIds.ControlChannel].GetInt();
        var rate = scalars[ElectroForceScalarIds.ApexRate].GetDouble();

        return new MonotonicTestStep(channel, rate);
    }

    private MonotonicPrecycleStep RepopulatePrecycleStep(IProcedure procedure)
    {
        var scalars = procedure.ScalarPool.MainBucket;
        // The enabled flag is read as an int and passed on unconverted.
        var enabled = scalars[ElectroForceScalarIds.MonotonicStepEnabled].GetInt();
        var channel = scalars[ElectroForceScalarIds.ControlChannel].GetInt();
        var level1 = scalars[ElectroForceScalarIds.ApexLevel1].GetDouble();
        var level2 = scalars[ElectroForceScalarIds.ApexLevel2].GetDouble();
        var frequency = scalars[ElectroForceScalarIds.ApexFrequency].GetDouble();
        var cycles = scalars[ElectroForceScalarIds.ApexCycles].GetInt();

        return new MonotonicPrecycleStep(enabled, channel, level1, level2,
            frequency, cycles);
    }

    private MonotonicTemperatureSoakStep RepopulateSoakStep(
        IProcedure procedure)
    {
        var scalars = procedure.ScalarPool.MainBucket;
        var enabled = scalars[ElectroForceScalarIds.MonotonicStepEnabled].GetInt();
        // Set point and dwell are read as doubles, and no unit conversion is applied.
        var setPoint = scalars[ElectroForceScalarIds.MonotonicTemperatureSoakSetPoint].GetDouble();
        var dwell = scalars[ElectroForceScalarIds.MonotonicTemperatureSoakDwell].GetDouble();

        return new MonotonicTemperatureSoakStep(enabled, setPoint, dwell);
    }

    private MonotonicPreloadStep RepopulatePreloadStep(IProcedure procedure)
    {
        var scalars = procedure.ScalarPool.MainBucket;
        var enabled = scalars[ElectroForceScalarIds.MonotonicStepEnabled].GetInt();
        var channel = scalars[ElectroForceScalarIds.ControlChannel].GetInt();
        // Unlike the ramp step, the preload step also carries its target value.
        var value = scalars[ElectroForceScalarIds.MonotonicPreloadValue].GetDouble();
        var rate = scalars[ElectroForceScalarIds.ApexRate].GetDouble();

        return new MonotonicPreloadStep(enabled, channel, value, rate);
    }

    /// <summary>
    /// Walks every step and keeps the last one found of each kind; steps of other ramp types are
    /// skipped. Any kind that is missing stays null in the MonotonicTest. The constructor order is
    /// preload, precycle, soak, ramp, which differs from the order of the cases.
    /// </summary>
    private MonotonicTest RepopulateMonotonicTest(IProcedure monotonicProcedure)
    {
        MonotonicPreloadStep preload = null;
        MonotonicTemperatureSoakStep soak = null;
        MonotonicPrecycleStep precycle = null;
        MonotonicTestStep ramp = null;
        for (var i = 0; i < monotonicProcedure.StepCount; i++)
        {
            var step = monotonicProcedure.GetStep(i);

            switch ((Ls1MonotonicType)step.RampType)
            {
                case Ls1MonotonicType.Preload:
                    preload = this.RepopulatePreloadStep(step);
                    break;

                case Ls1MonotonicType.Soak:
                    soak = this.RepopulateSoakStep(step);
                    break;

                case Ls1MonotonicType.Precycle:
                    precycle = this.RepopulatePrecycleStep(step);
                    break;

                case Ls1MonotonicType.Ramp:
                    ramp = this.RepopulateRampStep(step);
                    break;
            }
        }

        return new MonotonicTest(preload, precycle, soak, ramp);
    }

    /// <summary>
    /// Stores the geometry through the base SetGeometry. It neither rebuilds Specimen nor changes
    /// hub subscriptions; SetSpecimen does both.
    /// </summary>
    public void SetClampGeometry(ElectroForceClampGeometry geometry)
    {
        this.SetGeometry(geometry);
    }

    /// <summary>
    /// Both the Write call and the read helper receive this value, together with ObjectTypeId.
    /// </summary>
    private byte Version => 1;


    /// <summary>
    /// Gets the default sample.
    /// </summary>
    /// <returns>
    /// The default sample.
    /// </returns>
    public override Sample GetDefaultSample()
    {
        return new Sample();
    }

    /// <summary>
    /// Creates a calculator.
    /// </summary>
    /// <param name="matrix">   The matrix. </param>
    /// <returns>
    /// The new calculator.
    /// </returns>
    public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
    {
        // The calculator receives the current ClampGeometry reference.
        return new Ls1MatrixCalculator(matrix, this.ClampGeometry);
    }

    public void SetMonotonicSteps(MonotonicTest monotonicTest)
    {
        this.MonotonicTest = monotonicTest;
    }

    /// <summary>
    /// Only one side is replaced: block data updates BlockWaveSettings, and other data updates
    /// WaveformData. A later non-block call doesn't clear stored block settings, so IsBlockWaveTest
    /// stays true.
    /// </summary>
    public void SetCyclicWaveform(Ls1Data zoneData)
    {
        if (zoneData.IsBlockWaveform)
        {
            this.BlockWaveSettings = zoneData.BlockWaveformSettings;
        }
        else
        {
            var waveformData = zoneData.WaveformData;
            this.WaveformData = waveformData;
        }
    }

    /// <summary>
    /// Follows the same split as the Ls1Data overload, applied to a test setup.
    /// </summary>
    public void SetCyclicWaveform(ApexTestSetup testSetup)
    {
        if (testSetup.IsBlockWaveform)
        {
            this.BlockWaveSettings = testSetup.BlockWaveformSettings;
        }
        else
        {
            var waveformData = testSetup.WaveformData;
            this.WaveformData = waveformData;
        }
    }

    /// <summary>
    /// Sets WaveformData without touching BlockWaveSettings.
    /// </summary>
    public void SetCyclicWaveform(WaveformData waveformData)
    {
        this.WaveformData = waveformData;
    }

    /// <summary>
    /// Each entry pairs a block's setup with its data-acquisition setup. Null means this is not a
    /// block-wave test.
    /// </summary>
    public List<(BlockSetup SetupData, DataAcqSetupBlockWave DaSetup)> BlockWaveSettings { get; private set; }

    /// <summary>
    /// Publishes in a fixed order: test content, test type, specimen and geometry values, counters,
    /// and finally CompleteTest. A monotonic test wins over block waves, and block waves win over a
    /// plain waveform. With none of them, the type sent is None.
    /// </summary>
    public void SyncData()
    {
        var testType = Ls1TestType.None;

        if (this.MonotonicTest is not null)
        {
            testType = Ls1TestType.Monotonic;

            this.DataRouter.HandleMonotonicTestSteps(this.MonotonicTest);
        }
        else if (this.IsBlockWaveTest && this.BlockWaveSettings != null && this.BlockWaveSettings.Count > 0)
        {
            testType = Ls1TestType.Waveform;

            this.DataRouter.RaiseBlockWaveSetupReceived(this.BlockWaveSettings);
        }
        else if (this.WaveformData is not null)
        {
            testType = Ls1TestType.Waveform;

            // A plain waveform is sent wrapped in a new Ls1Data that carries only WaveformData.
            this.DataRouter.HandleData(new Ls1Data { WaveformData = this.WaveformData });
        }

        this.DataRouter.HandleTestTypeChange(testType);

        // Geometry values are published only while a specimen exists, and this reads ClampGeometry
        // as non-null in that case.
        if (this.Specimen is not null)
        {
            this.DataRouter.HandleSpecimen(this.Specimen);
            this.DataRouter.RaiseStressStrainConstantsChangedEvent(
                this.ClampGeometry.LinearStressConstant, this.ClampGeometry.LinearStrainConstant);
            this.DataRouter.RaiseZeroDisplacementOffsetChanged(this.ClampGeometry.DisplacementZeroCorrection);
            this.DataRouter.RaiseZeroStrainOffsetChanged(this.ClampGeometry.ExtensionalStrainZeroCorrection);
            this.DataRouter.RaiseZeroStrainAdjustmentChanged(this.ClampGeometry.ExtensionalStrainZeroAdjustment);
            // Reverses the 1e9 scaling in UpdateGeometryStressZeroAdjustment, so the hub gets back
            // the scale it sent.
            this.DataRouter.RaiseZeroStressAdjustmentChanged(this.ClampGeometry.ExtensionalStressZeroAdjustment * 1e-9);

            // Extensometer is published only if UseExtensometerStrain is set and some zone's
            // matrix holds extensometer strain. Otherwise Crosshead is sent.
            var hasMultipleSignals = this.GetIsExtensometerStrainPresent();
            this.DataRouter.RaiseStressStrainHasMultipleSignals(hasMultipleSignals);
            this.DataRouter.RaiseStressStrainSignalTypeChanged(new Ls1EventArgs.StressStrainSignalTypeEventArgs(
                this.ClampGeometry.UseExtensometerStrain && hasMultipleSignals ? StressStrainSignalType.Extensometer : StressStrainSignalType.Crosshead));
        }

        // Each counter is sent only after its Update method has set it.
        if (this._originalFileSize.HasValue)
            this.DataRouter.RaiseOriginalFileSizeChanged(this._originalFileSize.Value);
        if (this._totalCycleCount.HasValue)
            this.DataRouter.RaiseTotalCycleCountChanged(this._totalCycleCount.Value);

        this.DataRouter.CompleteTest();
    }

    /// <summary>
    /// Acts only for offline documents. It first requests the provider for documentId on the hub,
    /// where this file's own handler answers when the id is its Doc's, and then replays the full
    /// state.
    /// </summary>
    public void SyncWithDocument(Guid documentId, bool isOnline)
    {
        if (!isOnline)
        {
            this.DataRouter.RaiseUiRequestDataProvider(documentId);
            this.SyncData();
        }
    }

    /// <summary>
    /// Gets a value indicating whether this object has parameters to show.
    /// </summary>
    /// <value>
    /// True if this object has parameters to show, false if not.
    /// </value>
    public override bool HasParametersToShow => true;

    /// <summary>
    /// Stops at the first zone whose matrix holds the extensometer strain variable. A file with no
    /// zones returns false.
    /// </summary>
    private bool GetIsExtensometerStrainPresent()
    {
        foreach (var zone in this)
        {
            if (zone.Matrix.ContainsVariable(ElectroForceVariableConstants.ExtensionalStrainExtensometer))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets a value indicating whether this object has a sample.
    /// </summary>
    /// <value>
    /// True if this object has a sample, false if not.
    /// </value>
    public virtual bool HasSample => this.Sample != null;

    /// <summary>
    /// Gets the sample's parameters.
    /// </summary>
    /// <param name="exportModes">  The export modes. </param>
    /// <returns>
    /// The sample's parameters.
    /// </returns>
    public virtual IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
    {
        // A sample that isn't a RheologySample reaches the helper as null.
        return new RheologyFileSampleParameters().GetSampleParameters(this.Sample as RheologySample, exportModes);
    }

    /// <summary>
    /// Gets the sample monitor.
    /// </summary>
    /// <returns>
    /// The sample monitor.
    /// </returns>
    public virtual IParametersChange GetSampleMonitor()
    {
        return GetScalarPoolMonitor(this.Sample);
    }

    /// <summary>
    /// Gets a value indicating whether this object has a procedure.
    /// </summary>
    /// <value>
    /// True if this object has a procedure, false if not.
    /// </value>
    public virtual bool HasProcedure => this.Procedure != null;

    /// <summary>
    /// Gets the procedure's parameters.
    /// </summary>
    /// <param name="exportModes">  The export modes. </param>
    /// <returns>
    /// The procedure's parameters.
    /// </returns>
    public virtual IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes)
    {
        // Unlike GetListOfParametersWithId, an empty list is returned here instead of null.
        ParameterInformationList result = new(exportModes);
        LS1ProcedureParameterHelper.AddProcedureParameters(result, this.Procedure, false);

        return result;
    }

    /// <summary>
    /// Gets the procedure monitor.
    /// </summary>
    /// <returns>
    /// The procedure monitor.
    /// </returns>
    public virtual IParametersChange GetProcedureMonitor()
    {
        return GetScalarPoolMonitor(this.Procedure);
    }

    /// <summary>
    /// Gets the geometry type label.
    /// </summary>
    /// <value>
    /// The geometry type label.
    /// </value>
    public virtual string GeometryTypeLabel => ((GeometryBase)this.Geometry).GeometryTypeLabel;

    /// <summary>
    /// Gets a value indicating whether this object has a geometry.
    /// </summary>
    /// <value>
    /// True if this object has a geometry, false if not.
    /// </value>
    public bool HasGeometry => this.Geometry != null;

    /// <summary>
    /// Gets the geometry's title.
    /// </summary>
    /// <value>
    /// The geometry's title.
    /// </value>
    public string GeometryTitle => Properties.Resources.GeometrySectionTitleForReports;

    /// <summary>
    /// Gets the geometry's parameters.
    /// </summary>
    /// <param name="exportModes">  The export modes. </param>
    /// <returns>
    /// The geometry's parameters.
    /// </returns>
    public virtual IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
    {
        // Geometry that doesn't implement IGeometryParameters yields an empty list for the same
        // export modes.
        return this.Geometry is IGeometryParameters geometryParameters
            ? geometryParameters.GetGeometryParameters(new ElectroForceGeometryParametersHelper(), exportModes, this)
            : new ParameterInformationList(exportModes);
    }

    /// <summary>
    /// Null until UpdateOriginalFileSize is called, and SyncData skips it while it is null.
    /// </summary>
    private long? _originalFileSize = null;

    public void UpdateOriginalFileSize(long fileSize)
    {
        this._originalFileSize = fileSize;
    }

    /// <summary>
    /// Null until UpdateTotalCycleCount is called, and SyncData skips it while it is null.
    /// </summary>
    private long? _totalCycleCount = null;

    public void UpdateTotalCycleCount(long cycleCount)
    {
        this._totalCycleCount = cycleCount;
    }

    /// <summary>
    /// Gets the geometry monitor.
    /// </summary>
    /// <returns>
    /// The geometry monitor.
    /// </returns>
    public virtual IParametersChange GetGeometryMonitor()
    {
        // The as-cast passes null when Geometry doesn't implement IHasScalars.
        return GetScalarPoolMonitor(this.Geometry as IHasScalars);
    }

    protected override void Dispose(bool isDisposing)
    {
        // A repeated call returns at once.
        if (this.AlreadyDisposed)
        {
            return;
        }

        // Base disposal runs first, then managed cleanup. SetSpecimen(null) drops the specimen
        // handlers, Unsubscribe drops the constructor's handlers, and the graph provider is
        // released if one was made.
        base.Dispose(isDisposing);

        if (isDisposing)
        {
            this.SetSpecimen(null);

            this.Unsubscribe();

            this._ls1GraphDataProvider?.Dispose();
        }
    }

    /// <summary>
    /// Attaches the handlers that live for the whole lifetime of the object. Unsubscribe must
    /// remove the same five.
    /// </summary>
    private void Subscribe()
    {
        this.DataRouter.ActiveDocumentChanged += this.OnActiveDocumentChanged;
        this.DataRouter.UiRequestDataProvider += this.OnUiRequestDataProvider;
        this.DataRouter.ZeroStressAdjustmentAboutToBeChanged += this.DataRouter_ZeroStressAdjustmentAboutToBeChanged;
        this.DataRouter.ZeroStrainAdjustmentAboutToBeChanged += this.DataRouter_ZeroStrainAdjustmentAboutToBeChanged;
        this.DataRouter.StressStrainSignalTypeChanged += this.DataRouter_StressStrainSignalTypeChanged;
    }

    /// <summary>
    /// A signal type change on the hub sets UseExtensometerStrain. It is ignored while there's no
    /// clamp geometry.
    /// </summary>
    private void DataRouter_StressStrainSignalTypeChanged(object sender, Ls1EventArgs.StressStrainSignalTypeEventArgs e)
    {
        if (this.ClampGeometry is not null)
            this.ClampGeometry.UseExtensometerStrain = e.StressStrainSignalType == StressStrainSignalType.Extensometer;
    }

    private void Unsubscribe()
    {
        this.DataRouter.ActiveDocumentChanged -= this.OnActiveDocumentChanged;
        this.DataRouter.UiRequestDataProvider -= this.OnUiRequestDataProvider;
        this.DataRouter.ZeroStressAdjustmentAboutToBeChanged -= this.DataRouter_ZeroStressAdjustmentAboutToBeChanged;
        this.DataRouter.ZeroStrainAdjustmentAboutToBeChanged -= this.DataRouter_ZeroStrainAdjustmentAboutToBeChanged;
        this.DataRouter.StressStrainSignalTypeChanged -= this.DataRouter_StressStrainSignalTypeChanged;
    }

    protected void OnUiRequestDataProvider(object sender, Guid e)
    {
        // Several documents share the hub, so only a request for this file's document id is
        // answered. The provider sent may be null if no .tdf setup was loaded.
        if (this.Doc.Id == e)
        {
            this.DataRouter.RaiseLs1GraphDataProviderChanged(this._ls1GraphDataProvider);
        }
    }

    /// <summary>
    /// Every active-document change on the hub republishes this file's provider, name and id. The
    /// name and id carried by the event are not compared.
    /// </summary>
    private void OnActiveDocumentChanged(object sender, (string DocumentName, Guid DocumentId) e)
    {
        this.DataRouter.RaiseLs1GraphDataProviderChanged(this._ls1GraphDataProvider);
        this.DataRouter.RaiseActiveDocumentChanged((this.Name, this.Id));
    }

    /// <summary>
    /// Stress and strain adjustments go through one shared confirmation path.
    /// </summary>
    private void DataRouter_ZeroStrainAdjustmentAboutToBeChanged(object sender, CancelEventArgs e)
    {
        this.ZeroStressOrStrainAdjustmentAboutToBeChanged(e);
    }

    private void DataRouter_ZeroStressAdjustmentAboutToBeChanged(object sender, CancelEventArgs e)
    {
        this.ZeroStressOrStrainAdjustmentAboutToBeChanged(e);
    }

    /// <summary>
    /// Asks only when the document holds analysis models. Yes removes all analyses before the
    /// change goes ahead, and No cancels it through the event args. With no models, the change
    /// proceeds without asking.
    /// </summary>
    private void ZeroStressOrStrainAdjustmentAboutToBeChanged(CancelEventArgs e)
    {
        // A hard cast: Doc has to implement IAnalysisDoc.
        var analysisDoc = (IAnalysisDoc)this.Doc;

        if (analysisDoc.AnalysisModelCount > 0)
        {
            const MessageBoxButtons buttonsToDisplay = MessageBoxButtons.YesNo;
            // The last delegate supplies the default answer from the modal-dialog result provider.
            var result = CalroVex.Utils.TAMessageBox.Show(
                Properties.Resources.WarningBeforeZeroStressOrStrainAdjust,
                Properties.Resources.Warning, buttonsToDisplay, 
                () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<global::CalroVex.Rheology.EvmeLio.InstrumentElectroForce.IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentElectroForce_PromptWarningBeforeZeroStressOrStrainAdjust(), 
                MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                analysisDoc.RemoveAllAnalyses();
            }
            else
            {
                e.Cancel = true;
            }
        }
    }
}
