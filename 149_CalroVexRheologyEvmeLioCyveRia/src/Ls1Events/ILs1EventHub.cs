using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.CachedDataGraph;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Rheology.EvmeLio.ElectroForceData;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

/// <summary>
/// Interface representing the Ls1 event hub, responsible for handling various specimen data,
/// test steps, and other related data events.
/// </summary>
public interface ILs1EventHub
{
    /// <summary>
    /// Event triggered when clamped dual specimen data is received.
    /// </summary>
    event EventHandler<ClampedBendingDualSpecimen>? ClampedDualSpecimenDataReceived;

    /// <summary>
    /// Event triggered when cylindrical specimen data is received.
    /// </summary>
    event EventHandler<CylindricalSpecimen>? CylindricalSpecimenDataReceived;

    /// <summary>
    /// Event triggered when four-point bending specimen data is received.
    /// </summary>
    event EventHandler<FourPointBendingSpecimen>? FourPointBendingSpecimenDataReceived;

    /// <summary>
    /// Event triggered when rectangular specimen data is received.
    /// </summary>
    event EventHandler<RectangularSpecimen>? RectangularSpecimenDataReceived;

    /// <summary>
    /// Event triggered when shear sandwich specimen data is received.
    /// </summary>
    event EventHandler<ShearSandwichSpecimen>? ShearSandwichSpecimenDataReceived;

    /// <summary>
    /// Event triggered when special geometry specimen data is received.
    /// </summary>
    event EventHandler<SpecialGeometrySpecimen>? SpecialGeometrySpecimenDataReceived;

    /// <summary>
    /// Event triggered when three-point bending specimen data is received.
    /// </summary>
    event EventHandler<ThreePointBendingSpecimen>? ThreePointBendingSpecimenDataReceived;

    /// <summary>
    /// Event triggered when monotonic preload step data is received.
    /// </summary>
    event EventHandler<MonotonicPreloadStep>? MonotonicPreloadStepReceived;

    /// <summary>
    /// Event triggered when monotonic precycle step data is received.
    /// </summary>
    event EventHandler<MonotonicPrecycleStep>? MonotonicPrecycleStepReceived;

    /// <summary>
    /// Event triggered when monotonic temperature soak step data is received.
    /// </summary>
    event EventHandler<MonotonicTemperatureSoakStep>? MonotonicTemperatureSoakStepReceived;

    /// <summary>
    /// Event triggered when monotonic test step data is received.
    /// </summary>
    event EventHandler<MonotonicTestStep>? MonotonicTestStepReceived;

    /// <summary>
    /// Event triggered when the experiment step changes.
    /// </summary>
    event EventHandler<int>? ExperimentStepChangeReceived;

    /// <summary>
    /// Event triggered when the test type changes.
    /// </summary>
    event EventHandler<Ls1TestType>? TestTypeReceived;

    /// <summary>
    /// Event triggered when a waveform step is received.
    /// </summary>
    event EventHandler<WaveformData>? WaveformStepReceived;

    /// <summary>
    /// Event triggered when waveform setup data is received.
    /// </summary>
    event EventHandler<WaveformSetup>? WaveformSetupDataReceived;

    /// <summary>
    /// Event triggered when the test is completed.
    /// </summary>
    event EventHandler? TestCompleted;

    /// <summary>
    /// Event triggered when stress-strain constants are changed.
    /// </summary>
    event EventHandler<StressStrainConstantEventArgs>? StressStrainConstantsChanged;

    /// <summary>
    /// Event triggered when specimen parameters are changed.
    /// </summary>
    event EventHandler<SpecimenParameterEventArgs>? SpecimenParametersChanged;

    /// <summary>
    /// Event triggered when the zero displacement offset is changed.
    /// </summary>
    event EventHandler<double>? ZeroDisplacementOffsetChanged;

    /// <summary>
    /// Event triggered when the zero strain offset is changed.
    /// </summary>
    event EventHandler<double>? ZeroStrainOffsetChanged;

    /// <summary>
    /// Event triggered before the zero stress adjustment is changed.
    /// </summary>
    event EventHandler<CancelEventArgs>? ZeroStressAdjustmentAboutToBeChanged;

    /// <summary>
    /// Event triggered when the zero stress adjustment is changed.
    /// </summary>
    event EventHandler<double>? ZeroStressAdjustmentChanged;

    /// <summary>
    /// Event triggered before the zero strain adjustment is changed.
    /// </summary>
    event EventHandler<CancelEventArgs>? ZeroStrainAdjustmentAboutToBeChanged;

    /// <summary>
    /// Event triggered when the zero strain adjustment is changed.
    /// </summary>
    event EventHandler<double>? ZeroStrainAdjustmentChanged;

    /// <summary>
    /// Event triggered when new Ls1 data is received.
    /// </summary>
    event EventHandler<Ls1Data>? Ls1DataReceived;

    /// <summary>
    /// Event triggered when the Ls1 graph data provider is changed.
    /// </summary>
    event EventHandler<ILs1GraphDataProvider>? Ls1GraphDataProviderChanged;

    /// <summary>
    /// Event triggered when the Ls1 data load is completed.
    /// </summary>
    event EventHandler? Ls1DataLoadCompleted;

    /// <summary>
    /// Event triggered when the UI requests a data provider.
    /// </summary>
    event EventHandler<Guid>? UiRequestDataProvider;

    /// <summary>
    /// Event triggered when a collection of data points is ready.
    /// </summary>
    event EventHandler<IEnumerable<GraphDataPoint>>? PointDataCollectionReady;

    /// <summary>
    /// Event triggered when individual data points are ready.
    /// </summary>
    event EventHandler<GraphDataPoint>? PointDataReady;

    /// <summary>
    /// Event triggered when the active document changes. This event does not
    /// receive proper notice to all components within the app, it only provides
    /// a non-responsible path to inform those components through the event hub.
    /// 
    /// It is recommended for components to use the established mediator paths
    /// to receive notice of Active Document changes.
    /// </summary>
    event EventHandler<(string AppDocTitle, Guid AppDocId)>? ActiveDocumentChanged;

    /// <summary>
    /// Event triggered when the active document changes from the UI.
    /// </summary>
    event EventHandler? ActiveDocumentChangedFromUi;

    /// <summary>
    /// Event triggered when the block wave data is received. 
    /// </summary>
    event EventHandler<IEnumerable<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetup)>>? BlockWaveDataReceived;

    /// <summary>
    /// Event triggered when the reduction settings are changed.
    /// </summary>
    event EventHandler<ReductionEventArgs>? ReductionSettingsChanged;

    /// <summary>
    /// Event triggered when the original file size is changed.
    /// </summary>
    event EventHandler<long>? ReductionOriginalFileSizeChanged;

    /// <summary>
    /// Event triggered when the total cycle count is changed.
    /// </summary>
    event EventHandler<long>? ReductionTotalCycleCountChanged;

    /// <summary>
    /// Event triggered when the reduction file output size is changed.
    /// </summary>
    event EventHandler<long>? ReductionOutputFilesSizeChanged;

    /// <summary>
    /// Event triggered when the reduction export file size is updated.
    /// </summary>
    event EventHandler<long>? ReductionExportFileSizeUpdated;

    /// <summary>
    /// Event triggered when the reduction file export is cancelled.
    /// </summary>
    event EventHandler? ReductionFileExportCancelled;

    /// <summary>
    /// Event triggered when the reduction settings are applied.
    /// </summary>
    event EventHandler? ApplyReductionSettings;

    /// <summary>
    /// Event triggered when the stress-strain signal type is changed.
    /// </summary>
    event EventHandler<StressStrainSignalTypeEventArgs>? StressStrainSignalTypeChanged;

    /// <summary>
    /// Event triggered when the stress-strain signal has multiple signals.
    /// </summary>
    event EventHandler<bool>? StressStrainHasMultipleSignals;

    /// <summary>
    /// Event triggered when the block waveform control channel type is changed.
    /// </summary>
    event EventHandler<ControlChannelType>? BlockWaveformControlChannelTypeChanged;

    /// <summary>
    /// Completes the test and invokes the TestCompleted event.
    /// </summary>
    void CompleteTest();

    /// <summary>
    /// Handles the receipt of apex test setup data.
    /// </summary>
    /// <param name="data">The apex test setup data received.</param>
    void HandleTestSetup( ApexTestSetup data );

    /// <summary>
    /// Handles the receipt of Ls1 data.
    /// </summary>
    /// <param name="data">The Ls1 data received.</param>
    void HandleData( Ls1Data data );

    /// <summary>
    /// Handles monotonic test steps data.
    /// </summary>
    /// <param name="monotonicData">The monotonic test steps data received.</param>
    void HandleMonotonicTestSteps( MonotonicTest monotonicData );

    /// <summary>
    /// Handles specimen data.
    /// </summary>
    /// <param name="specimenData">The specimen data received.</param>
    void HandleSpecimen( Specimen specimenData );

    /// <summary>
    /// Handles a change in the experiment step.
    /// </summary>
    /// <param name="stepId">The new step ID.</param>
    void HandleTestStepChange( int stepId );

    /// <summary>
    /// Handles a change in the test type.
    /// </summary>
    /// <param name="testType">The new test type.</param>
    void HandleTestTypeChange( Ls1TestType testType );

    /// <summary>
    /// Raises the event for changes in stress-strain constants.
    /// </summary>
    /// <param name="stress">The stress value.</param>
    /// <param name="strain">The strain value.</param>
    void RaiseStressStrainConstantsChangedEvent( double stress, double strain );

    /// <summary>
    /// Raises the event for changes in specimen parameters.
    /// </summary>
    /// <param name="shapeType">The shape type.</param>
    /// <param name="width">The width of the specimen (default is 0.0).</param>
    /// <param name="thickness">The thickness of the specimen (default is 0.0).</param>
    /// <param name="length">The length of the specimen (default is 0.0).</param>
    /// <param name="diameter">The diameter of the specimen (default is 0.0).</param>
    void RaiseSpecimenParametersChangedEvent( ShapeTypeEnum shapeType, double width = 0.0, double thickness = 0.0, double length = 0.0, double diameter = 0.0 );

    /// <summary>
    /// Raises the event for changes in specimen parameters.
    /// </summary>
    /// <param name="e">The specimen parameter event args.</param>
    void RaiseSpecimenParametersChangedEvent( SpecimenParameterEventArgs e );

    /// <summary>
    /// Raises the event for changes in the zero displacement offset.
    /// </summary>
    /// <param name="zeroDisplacementOffset">The zero displacement offset.</param>
    void RaiseZeroDisplacementOffsetChanged( double zeroDisplacementOffset );

    /// <summary>
    /// Raises the event for changes in the zero strain offset.
    /// </summary>
    /// <param name="zeroStrainOffset">The zero strain offset.</param>
    void RaiseZeroStrainOffsetChanged( double zeroStrainOffset );

    /// <summary>
    /// Raises the event before changes in the zero stress adjustment.
    /// </summary>
    /// <param name="e">The cancel event args.</param>
    void RaiseZeroStressAdjustmentAboutToBeChanged( CancelEventArgs e );

    /// <summary>
    /// Raises the event for changes in the zero stress adjustment.
    /// </summary>
    /// <param name="zeroStressAdjustmentOffset">The zero stress adjustment offset.</param>
    void RaiseZeroStressAdjustmentChanged( double zeroStressAdjustmentOffset );

    /// <summary>
    /// Raises the event before changes in the zero strain adjustment.
    /// </summary>
    /// <param name="e">The cancel event args.</param>
    void RaiseZeroStrainAdjustmentAboutToBeChanged( CancelEventArgs e );

    /// <summary>
    /// Raises the event for changes in the zero strain adjustment.
    /// </summary>
    /// <param name="zeroStrainAdjustmentOffset">The zero strain adjustment offset.</param>
    void RaiseZeroStrainAdjustmentChanged( double zeroStrainAdjustmentOffset );

    /// <summary>
    /// Raises the event for receipt of Ls1 data.
    /// </summary>
    /// <param name="dataBlock">The Ls1 data block.</param>
    void RaiseDataReceived( Ls1Data dataBlock );

    /// <summary>
    /// Raises the event for changes in the Ls1 graph data provider.
    /// </summary>
    /// <param name="dataProvider">The Ls1 graph data provider.</param>
    void RaiseLs1GraphDataProviderChanged( ILs1GraphDataProvider dataProvider );

    /// <summary>
    /// Raises the event when the Ls1 graph data load is completed.
    /// </summary>
    void RaiseLs1GraphDataLoadCompleted();

    /// <summary>
    /// Raises the event to request a data provider from the UI.
    /// </summary>
    /// <param name="appDocId">The application document ID.</param>
    void RaiseUiRequestDataProvider( Guid appDocId );

    /// <summary>
    /// Raises the event when a collection of points is ready.
    /// </summary>
    /// <param name="points">The collection of data points.</param>
    void RaisePointDataCollectionReady( IEnumerable<GraphDataPoint> points );

    /// <summary>
    /// Raises the event when a single point is ready.
    /// </summary>
    /// <param name="point">The data point.</param>
    void RaisePointDataReady( GraphDataPoint point );

    /// <summary>
    /// Raises the event when the active document changes.
    /// </summary>
    /// <param name="info">The active document information.</param>
    void RaiseActiveDocumentChanged( (string AppDocTitle, Guid AppDocId) info );

    /// <summary>
    /// Raises the event when the active document changes from the UI.
    /// </summary>
    void RaiseActiveDocumentChangedFromUi();

    /// <summary>
    /// Raises the event for receipt of block wave setup data.
    /// </summary>
    /// <param name="blockWaveSetupData">The block wave setup data.</param>
    void RaiseBlockWaveSetupReceived( IEnumerable<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetup)> blockWaveSetupData );

    /// <summary>
    /// Raises the event for changes in reduction settings.
    /// </summary>
    /// <param name="e">The reduction event args.</param>
    void RaiseReductionSettingsChanged( ReductionEventArgs e );

    /// <summary>
    /// Raises the event for changes in the original file size.
    /// </summary>
    /// <param name="fileSize">The original file size.</param>
    void RaiseOriginalFileSizeChanged( long fileSize );

    /// <summary>
    /// Raises the event for changes in the total cycle count.
    /// </summary>
    /// <param name="cycleCount">The total cycle count.</param>
    void RaiseTotalCycleCountChanged( long cycleCount );

    /// <summary>
    /// Raises the event for changes in the reduction file size output.
    /// </summary>
    /// <param name="fileSize">The reduction file size output.</param>
    void RaiseReductionFileSizeOutputChanged( long fileSize );

    /// <summary>
    /// Raises the event for updates to the reduction export file size.
    /// </summary>
    /// <param name="fileSize">The reduction export file size.</param>
    void RaiseReductionExportFileSizeUpdated( long fileSize );

    /// <summary>
    /// Raises the event for cancellation of the reduction file export.
    /// </summary>
    void RaiseReductionFileExportCancelled();

    /// <summary>
    /// Raises the event to apply reduction settings.
    /// </summary>
    void RaiseApplyReductionSettings();

    /// <summary>
    /// Raises the event for changes in the stress-strain signal type.
    /// </summary>
    /// <param name="e">The stress-strain signal type event args.</param>
    void RaiseStressStrainSignalTypeChanged( StressStrainSignalTypeEventArgs e );

    /// <summary>
    /// Raises the event for changes in the stress-strain signal having multiple signals.
    /// </summary>
    /// <param name="hasMultipleSignals">True if there are multiple signals, otherwise false.</param>
    void RaiseStressStrainHasMultipleSignals( bool hasMultipleSignals );

    /// <summary>
    /// Raises the event for changes in the block waveform control channel type.
    /// </summary>
    /// <param name="controlChannelType">The control channel type.</param>
    void RaiseBlockWaveformControlChannelTypeChanged( ControlChannelType controlChannelType );
}
